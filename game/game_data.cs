using UnityEngine;

/// <summary>
/// The player's upgrade levels, set in the scene and reached through Instance.
/// </summary>
public class game_data : MonoBehaviour
{
    public static game_data Instance;

    public int ist_clip_size;
    public int zoom;

    void Awake()
    {
        Instance = this;
    }
}
