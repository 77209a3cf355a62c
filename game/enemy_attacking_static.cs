using UnityEngine;

/// <summary>
/// A civilian turned attacker: while enabled, fires an enemy bullet at the Player every
/// fire_interval seconds, except while a golden bullet is in flight.
/// </summary>
public class enemy_attacking_static : MonoBehaviour, enemy_attacking_1
{
    public GameObject bullet_prefab;
    public Transform bullet_fire_pos;
    public float fire_interval;

    float fire_timer;
    int my_spawn_id_is = -1;

    void Update()
    {
        if (golden_effect_controller.is_golden_bullet)
        {
            return;
        }
        fire_timer += Time.deltaTime;
        if (fire_timer >= fire_interval)
        {
            fire_timer = 0.0f;
            GameObject bullet_clone = Instantiate(bullet_prefab, bullet_fire_pos.position, Quaternion.identity);
            bullet_clone.GetComponent<enemy_bullet_mover>().target = GameObject.FindGameObjectWithTag("Player").transform.position;
        }
    }

    public void my_spawn_id(int id)
    {
        my_spawn_id_is = id;
    }

    public void play_hit_2()
    {
        GetComponentInChildren<Animator>().SetBool("being_hit", true);
    }

    public void release_position()
    {

    }

    public void stop_movement()
    {
        // Firing already pauses in Update while the golden bullet flies.
    }
}
