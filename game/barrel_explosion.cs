using UnityEngine;

/// <summary>
/// An explosive barrel: when shot, kills every enemy soldier within radius and is destroyed.
/// </summary>
public class barrel_explosion : MonoBehaviour
{
    public float radius;

    public void explode_barrel()
    {
        foreach (GameObject soldier in GameObject.FindGameObjectsWithTag("enemy_soldier"))
        {
            if (Vector3.Distance(soldier.transform.position, transform.position) <= radius)
            {
                soldier.SendMessage("die_with_barrel_explosion", SendMessageOptions.DontRequireReceiver);
            }
        }
        Destroy(gameObject);
    }
}
