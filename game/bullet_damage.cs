using UnityEngine;

/// <summary>
/// The damage a player bullet deals. Active is sent to the bullet that kills, and removes it.
/// </summary>
public class bullet_damage : MonoBehaviour
{
    public int Damage;

    public void Active()
    {
        Destroy(gameObject);
    }
}
