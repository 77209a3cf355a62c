/*
 * Times how long the scope stays on a target: while running, Update adds each frame's deltaTime
 * and, once the total reaches identify_time, stops, marks the target identified and activates
 * identity_obj.
 */
using UnityEngine;

/// <summary>
/// Identifies an enemy while the scope stays on it. After identify_time the identity object shows.
/// </summary>
public class identity_shower : MonoBehaviour
{
    public float identify_time;
    public GameObject identity_obj;
    public bool target_is_high;

    float timer;
    bool is_running;
    bool is_identified;

    void Update()
    {
        if (!is_running)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= identify_time)
        {
            is_running = false;
            is_identified = true;
            identity_obj.SetActive(true);
        }
    }

    public void start_visibility_timer()
    {
        is_running = true;
    }

    /// <summary>
    /// Zeroes the count without clearing is_identified; start_visibility_timer does not reset it,
    /// so separate sightings add up unless this runs between them.
    /// </summary>
    public void discard_timer()
    {
        is_running = false;
        timer = 0.0f;
    }

    public bool identifying_or_not()
    {
        return is_running;
    }

    public bool identified_or_not()
    {
        return is_identified;
    }
}
