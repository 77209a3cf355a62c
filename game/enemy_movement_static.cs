/*
 * Walks a stationary-post enemy through the waypoint list chosen by its spawn id, idling with a
 * random clip at each point. Once hit or alerted, it disables itself and enables
 * enemy_attacking_static with the same spawn id. Animator transitions are tracked by a small state
 * machine. A trigger sets parameters and records the expected state name from states. Update then
 * waits first for that state to begin, then for it to end, before acting. The golden bullet effect
 * pauses Update entirely, and stop_movement queues a resume for when the effect ends.
 */
using UnityEngine;

public class enemy_movement_static : MonoBehaviour, enemy_movement2
{
    public Animator anim_controller;
    position_distributor normal_pos_distributor;

    Transform target_transform;
    bool is_normal_moving;

    // Movement including walking through player
    array_class_of_trans wandering_class_trans;
    public float speed = 15.0f;
    int mover_pos_number = -1;

    /// <summary>
    /// These must match Animator state names on layer 0: 0 idle, 1 hit while walking, 2 reaction, 3
    /// hit while idle.
    /// </summary>
    string[] states = new string[] { "idle_state", "hit_state", "first_reaction_state", "hit_state_2" };
    string current_state_name = string.Empty;
    bool waiting_end_state;
    bool wait_for_anim_start;
    bool has_reacted;
    bool is_hitted;



    /// <summary>
    /// Index of the current waypoint; starting at -1 makes the first request pick 0.
    /// </summary>
    int switcher = -1;
    /// <summary>
    /// Must be set through my_spawn_id before Start, because Start's first waypoint request indexes
    /// class_of_trans_array with it.
    /// </summary>
    int my_spawn_id_is = -1;

    int counter;

