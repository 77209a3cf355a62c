/*
 * Relays touch-button presses to the GunHanddle on the same object for shooting and zooming. While
 * the in-game GUI's Mode is 0, it watches a zoom slider and sends fade_in to the "fade" object
 * each time the slider crosses 0.05.
 */
using UnityEngine;
using UnityEngine.UI;

// Require these components when using this script
[RequireComponent (typeof (FPSController))]
public class FPSInputController : MonoBehaviour
{
	private GunHanddle gunHanddle;
	public TouchScreenVal touchShoot; 
	public TouchScreenVal touchZoom; 
	public Texture2D ImgButton; 
	public float TouchSensMult = 0.05f;
	/// <summary>
	/// Reference resolution for the ratios; a 1920x1200 screen gives rx and ry of 1.5.
	/// </summary>
	private float native_width=1280;
	private float native_height=800;
	public Slider zoom_slider;
	private InGameGUI gui_script;
	private store store_script;
	/// <summary>
	/// Remembers which side of 0.05 the slider was on, so fade_in fires once per crossing, not
	/// every frame.
	/// </summary>
	private bool called;
	
	private float rx;
	private float ry;

	public GUIStyle zoom_btn;
	public Rect zoom_btnR;
	
	public GUIStyle shoot_btn;
	public Rect shoot_btnR;

	void Start(){
		Screen.lockCursor = false;
		gui_script=GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
		store_script=GameObject.FindGameObjectWithTag("ingamegui").GetComponent<store>();
		//getting the screen size
		rx=Screen.width / native_width; //Calculating ratio
		ry=Screen.height / native_height; //Calculating ratio
	}

	void Awake()
	{
		gunHanddle = GetComponent<GunHanddle>();
	}

	void Update()
	{
		// Any other mode skips the slider check.
		if(gui_script.Mode!=0)
			return;
				
		if(zoom_slider.value>=0.05f && !called){
			GameObject.FindGameObjectWithTag("fade").SendMessage("fade_in");
			called=true;
		}else if(zoom_slider.value<0.05f && called){
			GameObject.FindGameObjectWithTag("fade").SendMessage("fade_in");
			called=false;
		}
	}

	
	public void shoot_pressed(){
		gunHanddle.Shoot();
	}
	
	public void zoom_pressed(){
		gunHanddle.Zoom();
		//sound feedback
		if(GameObject.FindGameObjectWithTag("interactive_sound")!=null)
			GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_zoom_pressed_sound");
	}

}
