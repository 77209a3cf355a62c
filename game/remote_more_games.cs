/*
 * Finds a "more games" link and stores it in links.more_games_link1. On Start and on every level
 * load it picks a URL prefix for the configured account. On Android fetch_new_url then either uses
 * the fixed store page of two accounts or downloads one of three numbered pages with WWW in a
 * coroutine. The downloaded text is trimmed and kept only if it parses as an absolute http, https,
 * itms-apps or amzn URI. On other platforms nothing is fetched and the link keeps its earlier
 * value.
 */
using UnityEngine;
using System.Collections;

public class remote_more_games : MonoBehaviour {

	private string serverUrl="http://www.moregames.example/1.html";
	public enum account_is
	{
		Best_shooting_games,
		fighting_games,
		thumbs_up,
		_2k18,
		velvivel,
		fbfg,
		sniper_3d_games,
		ffsg,
		sfg,
		fwg,
		_3fg,
		fpg,
		fgz,
		tgs
	}
	public account_is account_name_is;
	private string account_string=string.Empty;

	// Use this for initialization
	void Start () 
	{
		// Picks the URL prefix for the chosen account. fetch_new_url appends 1 to 3 and ".html",
		// except to the store pages of sfg and ffsg.
		// Example: fighting_games with i=2 fetches ".../fg/fg_2.html".
		if(account_name_is==account_is.Best_shooting_games)
		{
			account_string="http://www.moregames.example/bsg/bsg_";
		}
		if(account_name_is==account_is.fighting_games)
		{
			account_string="http://www.moregames.example/fg/fg_";
		}
		if(account_name_is==account_is.thumbs_up)
		{
			account_string="http://www.moregames.example/tu/tu_";
		}
		if(account_name_is==account_is._2k18)
		{
			account_string="http://www.moregames.example/2k18/2k18_";
		}
		if(account_name_is==account_is.velvivel)
		{
			account_string="http://www.moregames.example/dhg/dhg_";
		}
		if(account_name_is==account_is.fbfg)
		{
			account_string="http://www.moregames.example/fbfg/fbfg_";
		}
		if(account_name_is==account_is.sniper_3d_games)
		{
			account_string="http://www.moregames.example/s3dg/s3dg_";
		}
		if(account_name_is==account_is.sfg)
		{
			account_string="https://play.google.com/store/apps/developer?id=Sample+Studio+One";
		}
		if(account_name_is==account_is.ffsg)
		{
			account_string="https://play.google.com/store/apps/developer?id=Sample+Studio+Two";
		}
		if(account_name_is==account_is.fwg)
		{
			account_string="http://moregames.example/fwg/fwg_";
		}
		if(account_name_is==account_is._3fg)
		{
			account_string="http://moregames.example/3fg/3fg_";
		}
		if(account_name_is==account_is.fpg)
		{
			account_string="http://moregames.example/fpg/fpg_";
		}
		if(account_name_is==account_is.fgz)
		{
			account_string="http://moregames.example/fgz/fgz_";
		}
		if(account_name_is==account_is.tgs)
		{
			account_string="http://moregames.example/tgs/tgs_";
		}
		fetch_new_url();
	}

	/// <summary>
	/// Repeats the prefix choice from Start and fetches again, so each scene load can pick a
	/// different numbered page.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if(account_name_is==account_is.Best_shooting_games)
		{
			account_string="http://www.moregames.example/bsg/bsg_";
		}
		if(account_name_is==account_is.fighting_games)
		{
			account_string="http://www.moregames.example/fg/fg_";
		}
		if(account_name_is==account_is.thumbs_up)
		{
			account_string="http://www.moregames.example/tu/tu_";
		}
		if(account_name_is==account_is._2k18)
		{
			account_string="http://www.moregames.example/2k18/2k18_";
		}
		if(account_name_is==account_is.velvivel)
		{
			account_string="http://www.moregames.example/dhg/dhg_";
		}
		if(account_name_is==account_is.fbfg)
		{
			account_string="http://www.moregames.example/fbfg/fbfg_";
		}
		if(account_name_is==account_is.sniper_3d_games)
		{
			account_string="http://www.moregames.example/s3dg/s3dg_";
		}
		if(account_name_is==account_is.sfg)
		{
			account_string="https://play.google.com/store/apps/developer?id=Sample+Studio+One";
		}
		if(account_name_is==account_is.ffsg)
		{
			account_string="https://play.google.com/store/apps/developer?id=Sample+Studio+Two";
		}
		if(account_name_is==account_is.fwg)
		{
			account_string="http://moregames.example/fwg/fwg_";
		}
		if(account_name_is==account_is._3fg)
		{
			account_string="http://moregames.example/3fg/3fg_";
		}
		if(account_name_is==account_is.fpg)
		{
			account_string="http://moregames.example/fpg/fpg_";
		}
		if(account_name_is==account_is.fgz)
		{
			account_string="http://moregames.example/fgz/fgz_";
		}
		if(account_name_is==account_is.tgs)
		{
			account_string="http://moregames.example/tgs/tgs_";
		}
		
		fetch_new_url();
	}

	// Update is called once per frame
	void Update () {
	
	}

	void MoreApps()
	{
		// serverUrl has just been set by fetch_new_url, the only caller.
		WWW www=new WWW(serverUrl);

		// Started by name so that StopCoroutine("WaitForRequest") in fetch_new_url and OnDestroy
		// can stop it.
		StartCoroutine("WaitForRequest",www);
	}

	IEnumerator WaitForRequest( WWW www) 
	{
		// Suspends until the download finishes or fails.
		yield return www;

		// On any error the stored link is left as it was.
		if (www.error == null) 
		{
			// Null text becomes empty, which fails the URI check below.
			string link=www.text==null ? string.Empty : www.text.Trim();
			if(is_store_link(link))
			{
				links.more_games_link1=link;
			}
		}
		// Releases the request whether or not its text was used.
		www.Dispose();
	}

	private static bool is_store_link(string link)
	{
		System.Uri uri;
		// Relative or malformed text is rejected; e.g. "fg_2.html" is not an absolute URI.
		if(!System.Uri.TryCreate(link,System.UriKind.Absolute,out uri))
			return false;
		string scheme=uri.Scheme;
		return scheme==System.Uri.UriSchemeHttps||scheme==System.Uri.UriSchemeHttp||scheme=="itms-apps"||scheme=="amzn";
	}

	void fetch_new_url()
	{
		if(Application.platform==RuntimePlatform.Android)
		{
			// sfg and ffsg name their store page itself, so it is the link and no page is fetched.
			if(account_name_is==account_is.sfg || account_name_is==account_is.ffsg)
			{
				links.more_games_link1=account_string;
				return;
			}
			// The int overload excludes the maximum, so i is 1, 2 or 3; e.g. tgs with i=1 fetches
			// ".../tgs/tgs_1.html".
			int i=Random.Range(1,4);
			serverUrl=account_string+ i.ToString()+".html";
			// Stops a request from an earlier load so an older response cannot overwrite the link
			// chosen by this one.
			StopCoroutine("WaitForRequest");
			MoreApps();
		}
	}
	void OnDestroy()
	{
		// Stops any pending download once this object is destroyed.
		StopCoroutine("WaitForRequest");
	}
}
