using UnityEngine;

/// <summary>
/// A soldier's health bar: its width (localScale.x) is health / 100, never below 0.
/// </summary>
public class health_bar_controller : MonoBehaviour
{
    public void change_health(int health)
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Max(health, 0) / 100.0f, scale.y, scale.z);
    }
}
