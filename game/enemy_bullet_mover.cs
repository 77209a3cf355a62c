using UnityEngine;

/// <summary>
/// An enemy bullet: flies to target, damages the Player if it lands within 1 unit of him, and is
/// destroyed.
/// </summary>
public class enemy_bullet_mover : MonoBehaviour
{
    public Vector3 target;
    public float speed;
    public float damage;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (transform.position == target)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (Vector3.Distance(transform.position, player.transform.position) <= 1.0f)
            {
                player.SendMessage("make_damage", damage);
            }
            Destroy(gameObject);
        }
    }
}
