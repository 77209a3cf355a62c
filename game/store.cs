using UnityEngine;

/// <summary>
/// The in-level store on the ingamegui object.
/// </summary>
public class store : MonoBehaviour
{
}
