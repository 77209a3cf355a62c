using UnityEngine;

/// <summary>
/// The positions that soldiers take, on the object tagged dest_pos.
/// </summary>
public class dest_positions : MonoBehaviour
{
    public Transform[] dest_pos;
}
