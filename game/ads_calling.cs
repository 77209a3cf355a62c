/*
 * Runs a waterfall of interstitial networks and picks the provider for rewarded videos. start_ad
 * steps a counter through three formations, copies the chosen list of method names into
 * selected_formation and sends the first name to this GameObject. A network with nothing to show
 * calls rotate_ads, which sends the next name until the list runs out. Rewarded videos go to the
 * first ready provider, and the GameObject passed to show_reward decides the payout when
 * ad_the_reward arrives. On first launch Start shows the consent dialog, whose answer configures
 * AdColony.
 */
using UnityEngine;

public class ads_calling : MonoBehaviour 
{
	public GameObject dialog;

	/// <summary>
	/// Checked together with the ads_removed PlayerPrefs key; either one stops start_ad,
	/// start_ad_dev and rotate_ads.
	/// </summary>
	public static bool ads_removed=false;

	private int total_ads_network=2;
	private static int rotate_number;
	private int ads_called;
	private InGameGUI ingameGUI_script;

	private int ads_started_with;
	private string[] selected_formation;

	private GameObject reward_source;


	private string[] formation_1=new string[]{"ShowInterstitial_Fb","ShowInterstitial_Applovin","show_untiy_ad","show_CB_ins","PlayAd_adcolony","ShowFill_Fb","show_CB_home"};
	private string[] formation_2=new string[]{"ShowInterstitial_Fb","ShowInterstitial_Applovin","show_untiy_ad","show_CB_ins","PlayAd_adcolony","ShowFill_Fb","show_CB_home"};
	private string[] formation_3=new string[]{"ShowInterstitial_Fb","ShowInterstitial_Applovin","show_untiy_ad","show_CB_ins","PlayAd_adcolony","ShowFill_Fb","show_CB_home"};

	private int max_formations=3;

	private int start_ad_formation_counter;
	
	private int ad_counter;

	private chartboost_implementation CB_script;
	private unity_ads_calling unity_script;
	private ad_colony_implementation ad_colony_script;

	private int debug_ad_index;

	private string debugging_text=string.Empty;
	void Start () 
	{	

		ads_called=0;
		// Sized once from formation_1 and overwritten by assign_formation, so Start must run
		// before any formation is assigned.
		selected_formation=new string[formation_1.Length];
		
		CB_script=this.gameObject.GetComponent<chartboost_implementation>();
		unity_script=this.gameObject.GetComponent<unity_ads_calling>();
		ad_colony_script=this.gameObject.GetComponent<ad_colony_implementation>();

		if(!PlayerPrefs.HasKey("consent_taken_or_not"))
		{
			// Written as soon as the dialog is shown, so later launches skip it.
			PlayerPrefs.SetInt("consent_taken_or_not",1);
			dialog.SetActive(true);
		}

	}

	public void start_ad()
	{
		if(ads_removed||PlayerPrefs.GetInt("ads_removed")==1)
			return;
		
		debugging_text="start has been called";

			start_ad_formation_counter++;
			// Example: with max_formations 3 the counter goes 1, 2, 3, then 4 wraps to 1, so
			// successive calls cycle through the formations.
			start_ad_formation_counter=Mathf.Clamp(start_ad_formation_counter,1,100);

			if(start_ad_formation_counter>max_formations)
			{
				start_ad_formation_counter=1;
			}

			assign_formation(start_ad_formation_counter);

	}

	private void start_ad_dev()
	{
		if(ads_removed||PlayerPrefs.GetInt("ads_removed")==1)
			return;
		
		debugging_text="dev ads start has been called";

		this.gameObject.SendMessage("show_untiy_ad_dev");
		
	}


	public void rotate_ads()
	{
		if(ads_removed||PlayerPrefs.GetInt("ads_removed")==1)
			return;
		
		// ad_counter is 0 after assign_formation, so the first call sends index 1; when it reaches
		// 7, the array length, it resets to 0 and nothing more is sent.
		ad_counter++;
			
			if(ad_counter<selected_formation.Length)
			{
				this.gameObject.SendMessage(selected_formation[ad_counter]);
			}
			else
			{
				ad_counter=0;

				debugging_text="done  ";
			}
	}
	public void assign_formation(int id)
	{
		// Switches on start_ad_formation_counter, which start_ad has set to the same value it
		// passes as id.
		switch(start_ad_formation_counter)
		{
				
				
			case 1:
				for(int i=0;i<formation_1.Length;i++)
				{
					selected_formation[i]=formation_1[i];
				}
				break;
				
			case 2:
				for(int i=0;i<formation_1.Length;i++)
				{
						selected_formation[i]=formation_2[i];
				}
				break;
				
			case 3:
				for(int i=0;i<formation_1.Length;i++)
				{
						selected_formation[i]=formation_3[i];
				}
				break;
				
				
		}
			
			ad_counter=0;
			this.gameObject.SendMessage(selected_formation[ad_counter]);

	}

	public bool is_reward_avail()
	{
		bool available=false;

		// Providers are checked in a fixed order, Chartboost, Unity, then AdColony, and
		// show_reward uses the same order, so it plays the provider reported here.
		if(CB_script.is_reward_avail())
		{
			available=true;
		}
		else if(unity_script.is_ad_available())
		{
			available=true;
		}
		else if(ad_colony_implementation.is_reward_ad_loaded())
		{
			available=true;
		}
		else
		{
			available=false;
		}
		return available;
	}

	public void show_reward(GameObject source)
	{
		// ad_the_reward reads this when a provider reports a granted reward.
		reward_source=source;
	
		if(CB_script.is_reward_avail())
		{
			CB_script.show_CB_reward_video();
		}
		else if(unity_script.is_ad_available())
		{
			unity_script.show_ad();
		}
		else if(ad_colony_implementation.is_reward_ad_loaded())
		{
			ad_colony_script.play_reward_ad_adcolony();
		}
	}
	
	public void ad_the_reward()
	{
		if(reward_source==null)
			return;


		
		// Only the double_coins tag pays out, and only if an InGameGUI exists in the scene.
		if(reward_source.tag=="double_coins")
		{
			ingameGUI_script=FindObjectOfType(typeof(InGameGUI)) as InGameGUI;
			if(ingameGUI_script!=null)
			{
				ingameGUI_script.reward_video_add_coins();
			}
		}
	}

	public void debug_rotate_ad()
	{
		this.gameObject.SendMessage(formation_1[debug_ad_index]);
		debug_ad_index++;
		// Cycles indexes 0 to 3, so only the first four names of formation_1 are tried.
		if(debug_ad_index>3)
		{
			debug_ad_index=0;
		}
	}

	public void yes_consent(int answer)
	{
		if(answer==1)
		{
			AndroidRuntimePermissions.RequestPermission ("android.permission.WRITE_EXTERNAL_STORAGE");
		}
		
		
		// Any answer configures AdColony; an answer of 1 also requests storage permission first.
		ad_colony_script.ConfigureAdcolonyAds(answer);
		dialog.SetActive(false);
	}
}
