using UnityEngine;

/// <summary>
/// Level setup on the env object: whether several agents are in play, and the camera shown when
/// the target escapes.
/// </summary>
public class array_start_pos : MonoBehaviour
{
    public bool multiple_agent;
    public GameObject cam_obj;
}
