using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this holds the static link as it was before
    /// that test, for Dispose to restore.
    /// </summary>
    readonly string link1 = links.more_games_link1;
    GameObject asker;
    ad_colony_implementation colony;

    /// <summary>
    /// Runs after every test; without it a test that removes ads or sets a proxy would change what
    /// the next test sees.
    /// </summary>
    public void Dispose()
    {
        ads_calling.ads_removed = false;
        WWW.proxy = null;
        links.more_games_link1 = link1;
    }

    // The level, wired by before; the more-games download stays off unless a test turns it on.
    Level Play(Action<Level> before = null, bool run = true)
    {
        Level level = Level.Build();
        // The object handed to show_reward by the tests that expect 100 coins to be paid.
        asker = level.Add("double_coins_btn", "double_coins", level.gui.gameObject);
        colony = level.ads.GetComponent<ad_colony_implementation>();
        // Turned off before Play so Start fetches no page; the more-games tests turn it back on in
        // before.
        level.more_games.enabled = false;
        // before runs after the level is wired but ahead of Play, so fill flags and enabled states
        // set there are already in place when the scripts start; with run false the test gets to
        // act before any frame passes.
        before?.Invoke(level);
        level.Play();
        if (run) Level.Run(0.1f);
        return level;
    }

    /// <summary>
    /// Switches four networks at once; AdColony has its own AdColony.Ads.fill.
    /// </summary>
    static void Fill(bool fill) => AudienceNetwork.InterstitialAd.fill = AppLovin.fill = Advertisement.fill = Chartboost.fill = fill;

    /// <summary>
    /// Order used by every count assertion: Facebook, AppLovin, Unity, Chartboost, AdColony; for
    /// example {0, 0, 0, 1, 0} means one Chartboost ad was shown.
    /// </summary>
    static int[] Shown() => new[] { AudienceNetwork.InterstitialAd.shown, AppLovin.shown, Advertisement.shown, Chartboost.shown, AdColony.Ads.Shown };

    /// <summary>
    /// Zone ids in the order AdColony was asked for them; tests clear it before counting new
    /// requests.
    /// </summary>
    static List<string> Requested => AdColony.Ads.Requested;

    // Frames that give the download real time to arrive.
    static bool Wait(Func<bool> done, float seconds = 10f) => Level.RunUntil(() => { Thread.Sleep(10); return done(); }, seconds);

    [Fact]
    public void Interstitial_rotation_requests_from_each_network_until_one_shows()
    {
        Level level = Play(_ => Fill(false));
        Fill(true);
        Debug.logs.Clear();
        // Nothing was loaded while fill was off, so this first call shows no ad and logs nothing,
        // yet afterwards every network reports a loaded ad and AdColony's interstitial zone has
        // been requested.
        level.ads_script.start_ad();
        Assert.Equal(new int[5], Shown());
        Assert.Empty(Debug.logs);
        Assert.True(AppLovin.HasPreloadedInterstitial() && Advertisement.IsReady("video") && Chartboost.hasInterstitial(CBLocation.Default) && Chartboost.hasInterstitial(CBLocation.HomeScreen));
        Assert.Equal(new[] { colony.adcolonyZone1Id }, Requested);

        // Now Facebook is ready and the rotation stops at it: only the first count rises.
        level.ads_script.start_ad();
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Shown());
    }

    [Fact]
    public void Removed_ads_show_and_request_nothing()
    {
        Level level = Play();
        // PlayerPrefs is static and Dispose does not clear it, so the finally block puts
        // ads_removed back for later tests.
        try
        {
            // Both ways of removing ads are tried in turn: the static flag, then the saved pref.
            ads_calling.ads_removed = true;
            NoAd(level);
            ads_calling.ads_removed = false;
            PlayerPrefs.SetInt("ads_removed", 1);
            NoAd(level);
        }
        finally { PlayerPrefs.SetInt("ads_removed", 0); }
    }

    static void NoAd(Level level)
    {
        level.ads_script.start_ad();
        // Each name goes through SendMessage, so a name without a receiver only logs an error; the
        // assertions count shows and requests alone.
        foreach (string entry in new[] { "ShowInterstitial_Fb", "ShowInterstitial_Applovin", "show_untiy_ad", "show_CB_ins", "PlayAd_adcolony", "ShowFill_Fb", "show_CB_home", "rotate_ads" })
            level.ads.SendMessage(entry);
        Assert.Equal(new int[5], Shown());
        Assert.Empty(Requested);
    }

    [Fact]
    public void Rewarded_video_plays_from_Chartboost_first_and_pays_the_double_coins_asker()
    {
        Level level = Play();
        Assert.True(level.ads_script.is_reward_avail());
        level.ads_script.show_reward(asker);
        // Chartboost, the fourth count, serves the rewarded video.
        Assert.Equal(new[] { 0, 0, 0, 1, 0 }, Shown());
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void Rewarded_video_falls_back_to_Unity_then_AdColony_and_pays_only_a_double_coins_asker()
    {
        // Chartboost is empty from the start, while Unity's fill goes off only after Play, so
        // Unity still holds one video it cannot replace.
        Level level = Play(_ => Chartboost.fill = false);
        Advertisement.fill = false;
        // A plain object as asker: the Unity video plays, and only the single 100 checked at the
        // end shows that this asker was not paid.
        level.ads_script.show_reward(new GameObject("plain_btn"));
        Assert.Equal(new[] { 0, 0, 1, 0, 0 }, Shown());
        Assert.False(level.ads_script.is_reward_avail());

        // Accepting consent lets AdColony request its zones over the next frame, after which a
        // reward is available again.
        level.ads_script.yes_consent(1);
        Level.Run(0.1f);
        Assert.True(level.ads_script.is_reward_avail());
        level.ads_script.show_reward(asker);
        Level.Run(0.1f);
        Assert.Equal(1, AdColony.Ads.Shown);
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void Consent_is_asked_once_and_configures_AdColony_which_keeps_an_ad_per_zone()
    {
        Level level = Play();
        // The first Play opens the consent dialog and stores the consent key.
        Assert.True(level.ads_script.dialog.activeSelf);
        Assert.True(PlayerPrefs.HasKey("consent_taken_or_not"));
        level.ads_script.yes_consent(1);
        Assert.False(level.ads_script.dialog.activeSelf);
        Assert.Equal(new[] { "android.permission.WRITE_EXTERNAL_STORAGE" }, AndroidRuntimePermissions.requested);
        Level.Run(0.1f);
        // Both zones are requested, interstitial first, once consent has been given and a frame
        // has passed.
        Assert.Equal(new[] { colony.adcolonyZone1Id, colony.RewardZone2Id }, Requested);
        colony.PlayAd_adcolony();
        colony.play_reward_ad_adcolony();
        Assert.Equal(2, AdColony.Ads.Shown);

        // A second ads_calling started later finds the stored consent key, so its dialog stays
        // hidden: consent is asked once.
        GameObject later = level.Add("ads_2");
        GameObject dialog = level.Add("consent_dialog_2", parent: later);
        dialog.SetActive(false);
        later.AddComponent<ads_calling>().dialog = dialog;
        level.Play();
        Level.Run(0.1f);
        Assert.False(dialog.activeSelf);
    }

    [Fact]
    public void Refused_consent_asks_no_permission_and_a_configuration_with_no_zone_requests_nothing()
    {
        Level level = Play();
        // Blank zone ids before refusing, so after the frame nothing may be requested.
        colony.adcolonyZone1Id = colony.RewardZone2Id = "";
        level.ads_script.yes_consent(0);
        Assert.Empty(AndroidRuntimePermissions.requested);
        Assert.False(level.ads_script.dialog.activeSelf);
        Assert.Equal("0", AdColony.Ads.Options.GdprConsentString);
        Level.Run(0.1f);
        Assert.Empty(Requested);
    }

    [Fact]
    public void AdColony_requests_a_zone_again_after_an_opened_closed_expiring_or_failed_ad()
    {
        Level level = Play();
        AdColony.InterstitialAd kept = null;
        // Keeps the latest ad AdColony hands back, so it can be expired below.
        AdColony.Ads.OnRequestInterstitial += ad => kept = ad;
        level.ads_script.yes_consent(1);
        Level.Run(0.1f);
        string zone = colony.RewardZone2Id;
        Requested.Clear();
        colony.play_reward_ad_adcolony();
        Level.Run(0.1f);
        // Playing the rewarded ad makes two more requests for its zone.
        Assert.Equal(new[] { zone, zone }, Requested);

        Requested.Clear();
        AdColony.Ads.fill = false;
        // With fill off, the expired ad's zone is requested, fails and is requested again, so
        // several requests arrive within the frame, all for the same zone.
        AdColony.Ads.Expire(kept);
        Level.Run(0.1f);
        Assert.True(Requested.Count > 1);
        Assert.All(Requested, z => Assert.Equal(zone, z));
    }

    [Fact]
    public void AdColony_with_its_ad_shown_requests_one_and_rotates_on()
    {
        // Facebook's fill goes off only after Play, so the ads it loaded at start can still be
        // shown.
        Level level = Play(_ => AppLovin.fill = Advertisement.fill = Chartboost.fill = false);
        AudienceNetwork.InterstitialAd.fill = false;
        level.ads_script.start_ad(); // Facebook shows its interstitial; its other placement stays loaded
        level.ads_script.yes_consent(1);
        Level.Run(0.1f);
        level.ads_script.show_reward(asker);
        level.ads_script.start_ad();
        // After consent AdColony serves both the reward and the interstitial, giving its count of
        // 2.
        Assert.Equal(new[] { 1, 0, 0, 0, 2 }, Shown());

        AdColony.Ads.fill = false; // no new ad comes
        Level.Run(0.1f);
        Requested.Clear();
        Assert.False(level.ads_script.is_reward_avail());
        colony.play_reward_ad_adcolony();
        level.ads_script.start_ad();
        // With AdColony empty, each call asks for its zone again instead of showing, and the
        // interstitial falls through to Facebook, whose count reaches 2.
        Assert.Equal(new[] { colony.RewardZone2Id, colony.adcolonyZone1Id }, Requested);
        Assert.Equal(new[] { 2, 0, 0, 0, 2 }, Shown());
    }

    [Fact]
    public void Android_store_links_are_set_and_Start_keeps_a_fetched_link()
    {
        Play(run: false);
        // Set before the first frame; Start must keep this fetched link rather than put back a
        // default.
        links.more_games_link1 = "https://more.games/fetched";
        Level.Run(0.1f);
        Assert.Equal("https://more.games/fetched", links.more_games_link1);
        // The platform defaults to Android, which gives Google Play links.
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", links.rate_us_link);
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", links.more_games_link);
    }

    [Fact]
    public void Amazon_takes_its_store_links_and_iOS_the_App_Store_ones()
    {
        Action<Level> amazon = l => l.more_games.GetComponent<links>().plate_form = links.game_for.amazon;
        Play(amazon);
        Assert.StartsWith("amzn://apps/android?p=", links.rate_us_link);
        Assert.StartsWith("amzn://apps/android?p=", links.more_games_link);

        // The same Amazon setting with the platform set to iPhone: all three links become the one
        // App Store link.
        Play(l => { amazon(l); Application.platform = RuntimePlatform.IPhonePlayer; });
        Assert.All(new[] { links.rate_us_link, links.more_games_link, links.more_games_link1 }, s => Assert.Equal("itms-apps://itunes.apple.com/app/idYOUR_IOS_APP_ID", s));
    }

    static MoreGamesServer Serve(Func<int, string> body)
    {
        // Pages are /fg/fg_1.html to /fg/fg_3.html, and a null body leaves that page out; for
        // example body(3) == null serves only two pages.
        var server = new MoreGamesServer(Enumerable.Range(1, 3).Where(i => body(i) != null).ToDictionary(i => "/fg/fg_" + i + ".html", body));
        WWW.proxy = server.proxy;
        return server;
    }

    [Fact]
    public void More_games_link_is_downloaded_from_a_page_picked_on_Start_and_on_each_level_load()
    {
        using MoreGamesServer server = Serve(i => " https://more.games/" + i + "\n");
        Level level = Play(l => l.more_games.enabled = true);
        // Index 7 of a path such as /fg/fg_2.html is its digit 2, so the link must be that page's
        // body with the leading space and newline trimmed.
        Assert.True(Wait(() => server.requested.Count == 1 && links.more_games_link1 == "https://more.games/" + server.requested[0][7]));
        Assert.Matches(@"^/fg/fg_[123]\.html$", server.requested[0]);

        // Every page is rewritten, under a lock on pages, to an amzn link ending in a tab that the
        // next fetch must strip.
        lock (server.pages)
            foreach (string path in server.pages.Keys.ToList()) server.pages[path] = "amzn://more" + path[7] + "\t";
        // Stands in for a level load, which makes the script pick and fetch a page again.
        level.more_games.SendMessage("OnLevelWasLoaded", 1);
        Assert.True(Wait(() => server.requested.Count == 2 && links.more_games_link1 == "amzn://more" + server.requested[1][7]));
    }

    [Fact]
    public void A_page_that_is_no_store_link_leaves_the_link_and_other_platforms_fetch_nothing()
    {
        using MoreGamesServer server = Serve(i => i == 1 ? "ftp://more.games/1" : i == 2 ? "more games" : null);
        Level level = Play(l => l.more_games.enabled = true);
        string kept = links.more_games_link1;
        // Pages are picked at random, so levels are reloaded until all three paths were asked for,
        // at most 29 times.
        for (int n = 1; n < 30; n++)
        {
            Assert.True(Wait(() => server.requested.Count == n));
            if (server.requested.Distinct().Count() == 3) break;
            level.more_games.SendMessage("OnLevelWasLoaded", 1);
        }
        // Runs frames for 0.2 seconds so a late response still has time to change the link before
        // it is checked.
        Wait(() => false, 0.2f);
        Assert.Equal(3, server.requested.Distinct().Count());
        Assert.Equal(kept, links.more_games_link1);

        int asked = server.requested.Count;
        // On iPhone a level load must fetch nothing, so the request count stays where it was.
        Application.platform = RuntimePlatform.IPhonePlayer;
        level.more_games.SendMessage("OnLevelWasLoaded", 1);
        Wait(() => false, 0.2f);
        Assert.Equal(asked, server.requested.Count);
    }
}
