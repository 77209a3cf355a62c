/*
 * Drives one enemy soldier that plays clips on a legacy Animation component. It can drop from the
 * sky as a paratrooper, turns toward the player, and fires a bullet each time its firing clip
 * finishes. It takes damage from bullets, explosions and air strikes. Every damage path lowers
 * health_value, reports it to the health display and spawns blood. Reaching zero plays a death
 * clip and calls died_actions, which retags the soldier, counts the kill and schedules removal.
 * Update freezes the soldier while the GUI Mode is nonzero or once it is dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemy_controller : MonoBehaviour
{
    GameObject player;
    /// <summary>
    /// Read once in Start and never refreshed, so turning and the aimed shots use the player's
    /// starting position.
    /// </summary>
    Vector3 player_pos;
    public Transform cam_transform;
    dest_positions dest_script;

    [Header("For Paratrooper Only")]
    [Header("*************")]
    public bool is_paratrooper;
    public GameObject parachute_obj;

    [HideInInspector]
    public int my_pos_id = -1;

    UnityEngine.AI.NavMeshAgent agent;
    bool is_running;
    string current_animation;
    /// <summary>
    /// Indices this script uses: 4 normal death, 5 firing, 6 explosion death, 7 the clip started in
    /// Start, so the array needs at least eight entries.
    /// </summary>
    public string[] animations;
    public Animation anim;

    /// <summary>
    /// Starts at 100 and only goes down: a bullet takes 50 or its Damage, damage() 200, explode
    /// 100, an air strike 1000.
    /// </summary>
    int health_value = 100;
    bool is_dead;

    public GameObject bullet_prefab;
    public Transform bullet_fire_pos;

    public GameObject blood_prefab;
    public Transform blood_ins_pos;

    Vector3 target_point;

    /// <summary>
    /// Frame counter so paratrooper movement runs only on every fifth frame.
    /// </summary>
    int counter;

    /// <summary>
    /// Set by died_actions. Once set, the damage entry points skip their handling and the bullet
    /// path skips its death branch.
    /// </summary>
    bool is_soldier_dead;

    int bullet_count;

    InGameGUI gui_script;

    public GameObject air_strike_explosion;


    public GameObject arrow_ptr;
    public GameObject health_dis_contrl;


    Rigidbody gameobject_rigid;

    // Use this for initialization
    void Awake()
    {
        if (is_paratrooper)
        {
            // Paratroopers remember a landing point 0.3 below where they were placed, then start
            // 50 units above it. Awake runs before Start, so Start clears target_point only for
            // non-paratroopers.
            target_point = new Vector3(transform.position.x, transform.position.y - 0.3f, transform.position.z);
            transform.position = new Vector3(transform.position.x, transform.position.y + 50.0f, transform.position.z);
        }
    }
    void Start()
    {
        // Get reference to the player's position
        player = GameObject.FindGameObjectWithTag("Player");
        player_pos = player.transform.position;

        cam_transform = Camera.main.transform;

        dest_script = GameObject.FindGameObjectWithTag("dest_pos").GetComponent<dest_positions>();
        if (my_pos_id == -1 || my_pos_id >= dest_script.dest_pos.Length)
        {
            // Example: with 4 destinations, an id of 4 or -1 becomes Random.Range(0, 4), which is
            // 0 to 3.
            my_pos_id = Random.Range(0, dest_script.dest_pos.Length);
        }
        is_running = true;

        if (!is_paratrooper)
        {
            target_point = Vector3.zero;
        }

        anim.CrossFade(animations[7], 0.01f);
        current_animation = animations[7];

        gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();


        // The arrow pointer is shown only while GameManager.level_no is 9 or lower.
        if(GameManager.level_no <= 9)
        {
            if(arrow_ptr != null)
            {
                arrow_ptr.SetActive(true);
            }
        }

        // The integer Random.Range excludes its maximum, so the starting yaw is a whole number
        // from 0 to 359 degrees.
        transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0.0f);

        gameobject_rigid = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // A nonzero GUI Mode freezes the soldier. A dead paratrooper still has its parachute
        // hidden and its rigidbody switched to gravity so it falls instead of hanging in the air.
        if (is_dead || gui_script.Mode != 0 )
        {
            if (is_paratrooper && is_dead)
            {
                if (parachute_obj != null && parachute_obj.activeSelf)
                {
                    parachute_obj.SetActive(false);
                }
                if(gameobject_rigid.useGravity == false)
                {
                    gameobject_rigid.isKinematic = false;
                    gameobject_rigid.useGravity = true;
                }
            }
            return;
        }
        if (is_running)
        {
            counter++;
            if (counter >= 5)
            {
                counter = 0;

                // PARATROOPER CONTROLL
                if (is_paratrooper)
                {
                    // Each step moves 45 * deltaTime but runs only every fifth frame, so the
                    // descent averages about 9 units per second and the 50.3-unit drop set in
                    // Awake takes roughly five and a half seconds.
                    transform.position = Vector3.MoveTowards(transform.position, target_point, 45.0f * Time.deltaTime);

                    float distance = Vector3.Distance(target_point, transform.position);

                    transform.LookAt(player_pos);

                    // Within 0.2 units the paratrooper counts as landed: the parachute is hidden
                    // and firing begins after the coroutine's half-second delay.
                    if (distance <= 0.2f)
                    {
                        StartCoroutine("start_shooting_paraTrooper");

                        if (parachute_obj != null)
                        {
                            parachute_obj.SetActive(false);
                        }
                    }
                }
            }
        }
        else
        {
            transform.LookAt(player_pos);

        }
        // Check to see if it's stopped
        if (anim.IsPlaying(current_animation) == false)
        {
            anim.CrossFade(current_animation,0.01f);

            // Fire bullet
            if (current_animation == animations[5] && golden_effect_controller.is_golden_bullet == false) // 5 for firing
            {
                GameObject bullet_clone = Instantiate(bullet_prefab, bullet_fire_pos.position, Quaternion.identity);
                enemy_bullet_mover bullet_script = bullet_clone.GetComponent<enemy_bullet_mover>();

                // Scatter: the integer Random.Range(-2, 2) gives x offsets from -2 to 1, y shifts
                // between -1.5 and 0.5, and z is the camera's own.
                bullet_script.target = new Vector3(cam_transform.position.x + Random.Range(-2, 2), cam_transform.position.y + Random.Range(-1.5f, 0.5f), cam_transform.position.z);
                bullet_count++;

                // Every fifth bullet (counts 5, 10, 15 and so on) is retargeted at player_pos
                // instead of the scattered camera point.
                if (bullet_count % 5 == 0)
                {
                    bullet_script.target = player_pos;
                }

            }
        }
    }

    /// <summary>
    /// Delays a landed paratrooper's switch to the firing clip by half a second; Update's restart
    /// logic then fires at each clip end.
    /// </summary>
    IEnumerator start_shooting_paraTrooper()
    {
        yield return new WaitForSeconds(0.5f);
        is_running = false;
        current_animation = animations[5];
    }

    /// <summary>
    /// Paratroopers ignore this call and start firing only after landing.
    /// </summary>
    public void start_shooting()
    {
        if (is_paratrooper)
        {
            return;
        }
        is_running = false;
        current_animation = animations[5];
    }

    /// <summary>
    /// Finishing attack: plays the firing clip at once and sends make_damage with 100 to the player
    /// object.
    /// </summary>
    public void start_killing_player()
    {
        current_animation = animations[5];
        anim.CrossFade(current_animation, 0.01f);
        player.SendMessage("make_damage", 100.0f);
    }

    void OnTriggerEnter(Collider other)
    {
        // something hits player bullet
        if (other.CompareTag("Bullet"))
        {
            // A bullet_damage component sets the amount. A bullet without one deals a flat 50.
            bullet_damage bullet_damage_script = other.gameObject.GetComponent<bullet_damage>();
            if(bullet_damage_script != null)
            {
                health_value -= bullet_damage_script.Damage;
                health_dis_contrl.SendMessage("change_health", health_value);
                // Damage above 80 also sends explode with this soldier's position to every other
                // object tagged enemy_soldier, and each one is hurt only within 15 units. Example:
                // Damage 90 leaves this soldier at 10 and costs each soldier in range 100.
                if (bullet_damage_script.Damage > 80)
                {
                    GameObject[] soldiers = GameObject.FindGameObjectsWithTag("enemy_soldier");

                    if (soldiers.Length > 0 )
                    {
                        foreach (GameObject soldier_clone in soldiers)
                        {
                            if(soldier_clone != null && soldier_clone !=  gameObject)
                            {
                                soldier_clone.SendMessage("explode", transform.position);
                            }
                        }
                    }
                    
                }
            }
            else
            {
                health_value = health_value - 50;
                health_dis_contrl.SendMessage("change_health", health_value);
            }
            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
            if (health_value <= 0 && !is_soldier_dead)
            {
                is_dead = true;
                anim.Stop();
                anim.CrossFade(animations[4], 0.1f);
                current_animation = animations[4];
                died_actions();

                // The bullet that delivers the killing hit is sent Active.
                other.gameObject.SendMessage("Active");
            }
        }
    }

    public void damage()
    {
        if (!is_soldier_dead)
        {
            // 200 is enough to kill from full health in one call.
            health_value = health_value - 200;
            print("damage is called " + health_value);
            health_dis_contrl.SendMessage("change_health", health_value);
            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
            if (health_value <= 0)
            {
                is_dead = true;
                anim.CrossFade(animations[4], 0.01f);
                current_animation = animations[4];

                died_actions();
            }
        }
    }

    public void damage_is(float damage_done)
    {
        if (!is_soldier_dead)
        {
            health_value = health_value - (int)damage_done;
            health_dis_contrl.SendMessage("change_health", health_value);
            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
            if (health_value <= 0)
            {
                is_dead = true;

                // After death
                anim.CrossFade(animations[4], 0.01f);
                current_animation = animations[4];

                died_actions();
            }
        }
    }


    public void explode(Vector3 point)
    {
        if (!is_soldier_dead)
        {
            
            float distance_things = Vector3.Distance(transform.position, point);
            // Soldiers farther than 15 units from the blast point are untouched.
            if (distance_things <= 15.0f)
            {
                // Physics is switched on for any soldier in range, even one that survives.
                GetComponent<Rigidbody>().isKinematic = false;
                GetComponent<Rigidbody>().useGravity = true;

                health_value = health_value - 100;
                health_dis_contrl.SendMessage("change_health", health_value);
                Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
                if (health_value <= 0)
                {
                    is_dead = true;

                    // After death
                    anim[animations[6]].speed = 0.8f;
                    anim.CrossFade(animations[6], 0.01f);
                    current_animation = animations[6];

                    died_actions();
                }
            }
            else
            {
                // do nothing
            }
        }
    }

    public void die_with_air_strike()
    {
        if (!is_soldier_dead)
        {
            // Health never exceeds 100, so subtracting 1000 always kills a soldier that is not yet
            // dead.
            health_value = health_value - 1000;
            health_dis_contrl.SendMessage("change_health", health_value);
            Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
            if (health_value <= 0)
            {
                is_dead = true;
                anim.CrossFade(animations[4], 0.01f);
                current_animation = animations[4];

                if (air_strike_explosion != null)
                {
                    Instantiate(air_strike_explosion, transform.position, Quaternion.identity);
                }

                died_actions();
            }
        }
    }

    public void died_actions()
    {
        // Retagging to dead_soldier removes the body from later enemy_soldier searches such as the
        // explode broadcast. The kill goes into the static GameManager.soldier_killed, and
        // destruction waits 4 seconds so the death clip can play.
        is_soldier_dead = true;
        gameObject.tag = "dead_soldier";

        GameManager.soldier_killed++;

        InGameGUI gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
        gui_script.update_soldier_killed();
        Destroy(gameObject , 4.0f);
    }

    public void my_spawn_id(int id)
    {
        // Only has effect if called before Start, which validates and keeps this id.
        my_pos_id = id;
    }
}
