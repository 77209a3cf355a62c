using UnityEngine;

/// <summary>
/// A civilian that is alarmed by a bad shot. died_actions plays its death.
/// </summary>
public class running_alert : MonoBehaviour
{
    public bool is_alert;

    public void died_actions()
    {
        GetComponent<Animator>().SetBool("died", true);
    }
}
