/// <summary>
/// The attacker as enemy_damage sees it.
/// </summary>
public interface enemy_attacking_1
{
    bool enabled { get; set; }
    bool isActiveAndEnabled { get; }

    void play_hit_2();
    void release_position();
    void stop_movement();
}
