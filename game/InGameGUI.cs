using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-level HUD state: Mode (0 playing, 1 won, 2 lost), the kill and rocket counters, the hits
/// reported, and the coin reward of a rewarded video.
/// </summary>
public class InGameGUI : MonoBehaviour
{
    public int Mode;
    public bool is_kill_public;
    public bool is_target_escaped;

    public Text soldier_killed_text;
    public Text rocket_text;
    public int reward_coins = 100;

    [HideInInspector]
    public int hits_reported;

    public void update_soldier_killed()
    {
        soldier_killed_text.text = GameManager.soldier_killed.ToString();
    }

    public void bullet_fired()
    {
        hits_reported++;
    }

    public void update_rocket_value(int rockets_left)
    {
        rocket_text.text = rockets_left.ToString();
    }

    public void reward_video_add_coins()
    {
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + reward_coins);
    }
}
