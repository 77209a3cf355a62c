/// <summary>
/// The wandering civilian (enemy_movement_static) as enemy_damage sees it.
/// </summary>
public interface enemy_movement2
{
    bool enabled { get; set; }
    bool isActiveAndEnabled { get; }

    void hit_play_2();
    void release_position();
    void stop_movement();
    void start_action();
}
