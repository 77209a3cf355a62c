/*
 * Wraps the AdColony SDK for one interstitial zone and one reward zone. ConfigureAdcolonyAds
 * passes consent and both zone ids to the SDK and attaches event handlers. The handlers store each
 * loaded ad in a static slot by zone id, and request a fresh ad after one opens, closes, expires
 * or fails to load. The play methods show a stored ad once and then clear its slot, and both the
 * rotation and the reward payout go back to ads_calling through SendMessage.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ad_colony_implementation : MonoBehaviour {

	/// <summary>
	/// Static slots, filled by the OnRequestInterstitial handler and emptied when shown, so all
	/// instances share one stored ad per zone.
	/// </summary>
	private static AdColony.InterstitialAd adcolonyAd1 = null;
	private static AdColony.InterstitialAd adcolonyAd2;

	public string adcolonyAppId="YOUR_ADCOLONY_APP_ID";
	public string adcolonyZone1Id="YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID";
	public string RewardZone2Id="YOUR_ADCOLONY_REWARD_ZONE_ID";
	private string consent="0";
	
	private float currencyPopupTimer;

	
	void Start () 
	{	
		
	}

	public static bool is_reward_ad_loaded()
	{
		return adcolonyAd2 != null;
	}
	
	public void play_reward_ad_adcolony()
	{	
		if (adcolonyAd2 != null)
		{
			AdColony.Ads.ShowAd(adcolonyAd2);
			// Cleared right after showing so the same ad is never shown twice; the OnOpened
			// handler requests its replacement.
			adcolonyAd2 = null;
		}
		else
		{
			// With no reward ad stored, a request with pre and post popups is started, and nothing
			// is shown on this call.
			AdColony.AdOptions adOptions=new AdColony.AdOptions();
			adOptions.ShowPrePopup=true;
			adOptions.ShowPostPopup=true;
			AdColony.Ads.RequestInterstitialAd(RewardZone2Id,adOptions);
		}
		
	}
	
	

	public void PlayAd_adcolony()
	{
		
		if(ads_calling.ads_removed||PlayerPrefs.GetInt("ads_removed")==1)
			return;
		
		if (adcolonyAd1 != null)
		{
			AdColony.Ads.ShowAd(adcolonyAd1);
			adcolonyAd1 = null;
		}
		else
		{
			AdColony.Ads.RequestInterstitialAd(adcolonyZone1Id, null);
			
			
			// SendMessage reaches every component on this GameObject, so ads_calling.rotate_ads
			// moves on to the next network in the formation while this zone loads.
			this.gameObject.SendMessage("rotate_ads");
			
		}
		
	}

	public void ConfigureAdcolonyAds(int consent_id_is)
	{
		AdColony.AppOptions appOptions=new AdColony.AppOptions();
		
		// Only 0 and 1 set the GDPR fields; any other value leaves them at the AppOptions
		// defaults, and consent keeps its last value.
		if(consent_id_is==1)
		{
			consent=consent_id_is.ToString();
			
			appOptions.GdprConsentString=consent;
			appOptions.GdprRequired=true;
			
			
		}
		else if(consent_id_is==0)
		{
			consent=consent_id_is.ToString();
			
			appOptions.GdprConsentString=consent;
			appOptions.GdprRequired=false;
		}
		
		
		appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

		string[] zones=new string[2]{
			adcolonyZone1Id,
			RewardZone2Id
		};

		AdColony.Ads.Configure(adcolonyAppId, appOptions, zones);
		
		RegisterForAdcolonyAdsCallbacks();
	}

	public void RequestAdcolonyAd()
	{
		AdColony.Ads.RequestInterstitialAd(adcolonyZone1Id, null);
		AdColony.AdOptions adOptions=new AdColony.AdOptions();
		adOptions.ShowPrePopup=true;
		adOptions.ShowPostPopup=true;
		AdColony.Ads.RequestInterstitialAd(RewardZone2Id,adOptions);

	}

	//Ad Colony Ad Registration Handlers
	public void RegisterForAdcolonyAdsCallbacks()
	{
		// Set up delegates using the AdColony singleton

		AdColony.Ads.OnRequestInterstitial += delegate(AdColony.InterstitialAd ad) {

			if (ad.ZoneId.Equals (adcolonyZone1Id)) {
				adcolonyAd1 = ad;
			} 
			else if (ad.ZoneId.Equals (RewardZone2Id)) {
				adcolonyAd2 = ad;
			}

		};
		
			
		
		// When the ad expires, request a new ad for the same zone
		AdColony.Ads.OnExpiring += delegate(AdColony.InterstitialAd ad) {
			
			
			AdColony.Ads.RequestInterstitialAd(ad.ZoneId, null);
			
		};
		
		// When the ad closes, request a new ad for the same zone
		AdColony.Ads.OnClosed += delegate(AdColony.InterstitialAd ad) {
			AdColony.Ads.RequestInterstitialAd(ad.ZoneId, null);

		};
		
		// Every grant goes to the reward path; success, name and amount are not checked.
		AdColony.Ads.OnRewardGranted += delegate(string zoneId, bool success, string name, int amount) {
			
			HandleAdcolonyVideoReward();
			
		};

		AdColony.Ads.OnRequestInterstitialFailedWithZone += delegate(string zoneId) {
			AdColony.Ads.RequestInterstitialAd (zoneId, null);
		};

		AdColony.Ads.OnOpened += delegate(AdColony.InterstitialAd ad) {
			AdColony.Ads.RequestInterstitialAd(ad.ZoneId, null);
		};

		AdColony.Ads.OnConfigurationCompleted += delegate(List<AdColony.Zone> zones_) {
			Debug.Log("AdColony.Ads.OnConfigurationCompleted called");

			// A null or empty zone list counts as failure and nothing is requested; otherwise both
			// zones are requested.
			if(zones_==null|| zones_.Count<=0)
			{
				Debug.Log("AdColony Configuration NOT Succesfully");
				
			}
			else
			{
				RequestAdcolonyAd();
				Debug.Log("AdColony Configuration Succesfully");
				
			}
			
			
			
		};
	
	
	
	}

	private void HandleAdcolonyVideoReward()
	{
		// Handled by ads_calling.ad_the_reward on the same GameObject, which pays out according to
		// the source given to show_reward.
		this.gameObject.SendMessage("ad_the_reward");
		
		
	}

}
