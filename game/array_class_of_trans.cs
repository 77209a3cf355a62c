using UnityEngine;

/// <summary>
/// The wander points of every civilian, by spawn id, on the env object.
/// </summary>
public class array_class_of_trans : MonoBehaviour
{
    public class_of_trans[] class_of_trans_array;
}
