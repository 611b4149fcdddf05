/*
 * Shows a floating combo label such as "COMBO3" above the object it is attached to, with a sound
 * picked by the count. Awake picks a skin and label width from the screen height. Initialize must
 * then be called to place the label and start the sound. FixedUpdate lifts the label each physics
 * step, and OnGUI draws it until the gameObject destroys itself 1.5 seconds after Initialize.
 */
using UnityEngine;

public class pointsGui : MonoBehaviour 
{
	private GUISkin guiSkin;
	public GUISkin skinIPHONE;
	public GUISkin skinMEDIUM;
	public GUISkin skinIPHONE4;
	public GUISkin skinIPAD;
	
	public string text = "COMBO";
	public int count = 1;
	private Vector3 location;
	private float expiry;
	
	private int width;
	public AudioClip[] sounds;
	
	// Use this for initialization
	public virtual void Awake() 
	{
		useGUILayout = false;
		// there are five resolutions we care about.
		// 320x480, iphone, iphone 3g                        480
		// 640x960, iphone 4										992
		// 640x1136, iphone 5,                       1136
		// 768x1024, ipad 8                          1024
		// 768x1024, ipad 3                          1024
		if (Screen.height < 640)
		{
			guiSkin = skinIPHONE;
			// width is the label box width in pixels, and Initialize also uses it to centre the
			// label and to lift it above the object.
			width = 60;
		}
		else if (Screen.height < 880)
		{
			guiSkin = skinMEDIUM;
			width = 85;
		}
		else if (Screen.height < 992)
		{
			guiSkin = skinIPHONE4;
			width = 115;
		}
		else
		{
			guiSkin = skinIPAD;
			width = 115;
		}                                       
	}
	
	public virtual void Initialize(int cnt, int max) 
	{
		count = cnt;
		
		// spawn roughly above the gameObject this script is attached to
		// spawn at a more reasonable place than the center of the enemy
		location = Camera.main.WorldToScreenPoint(transform.position);
		// Centres the label on the object and keeps it on screen; with width 60 and a Screen.width
		// of 320, x stays within 0 to 260.
		location.x = Mathf.Clamp(location.x - width/2, 0, Screen.width-width);
		location.y = location.y + width * 0.8f;
		
		expiry = Time.time + 1.5f;
		
		// Mathf.Repeat wraps the count over max clips: with max 3, counts 1, 2, 3 and 4 play
		// sounds 0, 1, 2 and 0, so sounds needs at least max entries.
		audio.clip = sounds[(int)Mathf.Repeat(count - 1, max)];
		audio.Play();
	}
	
	
	public virtual void FixedUpdate() 
	{
		location.y = location.y + 0.5f;
	}
	
	public virtual void OnGUI() 
	{
		GUI.skin = guiSkin;
		// Screen points count y up from the bottom while GUI rects count down from the top, hence
		// Screen.height minus location.y.
		GUI.Label(new Rect(location.x, Screen.height - location.y, width, 50), text + count);
		
		if(Time.time > expiry)
			Destroy(this.gameObject);
		
	}
}
