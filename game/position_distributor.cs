using UnityEngine;

/// <summary>
/// Hands out the positions that enemies take in the scene.
/// </summary>
public class position_distributor : MonoBehaviour
{
}
