using UnityEngine;

/// <summary>
/// Moves toward a target transform at speed.
/// </summary>
public class move_toward : MonoBehaviour
{
    public Transform target;
    public float speed;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
    }
}
