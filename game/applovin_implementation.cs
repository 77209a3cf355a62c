using UnityEngine;

public class applovin_implementation : MonoBehaviour {

	void Start () 
	{
		AppLovin.PreloadInterstitial();
	}

	public void ShowInterstitial_Applovin()
	{
		if(ads_calling.ads_removed||PlayerPrefs.GetInt("ads_removed")==1)
			return;

		if(AppLovin.HasPreloadedInterstitial())
		{
			AppLovin.ShowInterstitial();
			AppLovin.PreloadInterstitial();
		}
		else
		{
			// Preloads an ad for next time, then hands the turn to the next network.
			AppLovin.PreloadInterstitial();
			this.gameObject.SendMessage("rotate_ads");
		}
	}
}
