using UnityEngine;

/// <summary>
/// A touch area of the screen, such as the shoot or zoom button.
/// </summary>
public class TouchScreenVal : MonoBehaviour
{
}
