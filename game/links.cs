/*
 * Fills the shared static store links from the plate_form setting, Google Play or Amazon, and
 * replaces them with App Store links when running on iPhone. Awake and Start repeat the same
 * choice, except that Start leaves more_games_link1 unchanged off iPhone, keeping any value
 * remote_more_games has written.
 */
using UnityEngine;

public class links : MonoBehaviour 
{
	public enum game_for
	{
		android,
		amazon
	}
	public game_for plate_form;
	public static string rate_us_link=string.Empty;
	public static string more_games_link=string.Empty;
	

	private string android_app_link="https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_NAME";
	private string android_more_games="https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_NAME";
	/// <summary>
	/// Also written by remote_more_games with a fetched or fixed store link; the Amazon branch
	/// never sets it.
	/// </summary>
	public static string more_games_link1="https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_NAME";
	
	public string ios_rate_app="YOUR_IOS_APP_ID";
	public string ios_more_app="YOUR_IOS_APP_ID";
	
	
	private string amazon_app_link="amzn://apps/android?p=YOUR_AMAZON_PACKAGE_NAME";
	private string amazon_more_games="amzn://apps/android?p=YOUR_AMAZON_PACKAGE_NAME&showAll=1";


	// Use this for initialization
	void Awake () 
	{
		if(plate_form==game_for.android)
		{
			rate_us_link=android_app_link;
			more_games_link=android_more_games;
			more_games_link1=android_more_games;
		}
		else
		{
			rate_us_link=amazon_app_link;
			more_games_link=amazon_more_games;
		}
		
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
			rate_us_link="itms-apps://itunes.apple.com/app/id"+ ios_rate_app;
			more_games_link="itms-apps://itunes.apple.com/app/id"+ ios_more_app;
			more_games_link1="itms-apps://itunes.apple.com/app/id"+ ios_more_app;
		}	
	}
	
	void Start () 
	{
		if(plate_form==game_for.android)
		{
			rate_us_link=android_app_link;
			more_games_link=android_more_games;
		}
		else
		{
			rate_us_link=amazon_app_link;
			more_games_link=amazon_more_games;
		}
		
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
			rate_us_link="itms-apps://itunes.apple.com/app/id"+ ios_rate_app;
			more_games_link="itms-apps://itunes.apple.com/app/id"+ ios_more_app;
			more_games_link1="itms-apps://itunes.apple.com/app/id"+ ios_more_app;
		}
	}
}
