using UnityEngine;

/// <summary>
/// Spins the transform about its forward axis at speed degrees a second (the machine-gun barrel).
/// </summary>
public class rotate : MonoBehaviour
{
    public float speed;

    void Update()
    {
        transform.Rotate(0.0f, 0.0f, speed * Time.deltaTime);
    }
}
