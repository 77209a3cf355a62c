using UnityEngine;

/// <summary>
/// The golden bullet: flies to the hit point, sends its damage to the root of the hit object and
/// is destroyed. is_golden_bullet is true while it is in flight.
/// </summary>
public class golden_effect_controller : MonoBehaviour
{
    public static bool is_golden_bullet;

    public float speed;
    public float damage = 100.0f;

    Vector3 final_target;
    GameObject final_gb;

    public void set_final_target(Vector3 target)
    {
        final_target = target;
    }

    public void set_final_gb(GameObject hit_object)
    {
        final_gb = hit_object;
        is_golden_bullet = true;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, final_target, speed * Time.deltaTime);
        if (transform.position == final_target)
        {
            final_gb.transform.root.gameObject.SendMessage("damage_is", damage);
            is_golden_bullet = false;
            Destroy(gameObject);
        }
    }
}
