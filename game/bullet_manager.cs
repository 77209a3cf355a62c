using UnityEngine;

/// <summary>
/// Decides whether a shot becomes a golden bullet: only while none is in flight.
/// </summary>
public class bullet_manager : MonoBehaviour
{
    public static bullet_manager Instance;

    void Awake()
    {
        Instance = this;
    }

    public bool should_golden_bullet(GameObject hit_object)
    {
        return !golden_effect_controller.is_golden_bullet;
    }
}
