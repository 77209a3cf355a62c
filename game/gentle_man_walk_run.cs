/// <summary>
/// The walking target as enemy_damage sees it: start_action makes him run.
/// </summary>
public interface gentle_man_walk_run
{
    bool isActiveAndEnabled { get; }

    void start_action();
}
