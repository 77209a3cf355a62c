/*
 * Handles health and death for an Animator-driven enemy and forwards events to whichever behaviour
 * components share its object: enemy_movement1, enemy_movement2, enemy_attacking_1,
 * enemy_movement_static and gentle_man_walk_run. damage_is is the single damage path, and the
 * barrel and air strike entry points pass 1000 into it. A hit that leaves health above zero
 * triggers hit reactions on the active components. A lethal hit sets the Animator's died flag and
 * frees the held position. It also counts the kill and schedules destruction. Start must run
 * before damage arrives, since damage_is uses the GUI script cached there.
 */
using UnityEngine;
using UnityEngine.AI;

public class enemy_damage : MonoBehaviour
{
    bool state_is;

    [HideInInspector]
    public bool is_dead;
    int health_value = 100;

    public float ragdoll_force_value = 20.0f;


    NavMeshAgent navmesh;

    int spwn_id_is;
    GameManager game_manager_script;
    InGameGUI gui_script;

    public GameObject blood_prefab;
    public Transform blood_spwan_pos;

    public Animator animator;
    [HideInInspector]
    public Ray ray;
    [HideInInspector]
    public int[] parts;

    [HideInInspector]
    public int text_no;

    array_start_pos array_start_pos_script;

    // Use this for initialization
    void Start()
    {
        // GameManager and InGameGUI are both taken from the object tagged ingamegui.
        game_manager_script =  GameObject.FindGameObjectWithTag("ingamegui").GetComponent<GameManager>();

        gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();

        array_start_pos_script = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>();

        animator = GetComponentInChildren<Animator>();

        navmesh = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void damage_is(float damage_done)
    {
        if (!is_dead)
        {

            // Every hit, lethal or not, first reports bullet_fired to the GUI.
            gui_script.SendMessage("bullet_fired");
            // The float is truncated when cast, so 25.9 damage removes 25.
            health_value = health_value - (int)damage_done;

            // For blood
            Instantiate(blood_prefab, transform.position, Quaternion.identity);

            // Things will be done when he is dead...
            if (health_value <= 0)
            {
                is_dead = true;
                animator.SetBool("died", true);
                died_actions();

            }
            else
            {
                // Only components that are active and enabled get the hit reaction.
                if (GetComponent<enemy_movement2>() != null && GetComponent<enemy_movement2>().isActiveAndEnabled)
                {
                    GetComponent<enemy_movement2>().hit_play_2();
                }

                if (GetComponent<enemy_attacking_1>() != null && GetComponent<enemy_attacking_1>().isActiveAndEnabled)
                {
                    GetComponent<enemy_attacking_1>().play_hit_2();
                }
            }
        }
    }



    public void died_actions()
    {
        //release position from mover

        if (GetComponent<enemy_movement2>() != null && GetComponent<enemy_movement2>().isActiveAndEnabled)
        {
            GetComponent<enemy_movement2>().release_position();
        }

        if (GetComponent<enemy_attacking_1>() != null && GetComponent<enemy_attacking_1>().isActiveAndEnabled)
        {
            GetComponent<enemy_attacking_1>().release_position();
        }
        // died_actions raises the force from the default 20 to 100.
        ragdoll_force_value = 100.0f;
        gameObject.tag = "dead_soldier";

        GameManager.soldier_killed++;

        InGameGUI gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
        gui_script.update_soldier_killed();

        if (GameObject.FindGameObjectWithTag("interactive_sound") != null)
        {
            GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_you_spotted");
        }
        // destroy_me only schedules removal; the components below are disabled right away so they
        // stop acting during the delay.
        destroy_me();
        if (GetComponent<enemy_movement2>() != null && GetComponent<enemy_movement2>().isActiveAndEnabled)
        {
            GetComponent<enemy_movement2>().enabled = false;
        }

        if (GetComponent<enemy_attacking_1>() != null && GetComponent<enemy_attacking_1>().isActiveAndEnabled)
        {
            GetComponent<enemy_attacking_1>().enabled = false;
        }

    }

    public void destroy_me()
    {
        // When the scene uses multiple agents and this enemy's identity_shower marks it as the
        // high target, the body stays 8 seconds and the win is called after 2, before the object
        // is gone. Otherwise the body is removed after 3 seconds.
        if (array_start_pos_script.multiple_agent && gameObject.GetComponent<identity_shower>().target_is_high)
        {
            Destroy(gameObject, 8.0f);

            Invoke("game_won_called", 2.0f);
        }
        else
        {
            Destroy(gameObject, 3.0f);
        }

    }

    public void die_with_barrel_explosion()
    {
        // 1000 exceeds the 100 starting health, so this kills unless the enemy is already dead.
        damage_is(1000);
    }

    public void die_with_air_strike()
    {
        damage_is(1000);
    }

    public void game_won_called()
    {
        game_manager_script.game_won_called();
    }

    public void start_shooting()
    {
        // enemy_movement1 is used whenever present, without checking whether it is enabled, and
        // also sets the Animator's scared_run flag.
        if (GetComponent<enemy_movement1>() != null)
        {
            GetComponent<enemy_movement1>().start_firing();
            animator.SetBool("scared_run", true);
        }
        if (GetComponent<enemy_movement2>() != null && GetComponent<enemy_movement2>().isActiveAndEnabled)
        {
            GetComponent<enemy_movement2>().start_action();
        }

        if (GetComponent<enemy_movement_static>() != null && GetComponent<enemy_movement_static>().isActiveAndEnabled)
        {
            GetComponent<enemy_movement_static>().start_action();
        }

        if (GetComponent<gentle_man_walk_run>() != null && GetComponent<gentle_man_walk_run>().isActiveAndEnabled)
        {
            GetComponent<gentle_man_walk_run>().start_action();
        }
    }


    public void golden_shot_stop_navmesh_agent()
    {
        // Halts movement on the active components while the golden shot plays.
        if (GetComponent<enemy_movement2>() != null && GetComponent<enemy_movement2>().isActiveAndEnabled)
        {
            GetComponent<enemy_movement2>().stop_movement();
        }

        if (GetComponent<enemy_attacking_1>() != null && GetComponent<enemy_attacking_1>().isActiveAndEnabled)
        {
            GetComponent<enemy_attacking_1>().stop_movement();
        }
    }

    public void blood_effect()
    {
        Instantiate(blood_prefab, blood_spwan_pos.position, Quaternion.identity);
    }

    public void start_view()
    {

    }
}
