/*
 * Plays the slow-motion kill sequence. start_the_effect shows the fade object, turns the player to
 * face the enemy, disables MouseLook and drops Time.timeScale to 0.2. A coroutine then checks the
 * fade's incrementStep once per frame. Once the step reaches 1, it tells the enemy's root object
 * to start_killing_player and the player to hide_gun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemy_effect_controller : MonoBehaviour
{
    public GameObject fade_in_object;
    GameObject player_obj;

    MouseLook touch_script;
    curve_fadeout_image fade_inout_script;

    Animation enemy_anim;
    // Use this for initialization
    void Start()
    {
        player_obj = GameObject.FindGameObjectWithTag("Player");
        touch_script = player_obj.GetComponent<MouseLook>();
        fade_inout_script = fade_in_object.GetComponent<curve_fadeout_image>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void start_the_effect(Animation anim_received)
    {
        enemy_anim = anim_received;
        fade_in_object.SetActive(true);
        player_obj.transform.LookAt(enemy_anim.transform.position);
        touch_script.enabled = false;
        Time.timeScale = 0.2f;

        StartCoroutine(Wait_for_effect_disable());
    }

    IEnumerator Wait_for_effect_disable()
    {
        while (fade_inout_script.incrementStep < 1.0f)
        {
            yield return null;
        }
        enemy_anim.transform.root.gameObject.SendMessage("start_killing_player");
        player_obj.SendMessage("hide_gun");
    }
}
