/*
 * Resolves a shot on a soldier: damage_is sets the first active object tagged enemy_soldier and
 * any hostage to react, plays this soldier's death animation, then either loses the game or counts
 * a kill. Which of the two happens depends on that enemy's gentle_man_walk component and its
 * is_reached flag. blood_effect spawns a blood prefab separately.
 */
using UnityEngine;

public class target_damage : MonoBehaviour {


	[HideInInspector]
	public bool target_alert;

	private GameManager game_manager_script;

	private InGameGUI gui_script;

	public GameObject blood_prefab;

	public Transform blood_spwan_pos;

	public Animator animator;
	private array_start_pos array_start_pos_script;
	private float speed;
	private bool once;

	void Start () {

		// damage_is uses gui_script, so it relies on Start having run first.
		gui_script = GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<InGameGUI>();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void damage_is(float damage_done) {
		// If that enemy walks with gentle_man_walk, its Animator takes over and the walk script
		// stops.
		if (GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<gentle_man_walk> () != null) {
			GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<Animator> ().enabled = true;
			GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<gentle_man_walk> ().enabled = false;
		}

		if (GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<move_toward> () != null) {
			GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<Animator> ().enabled = true;
		}




		if (GameObject.FindGameObjectWithTag ("hostage") != null) {
			GameObject.FindGameObjectWithTag ("hostage").GetComponent<hostage_controller> ().is_alert = true;
		}


		if (GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<gentle_man_walk> () != null) {
			// A hit while is_reached is still false ends the game instead of counting a kill.
			if (GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<gentle_man_walk> ().is_reached == false) {
				gui_script.SendMessage ("bullet_fired");
				animator.SetBool ("died", true);
				GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<GameManager> ().game_lost_called ();
			} else {
				gui_script.SendMessage ("bullet_fired");
				animator.SetBool ("died", true);
				this.gameObject.tag = "dead_soldier";
				// The kill total lives in the static GameManager.soldier_killed, so the GUI is
				// refreshed after each increment.
				GameManager.soldier_killed = GameManager.soldier_killed + 1;
				gui_script.update_soldier_killed ();
				if (GameObject.FindGameObjectWithTag ("interactive_sound") != null) {
					GameObject.FindGameObjectWithTag ("interactive_sound").SendMessage ("play_you_spotted");
				}
			}
		} else {
			// Without gentle_man_walk, a hit always counts as a kill.
			gui_script.SendMessage ("bullet_fired");
			animator.SetBool ("died", true);
			this.gameObject.tag = "dead_soldier";
			GameManager.soldier_killed = GameManager.soldier_killed + 1;
			gui_script.update_soldier_killed ();
			if (GameObject.FindGameObjectWithTag ("interactive_sound") != null) {
				GameObject.FindGameObjectWithTag ("interactive_sound").SendMessage ("play_you_spotted");
			}
		}

	}

	public void died_actions() {
		
	}

	public void blood_effect() {
		// Spawns with no rotation and needs both inspector fields assigned.
		Instantiate (blood_prefab, blood_spwan_pos.position, Quaternion.identity);
	}


	public void start_view(){

	}
}
