using System;
using System.Collections.Generic;
using UnityEngine;

// Plays the engine's part for one level: builds it, runs it frame by frame, feeds the player's taps
// and the gun animator's states, and prints what the game did.
using var server = new MoreGamesServer(new Dictionary<string, string>
{
    ["/fg/fg_1.html"] = "https://play.google.com/store/apps/details?id=more.games.one",
    ["/fg/fg_2.html"] = "https://play.google.com/store/apps/details?id=more.games.two",
    ["/fg/fg_3.html"] = "https://play.google.com/store/apps/details?id=more.games.three",
});
WWW.proxy = server.proxy;

Level level = Level.Build().Play();
Level.Run(0.5f);

level.input.zoom_pressed();
level.gun_animator.Play("scope");
Level.Run(1f);
Console.WriteLine($"zoomed: {Gun.Zooming}, scope panel shown: {level.zoom_panel.activeSelf}");

var identity = level.soldier.GetComponent<identity_shower>();
Level.RunUntil(identity.identified_or_not, 3f);
Console.WriteLine($"soldier identified: {identity.identified_or_not()}");

level.input.shoot_pressed();
Level.RunUntil(() => GameManager.soldier_killed > 0, 5f);
Console.WriteLine($"head shot: kills {GameManager.soldier_killed}, head shots {GameManager.head_shot_count}, soldier tag {level.soldier.tag}, GUI mode {level.gui.Mode}");

level.ads_script.yes_consent(1);
Level.Run(0.1f);
level.ads_script.start_ad();
Level.Run(0.1f);
Console.WriteLine($"interstitial shown by: Facebook {AudienceNetwork.InterstitialAd.shown}, AppLovin {AppLovin.shown}, Unity {UnityEngine.Advertisements.Advertisement.shown}, Chartboost {ChartboostSDK.Chartboost.shown}, AdColony {AdColony.Ads.Shown}");

Level.RunUntil(() => server.requested.Count > 0 && links.more_games_link1.Contains("more.games"), 5f);
Console.WriteLine($"more games link: {links.more_games_link1} (page {string.Join(", ", server.requested)})");

level.gun_animator.Play("idle");
level.Aim(new Vector3(0f, 30f, 60f));
Level.Run(2f);
level.input.shoot_pressed();
Level.Run(0.1f);
Console.WriteLine($"miss: GUI mode {level.gui.Mode} (2 is lost), target escaped {level.gui.is_target_escaped}");
