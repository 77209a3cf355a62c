/*
 * Builds a whole playable level in code, as a loaded scene would hold it, so that a driver can run
 * it frame by frame. Build first puts the engine and the statics a run keeps back to their launch
 * state. It then creates each root through Add, which leaves roots inactive and records them, and
 * wires components together by direct field assignment. Enemy and Soldier add more roots under the
 * same rule, so they must be called before Play, which wakes every recorded root at once. RunUntil
 * and Run then advance the engine in fixed steps, and Aim turns the camera the way the player's
 * look input would.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level as the engine would load it from its scene: every object is created inactive, wired,
/// then set active by Play. Prefabs are blank placeholders. The example and the tests share it.
/// </summary>
public class Level
{
    public InGameGUI gui;
    public GameManager manager;
    public GameObject zoom_panel, non_zoom_panel, zoom_btn, shoot_btn, head_shot_obj;
    public array_start_pos start_pos;
    public Transform[] points;
    public GameObject player;
    public FPSController fps;
    public FPSInputController input;
    public Camera cam;
    public Gun gun;
    public Animator gun_animator;
    public Slider zoom_slider;
    public game_data data;
    public GameObject soldier, civilian, golden_bullet, enemy_bullet, blood;
    public curve_fadeout_image fade;
    public AudioSource sound;
    public PlayFX fx;
    public GameObject ads;
    public ads_calling ads_script;
    public remote_more_games more_games;
    /// <summary>
    /// Holds the roots made by Add since the last Play. Play activates them and empties the list,
    /// so a root added later stays asleep until Play runs again.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>A new object in the scene, inactive while it is a root so that it wakes only with the level.</summary>
    public GameObject Add(string name, string tag = "Untagged", GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name) { tag = tag };
        // Only roots are deactivated. A child follows its root's active state, so a child needs
        // its own SetActive(false) only to stay hidden after the level wakes, as head_shot and the
        // identity marker do.
        if (parent == null) { go.SetActive(false); roots.Add(go); }
        else go.transform.SetParent(parent.transform);
        // This is set after parenting, so the coordinates are relative to the parent: the camera's
        // y of 1.6 is above the player's origin, not above the world's.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));

    static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };

    public static Level Build()
    {
        // A new start of the game: the engine and every static that a run keeps are as at launch.
        Engine.Reset();
        // A fixed seed makes every UnityEngine.Random draw the same on each run, so the printed
        // results repeat.
        UnityEngine.Random.InitState(7);
        GameManager.level_no = 1;
        GameManager.soldier_killed = 0;
        GameManager.head_shot_count = 0;
        golden_effect_controller.is_golden_bullet = false;
        ads_calling.ads_removed = false;
        // Clears two non-public static fields by name. If a name does not match, GetField returns
        // null and SetValue throws, so these names must follow the fields in
        // ad_colony_implementation.
        foreach (string ad in new[] { "adcolonyAd1", "adcolonyAd2" })
            typeof(ad_colony_implementation).GetField(ad, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        AdColony.Ads.Reset();
        ChartboostSDK.Chartboost.Reset();
        UnityEngine.Advertisements.Advertisement.Reset();
        AudienceNetwork.InterstitialAd.Reset();
        AppLovin.Reset();
        AndroidRuntimePermissions.requested.Clear();

        var l = new Level();
        l.blood = Prefab("blood");
        l.golden_bullet = Prefab("golden_bullet");
        l.golden_bullet.AddComponent<golden_effect_controller>().speed = 300f;
        l.enemy_bullet = Prefab("enemy_bullet");
        var mover = l.enemy_bullet.AddComponent<enemy_bullet_mover>();
        mover.speed = 100f;
        mover.damage = 10f;
        GameObject shell = Prefab("shell");
        shell.AddComponent<Rigidbody>();

        GameObject ui = l.Add("InGameGUI", "ingamegui");
        l.gui = ui.AddComponent<InGameGUI>();
        l.manager = ui.AddComponent<GameManager>();
        ui.AddComponent<store>();
        l.gui.soldier_killed_text = l.Add("kills", parent: ui).AddComponent<Text>();
        l.gui.rocket_text = l.Add("rockets", parent: ui).AddComponent<Text>();
        l.zoom_panel = l.Add("zoom_panel", parent: ui);
        l.non_zoom_panel = l.Add("non_zoom_panel", parent: ui);
        l.zoom_btn = l.Add("zoom_btn", parent: ui);
        l.shoot_btn = l.Add("shoot_btn", parent: ui);
        l.head_shot_obj = l.Add("head_shot", parent: ui);
        // It is hidden on its own, so it stays off when the GUI root wakes.
        l.head_shot_obj.SetActive(false);
        l.zoom_slider = l.Add("zoom_slider", parent: ui).AddComponent<Slider>();

        GameObject env = l.Add("env", "env");
        l.start_pos = env.AddComponent<array_start_pos>();
        l.start_pos.cam_obj = l.Add("escape_cam", parent: env);
        l.start_pos.cam_obj.SetActive(false);
        // Sets three wander points at (20,0,30), (24,0,30) and (24,0,34). These are world
        // positions because env sits at the origin. The civilian starts at (20,0,25), 5 units
        // short of point_0.
        l.points = new[] { l.Add("point_0", parent: env, x: 20, z: 30).transform, l.Add("point_1", parent: env, x: 24, z: 30).transform, l.Add("point_2", parent: env, x: 24, z: 34).transform };
        // There is a single entry here, which matches the spawn id 0 given to the civilian below.
        env.AddComponent<array_class_of_trans>().class_of_trans_array = new[] { new class_of_trans { trasn = l.points } };
        GameObject dest = l.Add("dest_pos", "dest_pos");
        // Sets two soldier positions, 20 units apart on x and 40 ahead of the origin.
        dest.AddComponent<dest_positions>().dest_pos = new[] { l.Add("dest_0", parent: dest, x: -10, z: 40).transform, l.Add("dest_1", parent: dest, x: 10, z: 40).transform };

        GameObject data = l.Add("game_data");
        l.data = data.AddComponent<game_data>();
        // Clip size 5 and zoom 1 are read through game_data.Instance, which Awake sets only once
        // this root wakes in Play.
        l.data.ist_clip_size = 5;
        l.data.zoom = 1;
        data.AddComponent<bullet_manager>();

        l.player = l.Add("Player", "Player");
        l.player.layer = 9;
        // The motor gets its controller directly, while FPSController's Awake finds the motor by
        // itself because its motor field is still null.
        l.player.AddComponent<CharacterMotor>().controller = l.player.AddComponent<CharacterController>();
        l.fps = l.player.AddComponent<FPSController>();
        l.player.AddComponent<MouseLook>();
        l.player.AddComponent<GunHanddle>();
        l.input = l.player.AddComponent<FPSInputController>();
        l.input.zoom_slider = l.zoom_slider;
        GameObject eye = l.Add("MainCamera", "MainCamera", l.player, y: 1.6f);
        l.cam = eye.AddComponent<Camera>();

        // The gun is offset from the eye camera, so it turns with the view.
        GameObject sniper = l.Add("sniper", parent: eye, x: 0.2f, y: -0.2f, z: 0.4f);
        sniper.AddComponent<Renderer>();
        var animation = sniper.AddComponent<Animation>();
        animation.AddClip(Clip("Idle", 1f), "Idle");
        animation.AddClip(Clip("Shoot", 0.5f), "Shoot");
        animation.AddClip(Clip("Reload", 1.5f), "Reload");
        animation.AddClip(Clip("Bolt", 0.8f), "Bolt");
        l.gun_animator = sniper.AddComponent<Animator>();
        l.gun = sniper.AddComponent<Gun>();
        Gun g = l.gun;
        g.NormalCamera = l.cam;
        g.scope_cam_to_zoom = l.Add("scope_cam", parent: sniper).AddComponent<Camera>();
        g.zoom_slider = l.zoom_slider;
        g.zoom_panel = l.zoom_panel;
        g.non_zoom_panel = l.non_zoom_panel;
        g.zoom_btn = l.zoom_btn;
        g.shoot_btn = l.shoot_btn;
        g.clip_size_panel = l.Add("clip_size_panel", parent: ui);
        g.head_shot_obj = l.head_shot_obj;
        g.golden_bullet_obj = l.golden_bullet;
        g.golden_bullet_pos = l.Add("golden_bullet_pos", parent: sniper, z: 0.5f).transform;
        g.Shell = shell;
        g.ShellSpawn = l.Add("shell_spawn", parent: sniper).transform;
        // Gives three zoom fields of view, narrowing from 30 to 10.
        g.ZoomFOVLists = new[] { 30f, 20f, 10f };
        g.SoundGunFire = new AudioClip { name = "gun_fire" };
        GameObject music = l.Add("ingame_music");
        music.AddComponent<AudioSource>();
        music.AddComponent<music_controller>().tracks = new[] { new AudioClip { name = "calm" }, new AudioClip { name = "tense" }, new AudioClip { name = "alarm" } };
        g.ingame_music = music;

        // The soldier stands 60 units ahead on z. Its body box from Enemy is centred 1 up with
        // height 1, so it spans local y 0.5 to 1.5. The 0.3 head box added next is centred 1.6 up.
        l.soldier = l.Enemy("soldier", "enemy_soldier", 0, 60);
        l.Add("head", "head", l.soldier, y: 1.6f).AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);

        // The civilian starts at (20,0,25).
        l.civilian = l.Enemy("civilian", "enemy_soldier", 20, 25);
        var walker = l.civilian.AddComponent<enemy_movement_static>();
        // The walker uses the same Animator that Enemy added, not a second one.
        walker.anim_controller = l.civilian.GetComponent<Animator>();
        walker.speed = 4f;
        var attacker = l.civilian.AddComponent<enemy_attacking_static>();
        // It starts disabled, so Unity skips its Update and it fires nothing until something
        // enables it. Once enabled, it fires every 2 s.
        attacker.enabled = false;
        attacker.bullet_prefab = l.enemy_bullet;
        attacker.bullet_fire_pos = l.Add("muzzle", parent: l.civilian, y: 1.4f).transform;
        attacker.fire_interval = 2f;
        // The spawner hands out the wander path before Start.
        walker.my_spawn_id(0);

        GameObject fade = l.Add("fade", "fade");
        fade.AddComponent<Image>();
        l.fade = fade.AddComponent<curve_fadeout_image>();
        // The fade's alpha goes from 1 to 0 in 0.5 s. For example, after 0.25 s incrementStep is
        // 0.5 and the alpha is 0.5.
        l.fade.duration = 0.5f;

        GameObject sound = l.Add("interactive_sound", "interactive_sound");
        l.sound = sound.AddComponent<AudioSource>();
        l.fx = sound.AddComponent<PlayFX>();
        PlayFX fx = l.fx;
        fx.click = new AudioClip { name = "click" };
        fx.player_killed = new[] { new AudioClip { name = "killed_0" }, new AudioClip { name = "killed_1" }, new AudioClip { name = "killed_2" } };
        fx.zoom_pressed_sound = new AudioClip { name = "zoom_pressed" };
        fx.you_spotted = new AudioClip { name = "you_spotted" };
        fx.head_shot = new AudioClip { name = "head_shot" };
        fx.scream_sound = new AudioClip { name = "scream" };

        l.ads = l.Add("ads");
        l.ads_script = l.ads.AddComponent<ads_calling>();
        l.ads_script.dialog = l.Add("consent_dialog", parent: l.ads);
        // The consent dialog is hidden under the ads root until it is shown.
        l.ads_script.dialog.SetActive(false);
        l.ads.AddComponent<ad_colony_implementation>();
        l.ads.AddComponent<chartboost_implementation>();
        l.ads.AddComponent<unity_ads_calling>();
        l.ads.AddComponent<facebook_ads_implementation>();
        // All five network components share this object with ads_calling. A
        // SendMessage("rotate_ads") from any of them therefore reaches every component here.
        l.ads.AddComponent<applovin_implementation>();

        GameObject store_links = l.Add("links");
        store_links.AddComponent<links>();
        l.more_games = store_links.AddComponent<remote_more_games>();
        l.more_games.account_name_is = remote_more_games.account_is.fighting_games;
        return l;
    }

    /// <summary>An enemy root with health, blood, an identity to find, an Animator and a body collider.</summary>
    public GameObject Enemy(string name, string tag, float x, float z)
    {
        // The enemy is a root made by Add, so it sleeps until Play. Call Enemy before Play.
        GameObject enemy = Add(name, tag, x: x, z: z);
        enemy.AddComponent<Animator>();
        var damage = enemy.AddComponent<enemy_damage>();
        damage.blood_prefab = blood;
        // Blood spawns at the enemy's root position.
        damage.blood_spwan_pos = enemy.transform;
        var identity = enemy.AddComponent<identity_shower>();
        identity.identify_time = 1f;
        // An identity marker sits 2.2 above the enemy, hidden. It shares the enemy's 1 s
        // identify_time.
        identity.identity_obj = Add("identity", parent: enemy, y: 2.2f);
        identity.identity_obj.SetActive(false);
        // The body box is 0.6 wide, 1 high and 0.4 deep, centred 1 unit up.
        Add("body", "body", enemy, y: 1f).AddComponent<BoxCollider>().size = new Vector3(0.6f, 1f, 0.4f);
        return enemy;
    }

    /// <summary>
    /// One array is shared by every soldier: e.animations gets this same array, and each name is
    /// also registered as a 0.5 s clip.
    /// </summary>
    static readonly string[] soldier_clips = { "idle", "walk", "run", "aim", "fall", "fire", "blast", "start" };

    /// <summary>A soldier run by enemy_controller, as a scene holds one; a paratrooper hangs without gravity.</summary>
    public enemy_controller Soldier(float x, float z, bool para = false, string tag = "enemy_soldier")
    {
        // Only x goes into the name, so two soldiers at the same x share a name.
        GameObject s = Add("soldier_" + x, tag, x: x, z: z);
        var e = s.AddComponent<enemy_controller>();
        e.anim = s.AddComponent<Animation>();
        foreach (string c in soldier_clips) e.anim.AddClip(Clip(c, 0.5f), c);
        e.animations = soldier_clips;
        var body = s.AddComponent<Rigidbody>();
        // A paratrooper is kinematic and has no gravity, so physics leaves it where it was placed.
        // A ground soldier falls under gravity instead.
        body.isKinematic = e.is_paratrooper = para;
        body.useGravity = !para;
        // The parachute hangs 3 units above the soldier's origin.
        if (para) e.parachute_obj = Add("parachute", parent: s, y: 3);
        e.bullet_prefab = enemy_bullet;
        e.bullet_fire_pos = Add("muzzle", parent: s, y: 1.4f).transform;
        e.blood_prefab = blood;
        e.blood_ins_pos = s.transform;
        e.health_dis_contrl = Add("health_bar", parent: s, y: 2.5f);
        e.health_dis_contrl.AddComponent<health_bar_controller>();
        return e;
    }

    /// <summary>Loads the level: every object wakes, and Start runs on the first frame.</summary>
    public Level Play()
    {
        // Activating a root runs Awake and OnEnable on its active descendants. From here on,
        // game_data.Instance and bullet_manager.Instance are set.
        foreach (GameObject root in roots) root.SetActive(true);
        // Clearing the list means a second Play leaves the roots already awake alone.
        roots.Clear();
        return this;
    }

    /// <summary>Runs frames of the given time step until done is true or the time is over; says whether done came.</summary>
    public static bool RunUntil(Func<bool> done, float seconds = 10f, float delta = 0.02f)
    {
        // With the defaults this runs about 500 frames of 0.02 s. done is checked before each
        // frame, so a condition that is already true runs no frames.
        for (float t = 0f; t < seconds; t += delta)
        {
            if (done()) return true;
            Engine.Frame(delta);
        }
        // One last check lets a condition met on the final frame still count.
        return done();
    }

    /// <summary>
    /// done never holds, so Run always uses its full time: Run(0.1f) is about 5 frames of 0.02 s.
    /// </summary>
    public static void Run(float seconds, float delta = 0.02f) => RunUntil(() => false, seconds, delta);

    /// <summary>The player's finger on the look stick: points the view at a place in the world.</summary>
    public void Aim(Vector3 target) => cam.transform.rotation = Quaternion.LookRotation(target - cam.transform.position);
}
