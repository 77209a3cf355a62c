using UnityEngine;

/// <summary>
/// Walks toward its spot at speed; is_reached turns true there. start_action makes him run at
/// run_speed.
/// </summary>
public class gentle_man_walk : MonoBehaviour, gentle_man_walk_run
{
    public Transform spot;
    public float speed = 2.0f;
    public float run_speed = 6.0f;
    public bool is_reached;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, spot.position, speed * Time.deltaTime);
        if (transform.position == spot.position)
        {
            is_reached = true;
        }
    }

    public void start_action()
    {
        speed = run_speed;
    }
}
