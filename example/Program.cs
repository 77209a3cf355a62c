/*
 * Plays one scripted run of the level from Level.Build. A local server answers the more-games page
 * requests, and the level wakes. Each step then feeds one player action or animator state, waits
 * with Run or RunUntil, and prints the state that results. The steps depend on earlier ones, such
 * as the zoom before the shots and the consent before the ad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Plays the engine's part for one level: builds it, runs it frame by frame, feeds the player's taps
// and the animator states, and prints what the game did.
using var server = new MoreGamesServer(new Dictionary<string, string>
{
    ["/fg/fg_1.html"] = "https://play.google.com/store/apps/details?id=more.games.one",
    ["/fg/fg_2.html"] = "https://play.google.com/store/apps/details?id=more.games.two",
    ["/fg/fg_3.html"] = "https://play.google.com/store/apps/details?id=more.games.three",
});
// Routes WWW requests to the local server, so page requests land there and appear in
// server.requested.
WWW.proxy = server.proxy;

Level level = Level.Build();
// The paratrooper is made after Build and before Play, so it wakes with the rest.
enemy_controller para = level.Soldier(-8f, 45f, para: true, tag: "Enemy");
// Soldier adds no body collider, so one is added here for the later body shot, centred 1 unit up.
level.Add("body", "body", para.gameObject, y: 1f).AddComponent<BoxCollider>().size = new Vector3(0.6f, 1f, 0.4f);
// The Facebook network has no ad to give, so the interstitial rotation passes on from it.
AudienceNetwork.InterstitialAd.fill = false;
level.Play();
Level.Run(0.1f);
Console.WriteLine($"paratrooper drops from {para.transform.position.y:F1} m");

Animator civilian = level.civilian.GetComponent<Animator>();
for (int point = 0; point < 2; point++)
{
    // The lambda captures point, and RunUntil calls the lambda only during this iteration, so each
    // wait checks its own point.
    Level.RunUntil(() => civilian.GetFloat("mover_speed") < 0.11f && Vector3.Distance(level.civilian.transform.position, level.points[point].position) < 0.3f);
    Console.WriteLine($"civilian idles at point {point}");
    // The engine's animator state changes are played by hand, idle and then walk, so the civilian
    // moves on.
    civilian.Play("idle_state");
    Level.Run(0.1f);
    civilian.Play("walk_state");
    Level.Run(0.1f);
}

level.input.zoom_pressed();
// This stands in for the gun's animator reaching the scope state.
level.gun_animator.Play("scope");
Level.Run(1f);
Console.WriteLine($"zoomed: {Gun.Zooming}, scope panel shown: {level.zoom_panel.activeSelf}");

var identity = level.soldier.GetComponent<identity_shower>();
// A method group serves as the condition. RunUntil allows up to 3 s against an identify_time of 1
// s.
Level.RunUntil(identity.identified_or_not, 3f);
Console.WriteLine($"soldier identified: {identity.identified_or_not()}");

level.input.shoot_pressed();
Level.RunUntil(() => GameManager.soldier_killed > 0, 5f);
Console.WriteLine($"head shot: kills {GameManager.soldier_killed}, head shots {GameManager.head_shot_count}, soldier tag {level.soldier.tag}, GUI mode {level.gui.Mode}");
Level.Run(1f);
Console.WriteLine($"shot cycle: rounds in the chamber {level.gun.AmmoIn}, zoom and shoot buttons back after the bolt: {level.shoot_btn.activeSelf}");

level.ads_script.yes_consent(1);
Level.Run(0.1f);
level.ads_script.start_ad();
Level.Run(0.1f);
Console.WriteLine($"interstitial shown by: Facebook {AudienceNetwork.InterstitialAd.shown}, AppLovin {AppLovin.shown}, Unity {UnityEngine.Advertisements.Advertisement.shown}, Chartboost {ChartboostSDK.Chartboost.shown}, AdColony {AdColony.Ads.Shown}");

Level.RunUntil(() => server.requested.Count > 0 && links.more_games_link1.Contains("more.games"), 5f);
Console.WriteLine($"more games link: {links.more_games_link1} (page {string.Join(", ", server.requested)})");

// A UnityEngine.Object converts to true when it exists, so this waits for the first enemy bullet.
Level.RunUntil(() => UnityEngine.Object.FindObjectOfType<enemy_bullet_mover>(), 10f);
Console.WriteLine($"paratrooper landed at {para.transform.position.y:F1} m and fires, player health {level.fps.health}");

// Aims 1 unit above the paratrooper's origin, the centre of its body box, for a body shot rather
// than a head shot.
level.Aim(para.transform.position + new Vector3(0f, 1f, 0f));
level.input.shoot_pressed();
Level.RunUntil(() => GameManager.soldier_killed > 1, 5f);
var attacker = level.civilian.GetComponent<enemy_attacking_static>();
Console.WriteLine($"body shot: paratrooper tag {para.tag}, kills {GameManager.soldier_killed}, music {level.gun.ingame_music.GetComponent<AudioSource>().clip}, civilian turned attacker: {attacker.enabled}");
float health = level.fps.health;
// Four seconds at the civilian's 2 s interval allow about two bullets of 10 damage each.
Level.Run(4f);
Console.WriteLine($"civilian fires: player health {health} -> {level.fps.health}");

level.gun_animator.Play("idle");
// Aims at a point 30 up and 60 ahead, well above where the soldiers stand, so the shot hits
// nothing.
level.Aim(new Vector3(0f, 30f, 60f));
Level.Run(1f);
level.input.shoot_pressed();
Level.Run(0.1f);
Console.WriteLine($"miss: GUI mode {level.gui.Mode} (2 is lost), target escaped {level.gui.is_target_escaped}");