    bool golden_bullet_start;

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
        wandering_class_trans = GameObject.FindGameObjectWithTag("env").GetComponent<array_class_of_trans>();
        request_for_next_pos();

    }

    // Update is called once per frame
    void Update()
    {
        if (golden_effect_controller.is_golden_bullet)
        {
            return;
        }

        if (golden_bullet_start)
        {
            golden_bullet_start = false;
            // Runs on the first frame after the golden bullet effect clears, when stop_movement
            // was called during it.
            start_movement();
        }

        if (is_normal_moving)
        {
            float speed_multiplier = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target_transform.position, speed_multiplier);

            transform.LookAt(target_transform);

            counter++;
            if (counter >= 5)
            {
                counter = 0;
                float distance = Vector3.Distance(transform.position, target_transform.position);
                // Arrival is checked only every fifth frame, with a 0.2-unit radius.
                if (distance <= 0.2f)
                {
                    is_normal_moving = false;
                    play_idle_anim();
                }
            }
        }

        if (waiting_end_state)
        {
            // Right after parameters change, layer 0 may still be in the old state. Without this
            // wait, check_end_state would see "not in the expected state" and end the wait at
            // once.
            if (wait_for_anim_start)
            {
                if (anim_controller.GetCurrentAnimatorStateInfo(0).IsName(current_state_name))
                {
                    wait_for_anim_start = false;
                }
            }
            else
            {
                check_end_state();
            }
        }
        
    }

    public void check_end_state()
    {
        if (!anim_controller.GetCurrentAnimatorStateInfo(0).IsName(current_state_name))
        {
            waiting_end_state = false;
            // After an idle clip ends, the enemy heads for the next waypoint.
            if (current_state_name == states[0])
            {
                anim_controller.SetFloat("mover_speed", 0.2f);
                request_for_next_pos();
            }
            else if (current_state_name == states[1])
            {
                anim_controller.SetBool("being_hit", false);
                // has_reacted lets the reaction play only once.
                if (!has_reacted)
                {
                    has_reacted = true;
                    anim_controller.SetBool("being_react", true);
                    // One chance in three of reaction variant 1; otherwise variant 0.
                    if (Random.Range(0, 3) == 1)
                    {
                        anim_controller.SetFloat("rand_reaction", 1.0f);
                    }
                    else
                    {
                        anim_controller.SetFloat("rand_reaction", 0.0f);
                    }
                    waiting_end_state = true;
                    wait_for_anim_start = true;
                    current_state_name = states[2];
                }
            }
            else if (current_state_name == states[2])
            {
                anim_controller.SetBool("being_react", false);

                // Once the reaction ends, control passes to enemy_attacking_static and this script
                // stops updating.
                enabled = false;


                if (GetComponent<enemy_attacking_static>() != null)
                {
                    GetComponent<enemy_attacking_static>().enabled = true;
                    GetComponent<enemy_attacking_static>().my_spawn_id(my_spawn_id_is);
                }

            }
            else if (current_state_name == states[3])
            {
                anim_controller.SetFloat("mover_speed", 0.2f);
                anim_controller.SetBool("being_hit", false);

                enabled = false;

                if (GetComponent<enemy_attacking_static>() != null)
                {
                    GetComponent<enemy_attacking_static>().enabled = true;
                    GetComponent<enemy_attacking_static>().my_spawn_id(my_spawn_id_is);
                }
            }
        }

    }

    public void play_idle_anim()
    {
        // The integer range gives 0, 1 or 2. mover_speed 0.1 marks idling, which hit_play_2 tests
        // against 0.11.
        int random_anim_num = Random.Range(0, 3);
        anim_controller.SetFloat("rand_idle", random_anim_num);
        anim_controller.SetFloat("mover_speed", 0.1f);
        waiting_end_state = true;
        wait_for_anim_start = true;
        current_state_name = states[0];
    }

    public void move_to_next_pos()
    {
        anim_controller.SetFloat("mover_speed", 0.2f);
        is_normal_moving = true;
    }

    public void request_for_next_pos()
    {
        // Wraps around: with three waypoints count becomes 2, and switcher runs -1, 0, 1, 2, then
        // back to 0.
        int count = wandering_class_trans.class_of_trans_array[my_spawn_id_is].trasn.Length;
        count--;
        if (switcher == count)
        {
            switcher = 0;
        }
        else
        {
            switcher++;
        }
        Transform target_transform_var = wandering_class_trans.class_of_trans_array[my_spawn_id_is].trasn[switcher];

        next_pos_is(target_transform_var, switcher);

    }

    public void next_pos_is(Transform target_transform_is, int next_pos_number)
    {
        target_transform = target_transform_is;
        anim_controller.SetFloat("mover_speed", 0.2f);
        is_normal_moving = true;
    }

    // play hit_me
    // also play react
    // start attaking
    public void hit_play_2()
    {
        if (!is_hitted)
        {
            is_hitted = true;
        }

        // A walking enemy plays hit_state and then a reaction before handing over. An idle one
        // (mover_speed 0.1) plays hit_state_2 and hands over when it ends.
        if (is_normal_moving)
        {
            is_normal_moving = false;
            anim_controller.SetBool("being_hit", true);
            waiting_end_state = true;
            wait_for_anim_start = true;
            current_state_name = states[1];

        }
        else if(anim_controller.GetFloat("mover_speed") < 0.11f)
        {
            anim_controller.SetBool("being_hit", true);
            waiting_end_state = true;
            wait_for_anim_start = true;
            current_state_name = states[3];
        }
    }

    /// <summary>
    /// An alert without a prior hit: if walking, it sets the reaction parameters, then hands over
    /// to enemy_attacking_static at once.
    /// </summary>
    public void start_action()
    {
        if (is_hitted)
        {
            return;
        }

        if (is_normal_moving)
        {
            is_normal_moving = false;
            // Start reacting animation
            if (!has_reacted)
            {
                has_reacted = true;
                anim_controller.SetBool("being_react", true);
                if (Random.Range(0, 3) == 1)
                {
                    anim_controller.SetFloat("rand_reaction", 1.0f);
                }
                else
                {
                    anim_controller.SetFloat("rand_reaction", 0.0f);
                }

                waiting_end_state = true;
                wait_for_anim_start = true;
                current_state_name = states[2];
            }
        }

        anim_controller.SetBool("being_hit", false);
        enabled = false;
        if (GetComponent<enemy_attacking_static>() != null)
        {
            GetComponent<enemy_attacking_static>().enabled = true;
            GetComponent<enemy_attacking_static>().my_spawn_id(my_spawn_id_is);
        }

        // Enable the attacking behaviour (Start firing)
    }

    /// <summary>
    /// golden_bullet_start makes Update restart movement on the first frame after the golden bullet
    /// effect ends.
    /// </summary>
    public void stop_movement()
    {
        is_normal_moving = false;
        golden_bullet_start = true;
    }

    public void start_movement()
    {
        is_normal_moving = true;
    }

    public void release_position()
    {

    }

    public void my_spawn_id(int id)
    {
        my_spawn_id_is = id;
    }
}
