/*
 * Exercises the Gun and the player-side GUI and sound in a built level: firing, ammo counts, zoom,
 * the outcome of shots at different targets, touch controls and volume. Play builds the level and
 * hangs a Rounds recorder on the clip panel to log every rounds report. It then tags the shell
 * prefab, puts an untagged box at the wall point, runs the optional setup and waits 0.3 s. Dispose
 * restores the static GameManager and Gun values the tests change, since xUnit makes a new
 * instance and calls Dispose for each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : IDisposable
{
    // The scene's clip counter: it keeps the rounds the gun tells it.
    class Rounds : MonoBehaviour
    {
        public List<int> told = new List<int>();
        void set_bullet_active(int left) => told.Add(left);
    }

    /// <summary>
    /// Read when the instance is built, before a test changes them.
    /// </summary>
    readonly int sound_volume = GameManager.sound_volume, level_no = GameManager.level_no;
    Level level;
    Rounds rounds;

    public void Dispose()
    {
        (GameManager.sound_volume, GameManager.level_no, Gun.IndexZoom) = (sound_volume, level_no, 0);
        Gun.Zooming = Gun.flag_alarmed = golden_effect_controller.is_golden_bullet = false;
    }

    Gun Play(Action<Level> setup = null)
    {
        level = Level.Build();
        rounds = level.gun.clip_size_panel.AddComponent<Rounds>();
        level.gun.Shell.tag = "shell";
        // Gives shots aimed at the wall point something to hit that is no target.
        Box("Untagged", wall);
        setup?.Invoke(level);
        level.Play();
        Level.Run(0.3f);
        return level.gun;
    }

    GameObject Box(string tag, Vector3 at)
    {
        GameObject box = level.Add(tag, tag, x: at.x, y: at.y, z: at.z);
        box.AddComponent<BoxCollider>();
        box.AddComponent<Animator>();
        return box;
    }

    bool Buttons => level.zoom_btn.activeSelf && level.shoot_btn.activeSelf;
    bool Escaped => level.start_pos.cam_obj.activeSelf && level.gui.is_target_escaped;
    static int Shells => GameObject.FindGameObjectsWithTag("shell").Length;
    static bool Reloading(Gun gun) => gun.GetComponent<Animation>().IsPlaying("Reload");
    static readonly Vector3 body = new Vector3(0f, 1f, 60f), wall = new Vector3(-5f, 1.6f, 40f);

    [Fact]
    public void Bolt_action_shot_spends_a_round_bolts_and_cools_down()
    {
        Gun gun = Play();
        // Of the four Shoot calls only two are reported, 4 then 3 rounds left. The buttons hide
        // while bolting and return within 1 s.
        gun.Shoot();
        gun.Shoot();
        gun.Reload();
        Level.Run(0.7f);
        gun.Shoot();
        Assert.False(Buttons);
        Assert.True(Level.RunUntil(() => Buttons, 1f));
        Level.Run(0.6f);
        Assert.True(Buttons);
        gun.Shoot();
        Assert.Equal(new[] { 4, 3 }, rounds.told);
        Level.Run(0.9f);
        // Once the gun is idle, Reload starts the Reload animation within 0.1 s.
        gun.Reload();
        Assert.True(Level.RunUntil(() => Reloading(gun), 0.1f));
    }

    [Fact]
    public void Shot_after_the_last_soldier_falls_still_fires()
    {
        Gun gun = Play();
        foreach (GameObject soldier in GameObject.FindGameObjectsWithTag("enemy_soldier")) soldier.tag = "dead_soldier";
        gun.Shoot();
        Assert.Equal(new[] { 4 }, rounds.told);
    }

    [Fact]
    public void Empty_chamber_bolts_from_the_clip_and_an_empty_clip_reloads()
    {
        // With clip size 2, an emptied chamber refills to 2 within 3 s, leaving 1 in the clip and
        // one shell.
        Gun gun = Play(l => l.data.ist_clip_size = 2);
        gun.AmmoIn = 1;
        gun.Shoot();
        Assert.True(Level.RunUntil(() => gun.AmmoIn == 2, 3f));
        Assert.Equal((1, 1), (gun.Clip, Shells));
        gun.AmmoPack = 3;
        // Each case empties chamber and clip. Infinite ammo gives clip 1 and keeps pack 3, pack 3
        // gives clip 1 and pack 1, and pack 1 gives clip 0 and pack 0. Each shot reports 0 and
        // then 2.
        foreach ((bool infinite, int clip, int pack) in new[] { (true, 1, 3), (false, 1, 1), (false, 0, 0) })
        {
            (gun.InfinityAmmo, gun.AmmoIn, gun.Clip) = (infinite, 1, 0);
            gun.Shoot();
            Assert.True(Level.RunUntil(() => gun.AmmoIn == 2 && Buttons, 4f));
            Assert.Equal((clip, pack), (gun.Clip, gun.AmmoPack));
        }
        Assert.Equal(new[] { 0, 2, 0, 2, 0, 2, 0, 2 }, rounds.told);
        gun.AmmoIn = 1;
        gun.Shoot();
        // With clip and pack empty, no reload starts within 3 s.
        Assert.False(Level.RunUntil(() => Reloading(gun), 3f));
    }

    [Fact]
    public void Rocket_launcher_reports_the_pack_left()
    {
        Gun gun = Play(l => { l.gun.is_rocket_launcher = true; l.gun.InfinityAmmo = false; });
        // The text shows the pack: 4 before the shot, 3 once reloaded.
        Assert.Equal("4", level.gui.rocket_text.text);
        gun.Shoot();
        Assert.True(Level.RunUntil(() => gun.AmmoIn == 1, 5f));
        Assert.Equal("3", level.gui.rocket_text.text);
        Assert.DoesNotContain(Debug.logs, log => log.StartsWith("Exception"));
    }

    [Fact]
    public void Semi_auto_machine_gun_rechambers_at_once_and_spins_while_F_is_held()
    {
        rotate barrel = null;
        Gun gun = Play(l => { l.gun.SemiAuto = l.gun.is_machine_gun = true; barrel = l.Add("barrel", parent: l.gun.gameObject).AddComponent<rotate>(); });
        // Held F spins the barrel at 500. After release it is between 100 and 400 at 0.5 s and
        // stops by 1.1 s.
        Input.SetKey(KeyCode.F, true);
        Level.Run(0.1f);
        Assert.Equal(500f, barrel.speed);
        Input.SetKey(KeyCode.F, false);
        Level.Run(0.5f);
        Assert.InRange(barrel.speed, 100f, 400f);
        Level.Run(0.6f);
        Assert.Equal(0f, barrel.speed);
        gun.Shoot();
        // A semi-auto shot rechambers at once: chamber 65, clip 64, one shell.
        Assert.Equal((65, 64, 1), (gun.AmmoIn, gun.Clip, Shells));
        Level.Run(0.1f);
        // Of the shots 0.1 s and 0.25 s later, only one takes a round: clip 63, two shells.
        gun.Shoot();
        Level.Run(0.15f);
        gun.Shoot();
        Assert.Equal((63, 2), (gun.Clip, Shells));
        gun.Clip = 0;
        Level.Run(0.25f);
        gun.Shoot();
        Assert.True(Level.RunUntil(() => gun.Clip == 65 && Buttons, 3f));
    }

    [Fact]
    public void Zoom_shows_the_scope_that_follows_the_slider()
    {
        Gun gun = Play();
        Renderer look = gun.GetComponent<Renderer>();
        Camera scope = gun.scope_cam_to_zoom;
        // At slider 0.5 the field of view is 7.5 and X sensitivity 0.48, with a perspective scope
        // and aim and noise on.
        gun.Zoom();
        level.zoom_slider.value = 0.5f;
        Level.Run(0.1f);
        Assert.True(Gun.Zooming && level.gun_animator.GetBool("aim") && !scope.orthographic && level.fps.Noise);
        Assert.Equal((7.5f, 0.48), (scope.fieldOfView, Math.Round(level.fps.sensitivityXMult, 3)));
        level.gun_animator.Play("scope");
        Assert.True(Level.RunUntil(() => !look.enabled && level.zoom_panel.activeSelf && !level.non_zoom_panel.activeSelf, 1.2f));
        // A renderer switched back on while scoped is still on 0.1 s later.
        look.enabled = true;
        Level.Run(0.1f);
        Assert.True(look.enabled);
        look.enabled = false;
        gun.Zoom();
        level.gun_animator.Play("idle");
        Level.Run(0.1f);
        Assert.True(look.enabled && level.non_zoom_panel.activeSelf && !level.zoom_panel.activeSelf && scope.orthographic);
        Assert.False(Gun.Zooming || level.gun_animator.GetBool("aim") || level.fps.Noise);
        gun.Zoom();
        level.zoom_slider.value = 0.9f;
        // ZoomDelta moves the index by one within 0 to 2: three +1 from 0 give 1, 2, 2, and three
        // -1 give 1, 0, 0. Index 0 at slider 0.9 gives field of view 3 and Y sensitivity 0.32.
        int[] seen = new[] { 1, 1, 1, -1, -1, -1, 1 }.Select(plus => { gun.ZoomDelta(plus); return Gun.IndexZoom; }).ToArray();
        Assert.Equal(new[] { 1, 2, 2, 1, 0, 0, 1 }, seen);
        level.gun_animator.Play("scope");
        Level.Run(0.1f);
        Assert.Equal((3f, 0.32), (scope.fieldOfView, Math.Round(level.fps.sensitivityYMult, 3)));
        Assert.True(Level.RunUntil(() => level.zoom_panel.activeSelf, 1f));
    }

    [Fact]
    public void Approved_body_shot_fires_a_golden_bullet_and_alarms_once()
    {
        Gun gun = Play();
        // Each enemy dies within 1 s of a golden bullet. The alarm music plays once over both, and
        // Mode stays 0.
        foreach (GameObject enemy in new[] { level.soldier, level.civilian })
        {
            level.Aim(enemy.transform.position + Vector3.up);
            gun.Shoot();
            Assert.True(golden_effect_controller.is_golden_bullet);
            Assert.True(level.civilian.GetComponent<enemy_attacking_static>().enabled);
            Assert.True(Level.RunUntil(() => enemy.GetComponent<enemy_damage>().is_dead, 1f));
            Level.Run(1f);
        }
        Assert.Equal("alarm", gun.ingame_music.GetComponent<AudioSource>().played.Single().clip.name);
        Assert.Equal(0, level.gui.Mode);
    }

    [Fact]
    public void Barrel_shot_kills_the_enemies_within_its_radius()
    {
        Gun gun = Play(l => Box("explosion_barrel", new Vector3(3f, 1f, 58f)).AddComponent<barrel_explosion>().radius = 5f);
        GameObject barrel = GameObject.FindGameObjectWithTag("explosion_barrel");
        level.Aim(barrel.transform.position);
        gun.Shoot();
        // Radius 5 takes the soldier but not the civilian, and the barrel is destroyed.
        Level.Run(0.02f);
        Assert.True(level.soldier.GetComponent<enemy_damage>().is_dead);
        Assert.False(level.civilian.GetComponent<enemy_damage>().is_dead);
        Assert.True(barrel == null && level.gui.Mode == 0);
    }

    [Fact]
    public void Bystander_shot_kills_it_and_hostage_or_blocker_shot_loses()
    {
        string[] tags = { "civilions", "public", "hostage", "blocker" };
        foreach (string shot in tags)
        {
            var hit = new Dictionary<string, GameObject>();
            // Box runs before the indexer stores, so hit.Count is 0 to 3 and the boxes stand at x
            // -4.5, -1.5, 1.5 and 4.5.
            Gun gun = Play(l => { foreach (string tag in tags) hit[tag] = Box(tag, new Vector3(hit.Count * 3f - 4.5f, 1.6f, 30f)); });
            running_alert civilian = hit["civilions"].AddComponent<running_alert>();
            padestarian_moving walker = hit["public"].AddComponent<padestarian_moving>();
            level.Aim(hit[shot].transform.position);
            gun.Shoot();
            // Every shot alerts both bystanders and screams. A bystander shot kills it and keeps
            // Mode 0, while a hostage or blocker shot kills the hostage and loses.
            bool bystander = shot == "civilions" || shot == "public";
            Assert.True(civilian.is_alert && walker.pad_alert);
            Assert.Contains(level.sound.played, p => p.clip.name == "scream");
            Assert.True(hit[bystander ? shot : "hostage"].GetComponent<Animator>().GetBool("died"));
            Assert.Equal((bystander, bystander ? 0 : 2), (level.gui.is_kill_public, level.gui.Mode));
        }
    }

    [Fact]
    public void Misses_lose_and_two_after_the_alarm_hurt_the_player()
    {
        // Three shots lose with escape shown. Level 7 leaves health 88, level 8 leaves 94, and
        // semi-auto leaves 100.
        foreach ((int level_no, bool semi_auto, float health) in new[] { (7, false, 88f), (8, false, 94f), (7, true, 100f) })
        {
            Gun gun = Play(l => { l.gun.SemiAuto = semi_auto; l.golden_bullet.GetComponent<golden_effect_controller>().speed = 10f; });
            GameManager.level_no = level_no;
            foreach (Vector3 aim in new[] { body, level.civilian.transform.position + Vector3.up, wall })
            {
                level.Aim(aim);
                gun.Shoot();
                Level.Run(1.3f);
            }
            Assert.Equal((2, true, health), (level.gui.Mode, Escaped, level.fps.health));
        }
        foreach (bool attacking in new[] { true, false })
        {
            // A shot over everyone loses with escape only when is_attacking is off.
            Play(l => { l.gun.is_attacking = attacking; l.Aim(new Vector3(0f, 30f, 60f)); }).Shoot();
            Assert.Equal((attacking ? 0 : 2, !attacking), (level.gui.Mode, Escaped));
        }
    }

    [Fact]
    public void Zoomed_crosshair_identifies_the_soldier_it_stays_on()
    {
        GameObject other = null;
        Play(l => other = l.Enemy("soldier_2", "enemy_soldier", 5f, 60f));
        identity_shower first = level.soldier.GetComponent<identity_shower>(), second = other.GetComponent<identity_shower>();
        level.gun.Zoom();
        foreach (Vector3 aim in new[] { body, other.transform.position + Vector3.up, wall, body })
        {
            level.Aim(aim);
            Level.Run(0.4f);
            // While zoomed, only the soldier under the crosshair is identifying, and at the wall
            // neither is. Identified needs up to 0.7 s more.
            Assert.Equal((aim == body, aim != body && aim != wall), (first.identifying_or_not(), second.identifying_or_not()));
        }
        Assert.False(first.identified_or_not());
        Assert.True(Level.RunUntil(first.identified_or_not, 0.7f));
    }

    [Fact]
    public void Touch_controls_act_and_fade_once_per_slider_crossing()
    {
        Gun gun = Play();
        // The zoom button sounds at 0.3, and a touch shot while zoomed spends a round.
        level.input.zoom_pressed();
        Assert.Equal(("zoom_pressed", 0.3f), (level.sound.played.Last().clip.name, level.sound.played.Last().volume));
        level.input.shoot_pressed();
        Assert.True(Gun.Zooming && gun.AmmoIn == 4);
        Level.Run(0.6f);
        // A fade shows as incrementStep below 0.5. It comes on the first 0.05 and on 0.04 after
        // 0.5, but not while the value stays low.
        var steps = new[] { (0.05f, 0, true), (0.05f, 0, false), (0.5f, 0, false), (0.04f, 0, true), (0f, 0, false), (0.5f, 2, false) };
        foreach ((float value, int mode, bool fades) in steps)
        {
            level.zoom_slider.value = value;
            level.gui.Mode = mode;
            Level.Run(0.1f);
            Assert.Equal(fades, level.fade.incrementStep < 0.5f);
            Level.Run(0.5f);
        }
    }

    [Fact]
    public void Sounds_play_their_clip_and_volume_only_while_on()
    {
        Play();
        PlayFX fx = level.fx;
        var played = level.sound.played;
        // Clips named after their fields let played entries be matched by name.
        foreach (var field in typeof(PlayFX).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(fx, new AudioClip { name = field.Name });
        string[] calls =
        {
            "Click click 0.3", "play_btn_pressed play_sound 0.3", "play_air_strike_sound air_strike_sound 1",
            "play_request_air_strike request_air_strike 1", "play_open_fire_sound open_fire 1",
            "play_mission_accomplish_sound mission_accomplish 1", "play_under_heavy_fire under_heavy_fire 1",
            "play_zoom_pressed_sound zoom_pressed_sound 0.3", "play_you_spotted you_spotted 1",
            "play_head_shot head_shot 1", "play_scream_sound scream_sound 1",
        };
        // Volume 0 plays nothing, so the list holds each call once, in order.
        for (GameManager.sound_volume = 0; GameManager.sound_volume < 2; GameManager.sound_volume++)
            foreach (string call in calls) fx.SendMessage(call.Split(' ')[0]);
        // Invariant formatting prints 0.3 with a dot in any culture.
        Assert.Equal(calls.Select(c => c.Substring(c.IndexOf(' ') + 1)), played.Select(p => FormattableString.Invariant($"{p.clip.name} {p.volume}")));
        played.Clear();
        // Thirty calls must together play every player_killed clip at volume 1, and nothing else.
        for (int i = 0; i < 30; i++) fx.play_player_killed_sound();
        Assert.Equal(fx.player_killed.Select(c => (c, 1f)).ToHashSet(), played.ToHashSet());
    }
}
