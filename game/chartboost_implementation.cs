using UnityEngine;
using ChartboostSDK;

public class chartboost_implementation : MonoBehaviour {

	void Start () 
	{
		Chartboost.didCompleteRewardedVideo += did_complete_rewarded_video;

		Chartboost.cacheInterstitial(CBLocation.Default);
		Chartboost.cacheInterstitial(CBLocation.HomeScreen);
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}

	void OnDestroy()
	{
		Chartboost.didCompleteRewardedVideo -= did_complete_rewarded_video;
	}

	public bool is_reward_avail()
	{
		return Chartboost.hasRewardedVideo(CBLocation.Default);
	}

	/// <summary>
	/// The player asks for rewarded videos, so removed ads do not stop them. With none cached, this
	/// call only caches one, as AdColony's reward call does.
	/// </summary>
	public void show_CB_reward_video()
	{
		if(Chartboost.hasRewardedVideo(CBLocation.Default))
		{
			Chartboost.showRewardedVideo(CBLocation.Default);
		}
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}

	public void show_CB_ins()
	{
		show_interstitial(CBLocation.Default);
	}

	public void show_CB_home()
	{
		show_interstitial(CBLocation.HomeScreen);
	}

	private void show_interstitial(CBLocation location)
	{
		if(ads_calling.ads_removed||PlayerPrefs.GetInt("ads_removed")==1)
			return;

		if(Chartboost.hasInterstitial(location))
		{
			Chartboost.showInterstitial(location);
			Chartboost.cacheInterstitial(location);
		}
		else
		{
			// Caches an ad for next time, then hands the turn to the next network.
			Chartboost.cacheInterstitial(location);
			this.gameObject.SendMessage("rotate_ads");
		}
	}

	private void did_complete_rewarded_video(CBLocation location,int reward)
	{
		this.gameObject.SendMessage("ad_the_reward");
	}
}
