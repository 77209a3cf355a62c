using UnityEngine;
using AudienceNetwork;

public class facebook_ads_implementation : MonoBehaviour {

	public string fb_interstitial_id="YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
	public string fb_fill_id="YOUR_FB_FILL_PLACEMENT_ID";

	private InterstitialAd interstitial_ad;
	private InterstitialAd fill_ad;

	void Start () 
	{
		interstitial_ad=load_ad(null,fb_interstitial_id);
		fill_ad=load_ad(null,fb_fill_id);
	}

	public void ShowInterstitial_Fb()
	{
		interstitial_ad=show_or_rotate(interstitial_ad,fb_interstitial_id);
	}

	public void ShowFill_Fb()
	{
		fill_ad=show_or_rotate(fill_ad,fb_fill_id);
	}

	/// <summary>
	/// Returns the ad to keep for this placement. An Audience Network ad shows once, so a new one is
	/// loaded in place of a shown one.
	/// </summary>
	private InterstitialAd show_or_rotate(InterstitialAd ad,string placement_id)
	{
		if(ads_calling.ads_removed||PlayerPrefs.GetInt("ads_removed")==1)
			return ad;

		if(ad!=null&&ad.IsValid())
		{
			ad.Show();
			return load_ad(ad,placement_id);
		}
		else
		{
			// Loads an ad for next time, then hands the turn to the next network.
			ad=load_ad(ad,placement_id);
			this.gameObject.SendMessage("rotate_ads");
			return ad;
		}
	}

	private InterstitialAd load_ad(InterstitialAd old_ad,string placement_id)
	{
		if(old_ad!=null)
		{
			old_ad.Dispose();
		}
		InterstitialAd ad=new InterstitialAd(placement_id);
		ad.LoadAd();
		return ad;
	}

	void OnDestroy()
	{
		if(interstitial_ad!=null)
			interstitial_ad.Dispose();
		if(fill_ad!=null)
			fill_ad.Dispose();
	}
}
