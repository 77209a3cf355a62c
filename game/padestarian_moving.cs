using UnityEngine;

/// <summary>
/// A pedestrian that is alarmed by a bad shot. died_actions plays its death.
/// </summary>
public class padestarian_moving : MonoBehaviour
{
    public bool pad_alert;

    public void died_actions()
    {
        GetComponent<Animator>().SetBool("died", true);
    }
}
