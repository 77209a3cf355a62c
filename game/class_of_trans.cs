using UnityEngine;

/// <summary>
/// One civilian's wander points.
/// </summary>
[System.Serializable]
public class class_of_trans
{
    public Transform[] trasn;
}
