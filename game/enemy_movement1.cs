using UnityEngine;

/// <summary>
/// An enemy that goes into its firing state on start_firing.
/// </summary>
public class enemy_movement1 : MonoBehaviour
{
    public bool is_firing;

    public void start_firing()
    {
        is_firing = true;
    }
}
