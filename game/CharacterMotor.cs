using UnityEngine;

/// <summary>
/// Holds the player's CharacterController, whose velocity sets the gun bob.
/// </summary>
public class CharacterMotor : MonoBehaviour
{
    public CharacterController controller;
}
