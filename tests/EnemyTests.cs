/*
 * Drives enemies in a built level through public fields, SendMessage calls and shots, then checks
 * tags, health bars, kill counts, GUI mode, sounds and timing. Every test starts from Build. The
 * helpers either read state (the bar width, live enemy bullets, the civilian's Animator and
 * attacker) or step the scene. Play starts the level and waits 0.5 s, Shoot aims, presses fire and
 * waits for the golden bullet flag to clear, and Plays forces the civilian's Animator through one
 * state and back to walk. Timed rules are checked by running just short of a deadline and then
 * just past it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Tags the level's enemy_bullet and blood objects so that Bullets and the blood checks can
    /// find them, and objects made from them, by tag.
    /// </summary>
    static Level Build()
    {
        Level level = Level.Build();
        level.enemy_bullet.tag = "enemy_bullet";
        level.blood.tag = "blood";
        return level;
    }

    /// <summary>
    /// The bar's x scale is its fill: 1 when full, 0.5 after a plain bullet, 0.6 after 40 damage, 0
    /// when dead.
    /// </summary>
    static float Bar(enemy_controller e) => e.health_dis_contrl.transform.localScale.x;
    static GameObject[] Bullets() => GameObject.FindGameObjectsWithTag("enemy_bullet");
    static Animator Civ(Level level) => level.civilian.GetComponent<Animator>();
    static enemy_attacking_static Attacker(Level level) => level.civilian.GetComponent<enemy_attacking_static>();
    /// <summary>
    /// Idle at a point means within 0.3 units of it with mover_speed exactly 0.1f, since the float
    /// comparison is exact.
    /// </summary>
    static bool Idle_at(Level level, Transform point) =>
        Vector3.Distance(level.civilian.transform.position, point.position) < 0.3f && Civ(level).GetFloat("mover_speed") == 0.1f;

    // The host moves the civilian's Animator into a state, then on, so that the state ends.
    static void Plays(Level level, string state)
    {
        Civ(level).Play(state);
        Level.Run(0.1f);
        Civ(level).Play("walk_state");
        Level.Run(0.1f);
    }

    static void Play(Level level)
    {
        level.Play();
        Level.Run(0.5f);
    }

    static void Shoot(Level level, Vector3 at)
    {
        level.Aim(at);
        level.input.shoot_pressed();
        // Waits at most 1 s, so that the checks after a shot run once the golden bullet effect has
        // ended.
        Level.RunUntil(() => !golden_effect_controller.is_golden_bullet, 1f);
    }

    [Fact]
    public void Alarmed_soldier_fires_at_the_camera_and_every_fifth_bullet_at_the_player()
    {
        Level level = Build();
        level.Soldier(10, 50);
        level.civilian.tag = "Untagged";
        Play(level);
        // No bullets before the shot, so the soldier waits for the alarm.
        Assert.Empty(Bullets());

        // No bullet exists the moment Shoot returns, so firing begins in later frames.
        Shoot(level, new Vector3(0, 1, 60));
        Assert.Empty(Bullets());
        var targets = new List<Vector3>();
        // Union gathers distinct targets across frames, since bullets come and go, and stops at
        // five or after 5 s. A target repeated by a later bullet counts once.
        Level.RunUntil(() => (targets = targets.Union(Bullets().Select(b => b.GetComponent<enemy_bullet_mover>().target)).ToList()).Count >= 5, 5f);
        Vector3 cam = level.cam.transform.position;
        // The first four targets lie in a box around the camera: x from 2 left to 1 right, y from
        // 1.5 below to 0.5 above, and the camera's own z. The fifth is the player's exact
        // position, and the player loses health within 1 s.
        foreach (Vector3 t in targets.Take(4))
            Assert.True(t.x >= cam.x - 2 && t.x <= cam.x + 1 && t.y >= cam.y - 1.5f && t.y <= cam.y + 0.5f && t.z == cam.z, t.ToString());
        Assert.Equal(level.player.transform.position, targets[4]);
        Assert.True(Level.RunUntil(() => level.fps.health < 100f, 1f));
    }

    [Fact]
    public void Paratrooper_drops_to_his_landing_point_then_fires()
    {
        Level level = Build();
        enemy_controller para = level.Soldier(10, 40, para: true);
        Play(level);
        Assert.True(para.transform.position.y > 40f);
        para.start_shooting();
        // Vector3 == allows only a tiny tolerance, so the drop must end on (10, -0.3, 40) within 8
        // s. Only then is the parachute hidden and a bullet fired.
        Assert.True(Level.RunUntil(() => para.transform.position == new Vector3(10, -0.3f, 40), 8f));
        Assert.False(para.parachute_obj.activeSelf);
        Assert.True(Level.RunUntil(() => Bullets().Length > 0, 1f));
    }

    [Fact]
    public void Bullet_trigger_takes_its_damage_and_a_big_hit_blasts_the_soldiers_near_by()
    {
        Level level = Build();
        enemy_controller a = level.Soldier(10, 50), near = level.Soldier(20, 50), far = level.Soldier(30, 50);
        Play(level);
        // A Bullet-tagged collider without bullet_damage takes half the bar, from 1 to 0.5, and
        // leaves one blood object.
        var plain = new GameObject("bullet") { tag = "Bullet" };
        a.SendMessage("OnTriggerEnter", plain.AddComponent<BoxCollider>());
        Assert.Equal(0.5f, Bar(a));
        Assert.Single(GameObject.FindGameObjectsWithTag("blood"));

        // Damage 90 exceeds the half left, so a dies. near, 10 units from a, is blasted to death
        // with blast at speed 0.8 and a non-kinematic body. far, 20 units away, keeps a full bar,
        // and the count is 2.
        var big = new GameObject("bullet") { tag = "Bullet" };
        big.AddComponent<bullet_damage>().Damage = 90;
        a.SendMessage("OnTriggerEnter", big.AddComponent<BoxCollider>());
        Level.Run(0.02f);
        Assert.Equal((0f, "dead_soldier", "dead_soldier", 1f, 2), (Bar(a), a.tag, near.tag, Bar(far), GameManager.soldier_killed));
        // Unity's overloaded == reports the killing bullet destroyed while the plain one is left.
        Assert.True(big == null && plain != null);
        Assert.True(near.anim.IsPlaying("blast") && near.anim["blast"].speed == 0.8f && !near.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void Damage_calls_kill_once_and_the_body_goes_after_4_s()
    {
        Level level = Build();
        enemy_controller a = level.Soldier(10, 50), b = level.Soldier(20, 50), para = level.Soldier(-10, 40, para: true);
        para.air_strike_explosion = Level.Prefab("explosion");
        para.air_strike_explosion.tag = "explosion";
        Play(level);
        // A second damage on a dead soldier adds nothing: counter and text stay at 1.
        a.damage();
        a.damage();
        Assert.Equal(("dead_soldier", 1, "1", true), (a.tag, GameManager.soldier_killed, level.gui.soldier_killed_text.text, a.anim.IsPlaying("fall")));
        // damage_is subtracts from 100: 40 leaves 0.6, and the further 60 reaches 0 and kills.
        b.damage_is(40f);
        Assert.Equal(0.6f, Bar(b), 3);
        b.damage_is(60f);
        Assert.Equal("dead_soldier", b.tag);

        // One explosion spawns, and 0.1 s later the parachute is off and the Rigidbody falls under
        // gravity.
        para.die_with_air_strike();
        Assert.Single(GameObject.FindGameObjectsWithTag("explosion"));
        Level.Run(0.1f);
        var body = para.GetComponent<Rigidbody>();
        Assert.True(!para.parachute_obj.activeSelf && body.useGravity && !body.isKinematic);
        // a died 0.1 s earlier, so it still exists at 3.8 s and is gone at 4.0 s.
        Level.Run(3.7f);
        Assert.True(a != null);
        Level.Run(0.2f);
        Assert.True(a == null);
    }

    [Fact]
    public void Golden_shot_kills_the_soldier_who_is_counted_and_removed_after_3_s()
    {
        Level level = Build();
        Play(level);
        Shoot(level, new Vector3(0, 1, 60));
        Assert.Equal(("dead_soldier", 1, "1"), (level.soldier.tag, level.gui.hits_reported, level.gui.soldier_killed_text.text));
        Assert.Single(GameObject.FindGameObjectsWithTag("blood"));
        Assert.True(level.soldier.GetComponent<Animator>().GetBool("died"));
        Assert.Contains(level.sound.played, p => p.clip == level.fx.you_spotted);
        // After this shot, a hit enables the civilian's attacker at once, without the reaction
        // states the walk test steps through.
        level.civilian.SendMessage("damage_is", 40f);
        Assert.True(Attacker(level).enabled && Civ(level).GetBool("being_hit"));
        Level.Run(2.9f);
        Assert.True(level.soldier != null);
        Level.Run(0.2f);
        Assert.True(level.soldier == null);
    }

    [Fact]
    public void Start_shooting_reaches_the_firing_mover_and_the_walker()
    {
        Level level = Build();
        GameObject runner = level.Enemy("runner", "enemy_soldier", -20, 40);
        var m1 = runner.AddComponent<enemy_movement1>();
        // SendMessage also calls methods on disabled components, so the disabled m1 still starts
        // firing.
        m1.enabled = false;
        var walk = runner.AddComponent<gentle_man_walk>();
        walk.spot = level.points[0];
        Play(level);
        runner.SendMessage("start_shooting");
        Assert.True(m1.is_firing && runner.GetComponent<Animator>().GetBool("scared_run"));
        Assert.Equal(walk.run_speed, walk.speed);
    }

    [Fact]
    public void Barrel_and_air_strike_kill_and_a_high_target_wins_a_multiple_agent_level_after_2_s()
    {
        Level level = Build();
        level.start_pos.multiple_agent = true;
        level.civilian.GetComponent<identity_shower>().target_is_high = true;
        // The collider sits half a unit up so the shot at height 0.5 meets the barrel.
        GameObject barrel = level.Add("barrel", "explosion_barrel", x: 3, z: 57);
        barrel.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        barrel.AddComponent<barrel_explosion>().radius = 5f;
        Play(level);
        Shoot(level, new Vector3(3, 0.5f, 57));
        level.civilian.SendMessage("die_with_air_strike");
        Assert.Equal(("dead_soldier", "dead_soldier", 2), (level.soldier.tag, level.civilian.tag, GameManager.soldier_killed));
        // The win shows 2 s after the kills: Mode is 0 at 1.9 s and 1 at 2.1 s. At 7.9 s the
        // soldier is gone but the civilian remains until 8.1 s.
        Level.Run(1.9f);
        Assert.Equal(0, level.gui.Mode);
        Level.Run(0.2f);
        Assert.Equal(1, level.gui.Mode);
        Level.Run(5.8f);
        Assert.True(level.civilian != null && level.soldier == null);
        Level.Run(0.2f);
        Assert.True(level.civilian == null);
    }

    [Fact]
    public void Civilian_walks_his_points_in_turn_and_turns_attacker_when_hit()
    {
        Level level = Build().Play();
        // Points are visited in order and wrap from 2 back to 0, each within 3 s.
        foreach (int i in new[] { 0, 1, 2, 0 })
        {
            Assert.True(Level.RunUntil(() => Idle_at(level, level.points[i]), 3f));
            Plays(level, "idle_state");
        }
        // An unalarmed civilian turns attacker in steps. First comes being_hit. After hit_state,
        // being_react is set with the attacker still off. After first_reaction_state, the attacker
        // is on and the static mover off.
        level.civilian.SendMessage("damage_is", 40f);
        Assert.True(Civ(level).GetBool("being_hit"));
        Plays(level, "hit_state");
        Assert.True(Civ(level).GetBool("being_react") && !Attacker(level).enabled);
        Plays(level, "first_reaction_state");
        Assert.True(Attacker(level).enabled && !level.civilian.GetComponent<enemy_movement_static>().enabled);
        Assert.True(Level.RunUntil(() => level.fps.health < 100f, 3f));
    }

    [Fact]
    public void Civilian_freezes_for_a_golden_bullet_and_hands_over_after_a_hit_while_idle()
    {
        Level level = Build();
        Play(level);
        // While the flag is set, the stopped civilian holds his exact position. Once it clears, he
        // walks on to point 0.
        level.civilian.SendMessage("golden_shot_stop_navmesh_agent");
        golden_effect_controller.is_golden_bullet = true;
        Vector3 at = level.civilian.transform.position;
        Level.Run(0.5f);
        Assert.Equal(at, level.civilian.transform.position);
        golden_effect_controller.is_golden_bullet = false;
        Assert.True(Level.RunUntil(() => Idle_at(level, level.points[0]), 3f));

        // After a hit while idle, start_shooting leaves the attacker off until hit_state_2 has
        // played through.
        level.civilian.SendMessage("damage_is", 40f);
        level.civilian.SendMessage("start_shooting");
        Assert.False(Attacker(level).enabled);
        Plays(level, "hit_state_2");
        Assert.True(Attacker(level).enabled);
    }

    [Fact]
    public void Scripted_kill_turns_the_player_slows_time_and_kills_him_after_the_fade_and_then_nothing_fires()
    {
        Level level = Build();
        enemy_controller e = level.Soldier(10, 50);
        GameObject fade = level.Add("kill_fade", parent: level.gui.gameObject);
        fade.AddComponent<UnityEngine.UI.Image>();
        fade.AddComponent<curve_fadeout_image>().duration = 0.5f;
        fade.SetActive(false);
        var effect = e.gameObject.AddComponent<enemy_effect_controller>();
        effect.fade_in_object = fade;
        Play(level);

        // Time slows to 0.2, mouse look stops and the player faces the enemy. The check uses the
        // enemy's position normalized, its direction from the world origin.
        effect.start_the_effect(e.anim);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.False(level.player.GetComponent<MouseLook>().enabled);
        Assert.True((level.player.transform.forward - e.transform.position.normalized).magnitude < 0.01f);
        // Mode is still 0 at 2 s and turns 2 within the next second, with the player dead and the
        // gun hidden. No enemy bullet exists 3 s later.
        Level.Run(2f);
        Assert.Equal(0, level.gui.Mode);
        Assert.True(Level.RunUntil(() => level.gui.Mode == 2, 1f));
        Assert.True(level.fps.health <= 0f && !level.gun.gameObject.activeSelf);
        Level.Run(3f);
        Assert.Empty(Bullets());
    }

    // The target is the first enemy_soldier, as Gun and target_damage expect.
    static GameObject Target(Level level)
    {
        // With the level's soldier and civilian untagged, the new object is the only
        // enemy_soldier.
        level.soldier.tag = level.civilian.tag = "Untagged";
        GameObject t = level.Add("target", "enemy_soldier", x: 5, z: 40);
        t.AddComponent<target_damage>().animator = t.AddComponent<Animator>();
        // The child collider one unit up is what the shots at position + up strike.
        level.Add("body", "body", t, y: 1).AddComponent<BoxCollider>();
        return t;
    }

    [Fact]
    public void Target_shot_on_his_spot_dies_and_the_hostage_is_alerted()
    {
        Level level = Build();
        GameObject t = Target(level);
        var walk = t.AddComponent<gentle_man_walk>();
        walk.spot = level.Add("spot", x: 5, z: 42).transform;
        var hostage = level.Add("hostage", "hostage", x: 6, z: 42).AddComponent<hostage_controller>();
        level.Play();
        Assert.True(Level.RunUntil(() => walk.is_reached, 2f));
        Shoot(level, t.transform.position + Vector3.up);
        // A kill on the spot is counted, keeps Mode 0 and alerts the hostage.
        Assert.Equal(("dead_soldier", 1, "1", 0), (t.tag, GameManager.soldier_killed, level.gui.soldier_killed_text.text, level.gui.Mode));
        Assert.True(t.GetComponent<Animator>().enabled && t.GetComponent<Animator>().GetBool("died") && hostage.is_alert);
        Assert.Contains(level.sound.played, p => p.clip == level.fx.you_spotted);
    }

    [Fact]
    public void Walking_target_shot_before_his_spot_loses_the_level()
    {
        Level level = Build();
        GameObject t = Target(level);
        t.AddComponent<gentle_man_walk>().spot = level.points[0];
        Play(level);
        // Shot before his spot, the target gets died but is neither retagged nor counted, and the
        // level is lost.
        Shoot(level, t.transform.position + Vector3.up);
        Assert.Equal((2, 1, "enemy_soldier", 0), (level.gui.Mode, level.gui.hits_reported, t.tag, GameManager.soldier_killed));
        Assert.True(t.GetComponent<Animator>().GetBool("died"));
    }

    [Fact]
    public void Move_toward_target_gets_its_animator_back_and_dies()
    {
        Level level = Build();
        GameObject t = Target(level);
        var move = t.AddComponent<move_toward>();
        move.target = level.points[0];
        Play(level);
        Shoot(level, t.transform.position + Vector3.up);
        Assert.Equal(("dead_soldier", 1, true, false), (t.tag, GameManager.soldier_killed, t.GetComponent<Animator>().enabled, move.enabled));
    }

    [Fact]
    public void Spawn_ids_pick_the_soldier_post_and_the_civilian_path()
    {
        Level level = Build();
        enemy_controller[] s = { level.Soldier(10, 50), level.Soldier(20, 50) };
        s[0].gameObject.AddComponent<enemy_properties>();
        Transform path = level.Add("path_1", x: 20, z: 20).transform;
        var paths = level.start_pos.GetComponent<array_class_of_trans>();
        // Keeps the first path set and adds one holding only path_1, where spawn id 1 sends the
        // civilian.
        paths.class_of_trans_array = new[] { paths.class_of_trans_array[0], new class_of_trans { trasn = new[] { path } } };
        level.Play();
        // Id 0 puts the first soldier on post 0, and id 2 still leaves the second on post 0 or 1.
        s[0].SendMessage("my_spawn_id", 0);
        s[1].SendMessage("my_spawn_id", 2);
        level.civilian.SendMessage("my_spawn_id", 1);
        Level.Run(0.1f);
        Assert.Equal(0, s[0].my_pos_id);
        Assert.InRange(s[1].my_pos_id, 0, 1);
        Assert.True(Level.RunUntil(() => Idle_at(level, path), 3f));
        // Nothing was logged along the way.
        Assert.Empty(Debug.logs);
    }
}
