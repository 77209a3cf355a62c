/*
 * Runs a scoped, player-held weapon. Update drives a small state machine in gunState: ready,
 * cooldown, bolt, reload start and reloading. It also handles the zoom panels through the
 * Animator, the scope camera's field of view, and enemy identification while zoomed. Shoot casts a
 * ray from the screen centre and branches on the hit object's tag: a golden-bullet kill, a barrel,
 * a civilian or hostage hit, or a miss that ends the level. FixedUpdate adds walk bob and sway
 * around the rest pose that Awake caches. Zooming, IndexZoom, flag_alarmed and head_shot_count are
 * static, so every Gun shares them, and Start resets them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(AudioSource))]
public class Gun : MonoBehaviour {
	/// <summary>
	/// When true, a shot that hits no enemy, barrel or civilian does not trigger the alert and
	/// level-loss path in Shoot.
	/// </summary>
	[HideInInspector]
	public bool is_attacking;

	public bool is_machine_gun;
	public bool Active=true;
	public bool is_rocket_launcher;
	public float LifeTimeBullet=5f;
	public GameObject zoom_btn;
	public GameObject shoot_btn;
	public float FireRate=0.2f;
	public float KickPower=10f;
	public float CooldownTime=0.8f;
	public float BoltTime=0.35f;
	public bool HideGunWhileZooming=true;
	public float MouseSensitive=1.0f;
	public bool InfinityAmmo=true;
	public int BulletNum=1;
	/// <summary>
	/// Refills left for the chamber. Case 0 and semi-auto Shoot each use one to reset AmmoIn to
	/// clip_size_bullets; reload refills Clip itself.
	/// </summary>
	public int Clip=30;
	public int ClipSize=30;
	/// <summary>
	/// Rounds ready to fire before a refill is needed. Start overwrites whatever the inspector
	/// holds.
	/// </summary>
	public int AmmoIn=1;
	/// <summary>
	/// Reserve drawn on by reload when InfinityAmmo is off.
	/// </summary>
	public int AmmoPack=90;
	public int AmmoPackMax=90;

	public GameObject Bullets;
	public GameObject Shell;
	public Transform ShellSpawn;

	public Camera NormalCamera;
	/// <summary>
	/// Recomputed every zoomed frame from MouseSensitive and the current ZoomFOVLists entry.
	/// </summary>
	private float MouseSensitiveZoom=0.5f;
	public float[] ZoomFOVLists;
	
	public string IdlePose="Idle";
	public string ShootPose="Shoot";
	public string ReloadPose="Reload";
	public string BoltPose="Bolt";

	//AudioClips
	public AudioClip SoundGunFire;
	public AudioClip SoundBoltEnd;
	public AudioClip SoundBoltStart;
	public AudioClip SoundReloadStart;
	public AudioClip SoundReloadEnd;
	/// <summary>
	/// Static, so toggling zoom on one gun is seen by every Gun and by the reload state.
	/// </summary>
	public static bool Zooming;
	public bool SemiAuto;
	private float gun_assign_speed;
	private rotate rot;
	private bool boltout;
	private float timefire;
	/// <summary>
	/// 0 ready, 1 cooldown after a shot, 2 bolt cycling, 3 waiting to start a reload, 4 reload
	/// playing.
	/// </summary>
	private int gunState;
	private AudioSource audiosource;
	private bool called=false;
	[HideInInspector]
	public float fovTemp;
	private float cooldowntime;
	private Quaternion rotationTemp;
	private Vector3 positionTemp;
	[HideInInspector]
	public FPSController FPSmotor;
	public GameObject zoom_panel;
	//normal panel part of methods//
	public GameObject non_zoom_panel;
	private enemy_damage enemy_damage_script;
	private float screen_width_mid;
	private float screen_height_mid;
	/// <summary>
	/// Spin-up factor from 0 to 1 that scales the machine gun's rotate speed up to
	/// gun_assign_speed.
	/// </summary>
	private float lerper=0;
	private InGameGUI gui_script;
	private int bullet_missed;
	public static bool flag_alarmed=false;
	/// <summary>
	/// Cleared by each shot and set once the shoot animation is 90% done, so go_for_bolt runs only
	/// once per shot.
	/// </summary>
	private bool can_bolt;
	/// <summary>
	/// Consecutive misses. Hits reset it, and reaching 2 after the alarm damages the player.
	/// </summary>
	private int cons_bullet_miss;
	private float value_radial_slider;
	public int max_bullet_threshold=5;
	public Transform golden_bullet_pos;
	public GameObject golden_bullet_obj;
	public Slider zoom_slider;
	private float zoom_threshold;
	private int clip_size_bullets;
	public GameObject clip_size_panel;
	public GameObject head_shot_obj;
	public GameObject ingame_music;
	private bool zoom_pressed;
	public float gun_damage;
	public GameObject player_bullet;
	private Animator anim_controller;
	public static int head_shot_count=0;
	/// <summary>
	/// Latches the scope-entry handling so the zoom panel swap runs once per scope animation.
	/// </summary>
	private bool once=false;
	public Camera scope_cam_to_zoom;
	public string zoom_anim="zoom_anim";
	private GameObject[] civilions;
	private GameObject[] padestarians;
	//=======identify part rayscasting===========
	private bool hide=false;
	/// <summary>
	/// Enemy whose visibility timer is running. A different target or a non-enemy target sends it
	/// discard_timer.
	/// </summary>
	private GameObject previous_GO;
	private bool message_transfered;
	private GameObject message_transfered_GO;
	public static int IndexZoom=0;

	void Start () {
		
		// These statics outlive a scene, so they are cleared each time a gun starts.
		head_shot_count = 0;

		Gun.flag_alarmed = false;

		 IndexZoom=0;

		// Keeps animations advancing off-screen, because Update reads their normalizedTime to
		// advance states.
		GetComponent<Animation>().cullingType=AnimationCullingType.AlwaysAnimate;
		
		FPSmotor=transform.root.GetComponentInChildren<FPSController>();
		Gun.Zooming=false;
		//normalpanel part of startactivation//
		zoom_panel.SetActive (false);

		if(GetComponent<AudioSource>())
		{
			audiosource=GetComponent<AudioSource>();
		}
		
		if(NormalCamera){fovTemp=NormalCamera.fieldOfView;}

		if(AmmoIn>1)
		{AmmoIn=1;}

		// Infinite semi-auto guns get 40 plus 5 per upgrade level; with ist_clip_size 2 that is
		// 40+10=50. All other guns use the raw upgrade value.
		if(SemiAuto && InfinityAmmo){

			if(is_machine_gun){
				clip_size_bullets=(40+(game_data.Instance.ist_clip_size*5));
			}else{
				clip_size_bullets=(40+(game_data.Instance.ist_clip_size*5));
			}

			}else{

				clip_size_bullets=game_data.Instance.ist_clip_size;//limited bullets;
			}

		// Chamber, refill count and refill size all start equal, so with 50 the gun holds 50
		// rounds and 50 refills.
		AmmoIn=clip_size_bullets;
		Clip=AmmoIn;
		ClipSize=Clip;

		// A rocket launcher holds one round, has no refills and has four in reserve. After its
		// first shot case 0 sees AmmoIn 0 and Clip 0 and goes to reload, which takes one rocket
		// from AmmoPack.
		if(is_rocket_launcher){
			Clip=0;
			ClipSize=1;
			clip_size_bullets=1;//limited bullets;
			AmmoIn=1;//limited bullets;
			AmmoPack=4;//default 4 for level
			GameObject.FindGameObjectWithTag("ingamegui").SendMessage("update_rocket_value",AmmoPack);
		}

		// Screen centre used as the aim point for every ray. Screen.width / 2 is integer division,
		// so 1365 gives 682.
		screen_width_mid= Screen.width / 2;
	 	screen_height_mid = Screen.height / 2;
		// Upgrade-scaled zoom range; zoom level 2 gives 30, which Update multiplies by the slider
		// value.
		zoom_threshold=20+(game_data.Instance.zoom*5);

		//================================== machine gun===========================
		if(is_machine_gun){
			rot=GetComponentInChildren<rotate>();
			gun_assign_speed=500.0f;}

		anim_controller=this.gameObject.GetComponent<Animator>();

		// The scope camera stays orthographic until Zoom switches it to perspective.
		scope_cam_to_zoom.orthographic=true;

		// Cached here. OnEnable runs before Start on first enable, which is why it checks
		// gui_script for null.
		gui_script=GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();

	}

	void Awake()
	{
		// Rest pose that FixedUpdate bobs around. Captured in Awake, before any motion is applied.
		rotationTemp = transform.localRotation;
		positionTemp=transform.localPosition;
		bullet_missed=0;
	}

	void OnEnable()
	{
		zoom_btn.SetActive(true);
		shoot_btn.SetActive(true);
		if(is_rocket_launcher && gui_script!=null){
			gui_script.SendMessage("update_rocket_value",AmmoPack);
		}
		
	}

	/// <summary>
	/// Besides toggling the object, this clears the shared zoom state and restores the normal field
	/// of view, so a newly selected gun starts unzoomed.
	/// </summary>
	public void SetActive(bool active)
	{
		Active=active;
		gameObject.SetActive(active);
		Gun.Zooming=false;
		zoom_panel.SetActive (false);

		IndexZoom=0;
		if(NormalCamera){
			NormalCamera.fieldOfView=fovTemp;}
	}
	
	void FixedUpdate () {

		//FPS Motor==========================
		 //FPS Motor
		if(!FPSmotor||!Active){return;}

		// Half the controller speed, capped at 10. Moving at 5 gives v=2.5, above 2, so the faster
		// bob is chosen.
		float v = FPSmotor.motor.controller.velocity.magnitude*0.5f;
		v = Mathf.Clamp(v,0,10.0f);

		float bobSpeed=0;
		float bobSpeedStrafe=0.1f;
		float bobSpeedY=0.1f;

		if(v>2.0f){bobSpeed=1.4f; bobSpeedStrafe=0.2f; bobSpeedY=0.2f;}
		else if(v<1.0f){bobSpeed=0.0f; bobSpeedStrafe=0.05f; bobSpeedY=0.05f;}
		else{bobSpeed=1f; bobSpeedStrafe=0.1f; bobSpeedY=0.1f;} //Default

		// Standing still (v<1) gives bobSpeed 0, so x=sin(0)=0 and y=cos(0)*0.3*0.05=0.015, a
		// fixed small offset.
		float y=Mathf.Cos(Time.time*10f*bobSpeed)*0.3f*bobSpeedStrafe;
		float x=Mathf.Sin(Time.time*5f*bobSpeed)*0.2f*bobSpeedY;

		// Eases toward the bobbed target at 4×fixedDeltaTime per step instead of snapping, which
		// smooths jumps between speed bands.
		transform.localPosition=Vector3.Lerp(transform.localPosition,positionTemp+new Vector3(x,y,0f),Time.fixedDeltaTime*4.0f);
		
		// Adds the controller's look delta to the rest rotation and rolls the gun by 7 degrees per
		// unit of strafe direction, eased at 3×fixedDeltaTime.
		transform.localRotation= Quaternion.Lerp(transform.localRotation,Quaternion.Euler(rotationTemp.eulerAngles.x+FPSmotor.rotationDif.x,
		                                                                              rotationTemp.eulerAngles.y+FPSmotor.rotationDif.y,
		                                                                              rotationTemp.eulerAngles.z+FPSmotor.direction.x*7.0f),
		                                                                              Time.fixedDeltaTime*3.0f);
	}

	///// ====================== detecting rays for player identification=====================
	public void fov_radial_slider_value(float recieve)
	{
		value_radial_slider=recieve;
	}

	public void reset_identifying_values()
	{
		previous_GO=null;
		message_transfered=false;
		message_transfered_GO=null;
	}
	
	void Update () {

		if (Gun.Zooming) {
				// Every layer except 9, so the ray passes through the player's own colliders.
				int mask = (1 << 9);	//Ignoring Player Layer
				mask = ~mask;	//Inverting
		
				Ray r;
				Vector3 hitPos=Vector3.zero;
			
				r=Camera.main.ScreenPointToRay(new Vector3(screen_width_mid, screen_height_mid, 0));
			
				RaycastHit bu_rayhit;
			   	GameObject gameObjectHit;
				if(Physics.Raycast(r.origin, r.direction*1000, out bu_rayhit,1500f, mask)){
						hitPos=bu_rayhit.point;
						gameObjectHit=bu_rayhit.transform.gameObject;
						Transform hitPart=bu_rayhit.transform;
					}
				else{
					gameObjectHit=null;
					}

				if(gameObjectHit!=null){

				   // Tags are checked on the root, because the ray usually hits a child collider.
				   gameObjectHit=gameObjectHit.transform.root.gameObject;

					// Starts identification only for a new enemy_soldier that is not already being
					// identified or already identified, after cancelling the previous enemy's
					// timer.
					if(gameObjectHit!=previous_GO&&gameObjectHit.tag =="enemy_soldier"){
						if(!gameObjectHit.GetComponent<identity_shower>().identifying_or_not()){	
						if(!gameObjectHit.GetComponent<identity_shower>().identified_or_not()){

							if(previous_GO!=null&&gameObjectHit.name !=previous_GO.name){
								previous_GO.SendMessage("discard_timer");
							}
					message_transfered_GO=gameObjectHit;
					previous_GO=gameObjectHit;
					gameObjectHit.SendMessage("start_visibility_timer");
				    message_transfered=true;
							}}
					}

					else if(previous_GO!=null&&gameObjectHit.tag !="enemy_soldier"){
						previous_GO.SendMessage("discard_timer",SendMessageOptions.DontRequireReceiver);
						previous_GO = null;
						message_transfered=false;
					}

					}
			
		}
	
		//===============================================================================



		// Help to player==============================

		if(HideGunWhileZooming)
		{
			// hide flips on scope entry and exit, so HideGun runs once per transition, using the
			// current zoom state.
			if(FPSmotor && NormalCamera.enabled){
			
			if(hide){
			        FPSmotor.HideGun(!Gun.Zooming);
			        hide=false;
					}}
		}

		//====== after shooting go for bolt=======
		if(GetComponent<Animation>()[ShootPose].normalizedTime>0.9f && (!can_bolt)){
            can_bolt=true;
			go_for_bolt();
		}

		//after bolt zoom and shoot button appears
		if(GetComponent<Animation>()[BoltPose].normalizedTime>0.9f){
			zoom_btn.SetActive(true);
		    shoot_btn.SetActive(true);
		}

				//zoom panel part===via animation trigger===
		if(!zoom_pressed){

         // Entering the Animator's scope state and reaching 90% of it swaps in the zoom panel. The
         // machine gun keeps its normal panel.
         if(anim_controller.GetCurrentAnimatorStateInfo(0).IsName("scope")){

		  		   if(anim_controller.GetCurrentAnimatorStateInfo(0).normalizedTime>=0.9 && !once){
		  			
                     once=true;
		 		  		zoom_pressed=true;
		    	   		hide=!hide;

		  		   if(!is_machine_gun){
		    	   non_zoom_panel.SetActive(false);
		    	   zoom_panel.SetActive(true);}

		    	   }}}


		if(zoom_pressed)
		{
			// Returning to the idle state undoes the scope entry and re-arms once for the next
			// zoom.
			if(anim_controller.GetCurrentAnimatorStateInfo(0).IsName("idle")){
					hide=!hide;

					if(!is_machine_gun){
    	    		non_zoom_panel.SetActive(true);
    			    zoom_panel.SetActive(false);}

			    	   zoom_pressed=false;
			    	   once=false;
				}

			}

		//============= part to zoom in and out with camera field of view==========

					   
		if(!GetComponent<Animation>()||!Active){return;}	//Check
		
		//================================================ machine gun speed ===========================
		if(is_machine_gun)
		{
				// Holding F reaches full spin in about 0.02 s at 50 per second. Releasing takes 1
				// s to stop at 1 per second. Speed is read before lerper moves, so it trails by
				// one frame.
				if (Input.GetKey (KeyCode.F)) {
					rot.speed=Mathf.Lerp(0.0f,gun_assign_speed,lerper);
					lerper=Mathf.MoveTowards(lerper,1.0f,50.0f*Time.deltaTime);

				} else {
						rot.speed=Mathf.Lerp(0.0f,gun_assign_speed,lerper);
						lerper=Mathf.MoveTowards(lerper,0f,1f*Time.deltaTime);
						
				}
	
		}
		switch(gunState)
		{
		case 0:
			//Fire
			GetComponent<Animation>().clip=GetComponent<Animation>()[IdlePose].clip;	//Assign Clip
			GetComponent<Animation>().CrossFade(IdlePose,1.0f,PlayMode.StopAll);
			// With the chamber empty, a remaining refill goes through the bolt state; otherwise
			// the gun goes to reload.
			if(AmmoIn<=0)	//Check Ammo In
			{
				if(Clip>0)	{
					GetComponent<Animation>().clip=GetComponent<Animation>()[BoltPose].clip;	//Assign Clip
					GetComponent<Animation>().CrossFade(BoltPose,0.5f,PlayMode.StopAll);
					gunState=2;	//go to next state

					// Kicks the camera up and briefly stuns only while scoped.
					if(FPSmotor && Gun.Zooming){
						FPSmotor.CameraForceRotation(new Vector3(0f,0f,20f)); //Force Rotation up
						FPSmotor.Stun(0.2f); //Stun Player
					}
					if(SoundBoltStart&&audiosource!=null){
						audiosource.PlayOneShot(SoundBoltStart);
					}
					Clip--;	//remove gunpack
				}
				else											//Out Ammo
					gunState =3;		//Go to reloading
			}


			break;
		case 1:
			// Example: a shot at t=10 with CooldownTime 0.8 returns to ready at t=10.8.
			if(Time.time>=cooldowntime+CooldownTime)
				gunState=0;
			break;
		case 2:
			GetComponent<Animation>().Play();
			// The shell is ejected once, when the bolt animation passes BoltTime (default 0.35).
			// boltout stays true until the next shot clears it.
			if(GetComponent<Animation>()[BoltPose].normalizedTime>BoltTime)	//Check when can spawn shell
				if(Shell && ShellSpawn && !boltout)	//Check Shell Ready
			{
			var copyshell=Instantiate(Shell, ShellSpawn.position, ShellSpawn.rotation);	//Spawn shell
			copyshell.GetComponent<Rigidbody>().AddForce(ShellSpawn.transform.right*2);
			copyshell.GetComponent<Rigidbody>().AddTorque(UnityEngine.Random.rotation.eulerAngles*10);
			Destroy(copyshell, 5);	//Destroy Shell
			boltout=true;	//Set Shell already spawn
			
			if(FPSmotor && Gun.Zooming){
				FPSmotor.CameraForceRotation(new Vector3(0f,0f,-5f)); //Force Rotation Down
				FPSmotor.Stun(0.1f); //Stun Player
			}
		}
		// At the bolt's end the chamber refills to clip_size_bullets and the HUD is told the new
		// count.
		if(GetComponent<Animation>()[BoltPose].normalizedTime>0.9f)	//Check when animation is end
			{
			gunState=0;	//if animation end, set to ready state and refill ammo
				zoom_btn.SetActive(true);
				shoot_btn.SetActive(true);
			AmmoIn=clip_size_bullets;
				bullet_fired();

			GetComponent<Animation>().CrossFade(IdlePose);

			if(SoundBoltEnd&&audiosource!=null){

				if(SoundBoltEnd!=null){
					audiosource.PlayOneShot(SoundBoltEnd);}
			}//play clipend

			}
			
			break;
		case 3:
			//Reload
		Gun.Zooming=!Gun.Zooming;
			
			if(!Gun.Zooming){
				Gun.Zooming=!Gun.Zooming;
				Zoom();}
			else{Gun.Zooming=!Gun.Zooming;}
			
			zoom_btn.SetActive(false);
			shoot_btn.SetActive(false);
			
			// A reload starts only with reserve left. Otherwise the gun stays in state 3 with its
			// buttons hidden.
			if(GetComponent<Animation>()[ReloadPose]!=null && AmmoPack>0)
			   {
			      GetComponent<Animation>().clip=GetComponent<Animation>()[ReloadPose].clip;	//Assign Clip
			      GetComponent<Animation>().CrossFade(ReloadPose,1.0f,PlayMode.StopAll);
			      gunState=4;
					Gun.Zooming=false;
					
				if(SoundReloadStart&&audiosource!=null){
					audiosource.PlayOneShot(SoundReloadStart);}
			   }
			break;
		case 4:
			//Check when is end
			if(GetComponent<Animation>()[ReloadPose]!=null &&
			   GetComponent<Animation>()[ReloadPose].normalizedTime>=0.9f)
				{

			//=============
				if(SemiAuto && InfinityAmmo)
				{		
					zoom_btn.SetActive(true);
					shoot_btn.SetActive(true);
				}
			//=============

					gunState=0;	//Ready Again
					// Infinite ammo restores the refills without touching the reserve.
					if(InfinityAmmo)
						{Clip=ClipSize;}	//Set Infinite Ammo
					
					else
					{
					// Example: AmmoPack 4 with ClipSize 1 gives Clip 1 and AmmoPack 3. AmmoPack 20
					// with ClipSize 30 gives Clip 20 and AmmoPack 0.
					if(AmmoPack>=ClipSize)
					  {
					    Clip=ClipSize;
					    AmmoPack-=ClipSize;
					   }
					  else
					  {
					 	  Clip=AmmoPack;
						  AmmoPack=0;
					  	}

					  //rocket launcher part
					  if(is_rocket_launcher){
					  	GameObject.FindGameObjectWithTag("ingamegui").SendMessage("update_rocket_value",AmmoPack);
					  }

				 	}
				}
			break;
		}
		
		// Lower mouse sensitivity and aim noise apply only while zoomed.
		if(FPSmotor){
			if(Zooming){
				FPSmotor.sensitivityXMult=MouseSensitiveZoom;
				FPSmotor.sensitivityYMult=MouseSensitiveZoom;
				FPSmotor.Noise=true;
			}
			else{
				FPSmotor.sensitivityXMult=MouseSensitive;
				FPSmotor.sensitivityYMult=MouseSensitive;
				FPSmotor.Noise=false;
			}
		}

		//Zoom Effect
		if(Zooming){
			
			if(ZoomFOVLists.Length>0) {
				// MouseSensitive 1 with a list entry of 30 gives 0.016×30=0.48.
				MouseSensitiveZoom=(((MouseSensitive*0.16f)/10)*ZoomFOVLists[IndexZoom]);
				// With zoom_threshold 30, slider 0.5 gives 20-15=5. Slider 0.6 gives 2, which is
				// raised to 3.
				float val=20-((zoom_slider.value)*zoom_threshold);
				
			if(val<=2){val=3;}
			scope_cam_to_zoom.fieldOfView=val;
			}
		}
		else{
			// Moves 10% of the remaining gap per frame: fovTemp 60 from 40 gives 42, then 43.8.
			NormalCamera.fieldOfView+=(fovTemp-NormalCamera.fieldOfView)/10;
		}

        //=================================gun sound speed========================
		if(audiosource!=null){
		// Gun audio slows with slow motion, but not below half pitch; timeScale 0.2 still plays at
		// 0.5.
		audiosource.pitch=Time.timeScale;
	
			if(audiosource.pitch<0.5f)//controlls gun sound valume
				{
				audiosource.pitch=0.5f;
				}
			}

	}//==================================================update completed

	public void ZoomDelta(int plus)
	{
		if(!Active){return;}

		// Keeps IndexZoom within 0 to Length-1. An empty list leaves it at 0.
		if(plus>0){	//Zoom Up		
			if(IndexZoom<ZoomFOVLists.Length-1)
				IndexZoom++;	//Increase Value
		}
		else	//Zoom Down
			{
			if(IndexZoom>0)
				IndexZoom--;	//Decrease Value
		}
	}
	
	public void Reload()
	{
		// Only a gun in the ready state can start a manual reload, so bolt or cooldown is never
		// interrupted.
		if(gunState==0)
			gunState=3;	//Set Reload State
	}
	
	public void Zoom()
	{
		// Entering zoom sets the Animator's aim flag; the panels swap later, when the scope state
		// finishes in Update. Leaving resets panels and once directly.
		Zooming = ! Zooming;	//Toggle Camera Zoom
			
			if(Zooming){
					
				anim_controller.SetBool("aim",true);

				scope_cam_to_zoom.orthographic=false;
				
			}
			else if(!Zooming){

				anim_controller.SetBool("aim",false);

				zoom_panel.SetActive (false);
				non_zoom_panel.SetActive(true);

				scope_cam_to_zoom.orthographic=true;

               once=false;
	
			}
		}

	//==========================================
	public void Shoot() {	//===========================for shooting bullet..........................

				// This runs on every call, before the Active and readiness checks. It acts only on
				// the first object tagged enemy_soldier, if one is left.
				if (GameObject.FindGameObjectWithTag ("enemy_soldier")!=null && GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<move_toward> () != null)
				{
					GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<Animator> ().enabled = false;
					GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<move_toward>().enabled=false;
				}

				if(GameObject.FindGameObjectWithTag("enemy_soldier")!=null && GameObject.FindGameObjectWithTag("enemy_soldier").GetComponent<gentle_man_walk>()!=null){
					GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<Animator> ().enabled = false;
				    GameObject.FindGameObjectWithTag ("enemy_soldier").GetComponent<gentle_man_walk>().enabled=false;
				}

				// A shot needs FireRate seconds since the last shot, the ready state and a loaded
				// chamber.
				if(!Active){return;}	//check gun is active
				if((timefire+FireRate<Time.time) && gunState==0 && AmmoIn>0)	//check is Ready to Shoot
					{
					if(FPSmotor)	//is player shoot so stun player
							{	FPSmotor.Stun(KickPower);}
					if(SoundGunFire&&audiosource!=null){
						audiosource.PlayOneShot(SoundGunFire);}

					// Same mask as the identification ray: every layer but 9.
					int mask = (1 << 9);	//Ignoring Player Layer
                
					mask=~mask;	//Inverting
				int mask_get=LayerMask.GetMask("ColliderLayer","ColliderInactiveLayer");
				
				
				Ray r;
				Vector3 hitPos=Vector3.zero;
				
				r=Camera.main.ScreenPointToRay(new Vector3(screen_width_mid, screen_height_mid, 0));
				
				RaycastHit rayhit;
				GameObject gameObjectHit;
				if(Physics.Raycast(r.origin, r.direction*1000, out rayhit,1500f, mask))	{
						hitPos=rayhit.point;	gameObjectHit=rayhit.transform.gameObject;	Transform hitPart=rayhit.transform;
					}
				else gameObjectHit=null;
					if(gameObjectHit!=null)	//Check Enemy Or Not
					{


						 // A head hit counts both head-shot tallies, launches the golden bullet
						 // toward the hit point and clears the miss streak. It does not raise the
						 // alarm.
						 if(gameObjectHit.tag=="head")	{//Enemy Killed

						GameManager.head_shot_count++;

                            if(head_shot_obj!=null){
                            head_shot_count++;
							head_shot_obj.SetActive(true);
							GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_head_shot");}
							else{
								Debug.Log("head shot blip is missing");
							}

						GameObject gb_clone=Instantiate(golden_bullet_obj,golden_bullet_pos.position,Quaternion.identity);
						gb_clone.SendMessage("set_final_target",rayhit.point);
						gb_clone.SendMessage("set_final_gb",gameObjectHit);
                        cons_bullet_miss=0;

					}

					else if(gameObjectHit.tag=="blocker" || gameObjectHit.tag=="hostage"){

						if(GameObject.FindGameObjectWithTag ("hostage")!=null)
						{GameObject.FindGameObjectWithTag ("hostage").GetComponent<Animator>().SetBool ("died",true);}
						civilions=GameObject.FindGameObjectsWithTag("civilions");
						foreach (GameObject ci in civilions)
						{
						ci.GetComponent<running_alert>().is_alert=true;
						if(GameObject.FindGameObjectWithTag("interactive_sound")!=null){
						GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_scream_sound");}
						}
						padestarians=GameObject.FindGameObjectsWithTag("public");
						foreach(GameObject pu in padestarians)
						{
						pu.GetComponent<padestarian_moving>().pad_alert=true;
						}
						GameObject.FindGameObjectWithTag("ingamegui").GetComponent<GameManager>().game_lost_called();
						bullet_missed++;
						cons_bullet_miss++;
					}
					
                  else if(gameObjectHit.tag=="civilions" || gameObjectHit.tag=="public")
					{
						
						if(GameObject.FindGameObjectWithTag ("hostage")!=null)
						{GameObject.FindGameObjectWithTag ("hostage").GetComponent<Animator>().SetBool ("died",true);}

						gameObjectHit.transform.SendMessage("died_actions");

						civilions=GameObject.FindGameObjectsWithTag("civilions");
						foreach (GameObject ci in civilions)
						{
						ci.GetComponent<running_alert>().is_alert = true;
						if(GameObject.FindGameObjectWithTag("interactive_sound")!=null){
						GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_scream_sound");}
						}

						padestarians=GameObject.FindGameObjectsWithTag("public");
						foreach(GameObject pu in padestarians)
						{
						pu.GetComponent<padestarian_moving>().pad_alert=true;
						}

						gui_script.is_kill_public=true;

						GameObject[] aln=GameObject.FindGameObjectsWithTag("enemy_soldier");

						foreach (GameObject al in aln)
						{
						if(al.GetComponent<running_alert> () != null)
							{
							al.GetComponent<running_alert>().is_alert = true;}
						}

                        cons_bullet_miss=0;
					}
                    else{

							// The golden bullet needs bullet_manager's approval and an enemy tag.
							// An enemy hit that is refused falls through to the barrel and miss
							// checks.
							if(bullet_manager.Instance.should_golden_bullet(gameObjectHit)
								&& (gameObjectHit.tag=="Enemy" || gameObjectHit.tag=="enemy_soldier" || gameObjectHit.tag=="body"))
								{

									GameObject[] all_enemies_finder=GameObject.FindGameObjectsWithTag("enemy_soldier");
									if(all_enemies_finder.Length>0)
									{
									foreach(GameObject go in all_enemies_finder)
										{
										if(go!=null){
											go.SendMessage("golden_shot_stop_navmesh_agent",SendMessageOptions.DontRequireReceiver);}
										}
									}

									GameObject gb_clone=Instantiate(golden_bullet_obj,golden_bullet_pos.position,Quaternion.identity);
									gb_clone.SendMessage("set_final_target",rayhit.point);
									gb_clone.SendMessage("set_final_gb",gameObjectHit);
									// The first golden kill raises the alarm for the whole squad.
									// Later ones skip it while flag_alarmed stays set.
									if(!flag_alarmed)
										{flag_alarmed=true;
										alarm_enemies();
									}
									cons_bullet_miss=0;
									
								}

						else if(gameObjectHit.tag=="explosion_barrel"){
							gameObjectHit.SendMessage("explode_barrel");


						}

						else if(!is_attacking){
						   if(GameObject.FindGameObjectWithTag ("hostage")!=null)
						   {GameObject.FindGameObjectWithTag ("hostage").GetComponent<Animator>().SetBool ("died",true);}
						   civilions=GameObject.FindGameObjectsWithTag("civilions");

							foreach (GameObject ci in civilions)
								{
								ci.GetComponent<running_alert>().is_alert=true;
								if(GameObject.FindGameObjectWithTag("interactive_sound")!=null){
								GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_scream_sound");}
								}
							padestarians=GameObject.FindGameObjectsWithTag("public");
							foreach(GameObject pu in padestarians)
							{
								pu.GetComponent<padestarian_moving>().pad_alert=true;
							}
							GameObject[] en=GameObject.FindGameObjectsWithTag("enemy_soldier");
	
							foreach (GameObject e in en)
							{
								if(e.GetComponent<running_alert> () != null)
								{e.GetComponent<running_alert>().is_alert = true;}
							}

							GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().cam_obj.SetActive(true);
							GameObject.FindGameObjectWithTag("ingamegui").GetComponent<GameManager>().game_lost_called();
							bullet_missed++;
							cons_bullet_miss++;

							gui_script.is_target_escaped=true;

						}}

						// Two misses in a row after the alarm damage the player: 12 below level 8,
						// 6 from level 8 on. This applies only to the infinite bolt-action gun.
						if(cons_bullet_miss==2&&flag_alarmed)
						{
							cons_bullet_miss=0;
							float player_hit_damage=12;
							if(GameManager.level_no<8){
								player_hit_damage=12;
							}else{
							player_hit_damage=6;}

							if(!is_machine_gun &&!SemiAuto && InfinityAmmo){
							//if you shoot an missed help you will be shooted as well...
							GameObject.FindGameObjectWithTag("Player").SendMessage("make_damage",player_hit_damage);
							}
						}
					}

				else{
					// Hitting nothing is treated like a miss: alerts, the loss camera, level loss
					// and the escape flag. It does not add to cons_bullet_miss.
					if(!is_attacking){
					if(GameObject.FindGameObjectWithTag ("hostage")!=null){GameObject.FindGameObjectWithTag ("hostage").GetComponent<Animator>().SetBool ("died",true);}
						civilions=GameObject.FindGameObjectsWithTag("civilions");
					foreach (GameObject ci in civilions)
					{
					   ci.GetComponent<running_alert>().is_alert=true;
						if(GameObject.FindGameObjectWithTag("interactive_sound")!=null){
						GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_scream_sound");}
					   }
					padestarians=GameObject.FindGameObjectsWithTag("public");
					foreach(GameObject pu in padestarians)
					{
						  pu.GetComponent<padestarian_moving>().pad_alert=true;
					}
						GameObject[] en=GameObject.FindGameObjectsWithTag("enemy_soldier");
						foreach (GameObject e in en)
						{
							if(e.GetComponent<running_alert> () != null)
							{e.GetComponent<running_alert>().is_alert = true;}
						}
					GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().cam_obj.SetActive(true);
					
					GameObject.FindGameObjectWithTag("ingamegui").GetComponent<GameManager>().game_lost_called();
					bullet_missed++;
					
					 gui_script.is_target_escaped=true;
				}
				}
			//========================================machine gun================

			if(is_machine_gun)
				{
					
					rot.speed=Mathf.Lerp(0.0f,gun_assign_speed,lerper);
					lerper=Mathf.MoveTowards(lerper,1.0f,50.0f*Time.deltaTime);
					
				}


				    // Bookkeeping runs for every accepted shot, whatever the ray hit.
				    boltout=false;
					GetComponent<Animation>().Stop();
					GetComponent<Animation>().Play(ShootPose,PlayMode.StopAll);	//Play Shoot Animation
					timefire=Time.time;	//Set Can fire time

			        cooldowntime=Time.time;
					can_bolt=false;

					// A bolt-action shot spends a chamber round and waits out the cooldown. A
					// semi-auto shot keeps state 0, ejects a shell and refills the chamber from
					// Clip at once, so each shot costs one refill.
					if(!SemiAuto){	
					gunState=1;	//Set Idle for next second
					AmmoIn--;		//Remove Ammo In
					}else{

						if(Shell && ShellSpawn){
						var copyshell=Instantiate(Shell, ShellSpawn.position, ShellSpawn.rotation);	//Spawn shell
						copyshell.GetComponent<Rigidbody>().AddForce(ShellSpawn.transform.right*2);
						copyshell.GetComponent<Rigidbody>().AddTorque(UnityEngine.Random.rotation.eulerAngles*10);
							Destroy(copyshell, 5);}
							if(Clip>0)
							{
								AmmoIn=clip_size_bullets;
								bullet_fired();
								Clip--;
							}
							else{
								gunState=3;}
					
					     }//===========================

				bullet_fired();
			}
			}//Shoot complete

	//======================= when my whole team gets alert========================	
	public void alarm_enemies()
	{
		//if one of you is seen then everyone get alert for searching purpose 
		//alert

		GameObject[] gos=GameObject.FindGameObjectsWithTag("enemy_soldier");

		// Tells every enemy_soldier and Enemy object to start shooting and switches the music.
		// Shoot calls this only when flag_alarmed is first set.
		foreach(GameObject go in gos)
		{
		go.SendMessage("start_shooting",SendMessageOptions.DontRequireReceiver);
		}

		GameObject[] gos2=GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject go in gos2)
		{
			go.SendMessage("start_shooting",SendMessageOptions.DontRequireReceiver);
		}
		if(this.ingame_music!=null){
		this.ingame_music.SendMessage("change_music",2);}
	}

	/// <summary>
	/// Pushes the current chamber count to the ammo panel; a panel without the handler ignores it.
	/// </summary>
	public void bullet_fired()
	{
	clip_size_panel.SendMessage("set_bullet_active",this.AmmoIn,SendMessageOptions.DontRequireReceiver);
	}

	public void go_for_bolt(){

		// Only the infinite bolt-action gun plays the bolt after a shot, and only with rounds
		// left. Buttons stay hidden until Update sees the bolt animation end. gunState is not
		// changed.
		if(!SemiAuto && InfinityAmmo){

			if(AmmoIn>0){
			 	zoom_btn.SetActive(false);
				shoot_btn.SetActive(false);
				GetComponent<Animation>().clip=GetComponent<Animation>()[BoltPose].clip;	//Assign Clip
				GetComponent<Animation>().CrossFade(BoltPose,0.5f,PlayMode.StopAll);
				can_bolt=false;
			}else{ can_bolt=false;}

		}
	}

	public Vector3 not_zoom_raycast()
	{
		// Screen-centre point that matches the origin of the aim rays.
		return new Vector3(screen_width_mid,screen_height_mid,0);
	}

	public void scope_cam(GameObject obj)
	{
		// Replaces the camera that Zoom and Update switch between orthographic and perspective and
		// whose field of view they set.
		this.scope_cam_to_zoom=obj.GetComponent<Camera>();
	} 

}
