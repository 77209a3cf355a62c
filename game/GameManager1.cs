using UnityEngine;

/// <summary>
/// Holds the sound setting that PlayFX checks: 0 is off, above 0 is on.
/// </summary>
public class GameManager1 : MonoBehaviour
{
    public static int sound_volume = 1;
}
