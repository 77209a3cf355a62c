using UnityEngine;

/// <summary>
/// Turns the player by the mouse axes, scaled by FPSController's sensitivity. Disabling it locks
/// the look.
/// </summary>
public class MouseLook : MonoBehaviour
{
    FPSController fps_controller;

    void Awake()
    {
        fps_controller = GetComponent<FPSController>();
    }

    void Update()
    {
        transform.Rotate(-Input.GetAxis("Mouse Y") * fps_controller.sensitivityYMult, Input.GetAxis("Mouse X") * fps_controller.sensitivityXMult, 0.0f);
    }
}
