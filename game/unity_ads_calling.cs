using UnityEngine;
using UnityEngine.Advertisements;

public class unity_ads_calling : MonoBehaviour {

	public string unity_game_id="YOUR_UNITY_ADS_GAME_ID";
	public string video_placement="video";
	public string reward_placement="rewardedVideo";

	void Start () 
	{
		Advertisement.Initialize(unity_game_id,false);
		Advertisement.Load(video_placement);
		Advertisement.Load(reward_placement);
	}

	public bool is_ad_available()
	{
		return Advertisement.IsReady(reward_placement);
	}

	/// <summary>
	/// The rewarded video. The player asks for it, so removed ads do not stop it. With none ready,
	/// this call only loads one, as AdColony's reward call does.
	/// </summary>
	public void show_ad()
	{
		if(Advertisement.IsReady(reward_placement))
		{
			ShowOptions options=new ShowOptions();
			options.resultCallback=handle_show_result;
			Advertisement.Show(reward_placement,options);
		}
		Advertisement.Load(reward_placement);
	}

	public void show_untiy_ad()
	{
		if(ads_calling.ads_removed||PlayerPrefs.GetInt("ads_removed")==1)
			return;

		if(Advertisement.IsReady(video_placement))
		{
			Advertisement.Show(video_placement);
			Advertisement.Load(video_placement);
		}
		else
		{
			// Loads an ad for next time, then hands the turn to the next network.
			Advertisement.Load(video_placement);
			this.gameObject.SendMessage("rotate_ads");
		}
	}

	/// <summary>
	/// The test-mode ad that start_ad_dev asks for. It switches Unity Ads to test mode for as long
	/// as the game runs. It is not part of a rotation, so with no ad ready it only loads one.
	/// </summary>
	public void show_untiy_ad_dev()
	{
		if(ads_calling.ads_removed||PlayerPrefs.GetInt("ads_removed")==1)
			return;

		if(!Advertisement.testMode)
		{
			Advertisement.Initialize(unity_game_id,true);
		}

		if(Advertisement.IsReady(video_placement))
		{
			Advertisement.Show(video_placement);
		}
		Advertisement.Load(video_placement);
	}

	private void handle_show_result(ShowResult result)
	{
		if(result==ShowResult.Finished)
		{
			this.gameObject.SendMessage("ad_the_reward");
		}
	}
}
