using UnityEngine;

/// <summary>
/// The hostage, alarmed once its captor is shot.
/// </summary>
public class hostage_controller : MonoBehaviour
{
    public bool is_alert;
}
