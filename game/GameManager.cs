using UnityEngine;

/// <summary>
/// Level counters, the sound setting, and the one end of a level, lost or won, set on the InGameGUI
/// beside it.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static int level_no;
    public static int soldier_killed;
    public static int head_shot_count;

    /// <summary>
    /// The sound setting that PlayFX checks: 0 is off, above 0 is on.
    /// </summary>
    public static int sound_volume = 1;

    public void game_lost_called()
    {
        end_level(2);
    }

    public void game_won_called()
    {
        end_level(1);
    }

    void end_level(int mode)
    {
        // Only a level still being played (Mode 0) can end, so the first call wins.
        InGameGUI gui_script = GetComponent<InGameGUI>();
        if (gui_script.Mode == 0)
        {
            gui_script.Mode = mode;
        }
    }
}
