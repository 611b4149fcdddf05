/*
 * Fades a logo in and out over a background, then enables the menu and fades a black overlay away
 * before destroying itself. While started is set, Update raises fader toward 1. Once one second
 * plus times[index] has passed, or the mouse is down, Update lowers fader to 0 and then advances
 * index. OnGUI uses fader as the logo brightness at index 0 and as the overlay alpha at index 1.
 * If scene time is already past 6 seconds, Awake shows the menu and removes the splash.
 */
using UnityEngine;

public class splashScreenFader : MonoBehaviour 
{
	public Texture2D background = null;
	public Texture2D logo = null;
	public Texture2D blackTex = null;
	public float[] times;
	public Transform menu = null;
	public GUIStyle guiStyle = null;
	
	private float nextChange = 0;
	private float fader = 0;
	private bool started = true;
	
	
	private int index = 0;
	
	// Use this for initialization
	public virtual void Awake () 
	{
		if(Time.time > 6)
		{
			menu.gameObject.active = true;
			Destroy(this.gameObject);
		}
		
		
		Time.timeScale = 1;
		guiStyle.normal.background = background;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		nextChange = Time.time + 1 + times[0];
	
		// if music play state was saved, load it.
		if(PlayerPrefs.HasKey("music"))
		{
			// A saved "music" value of 0 mutes the object named backgroundMusic.
			if(PlayerPrefs.GetInt("music") == 0)
				((AudioSource)GameObject.Find("backgroundMusic").GetComponent(typeof(AudioSource))).mute = true;
		}
	
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// if we started, then we can do feedin
		if(started && fader < 1)
			fader += Time.deltaTime;
		
		// if it's time to change, or we have a mouse input we can forget doing everything else
		if(Time.time > nextChange || Input.GetMouseButton(0))
		{
			started = false;
		}
			
		// if we are done with our fadein, that means we can continue ionto the next bit
		if(!started)
		{
			// Fading out starts as soon as the mouse is held, so a tap skips the rest of the hold
			// time.
			fader -= Time.deltaTime;
			if(fader <= 0)
			{
				started = true;
				index++;
				
				// if we're over the top, we're done
				if(index >= 2)
					Destroy(this.gameObject);
				
				// if we're on 1 we're showing the start menu.
				else if(index >= 1)
				{
					menu.gameObject.active = true;
					guiStyle.normal.background = blackTex;
					// Setting nextChange to the current time makes the black overlay start fading
					// out on the next frame with no hold.
					nextChange = Time.time;
					fader = 1;
				}
				// otherwise we're a menu transition.
				else
				{
					guiStyle.normal.background = background;
					nextChange = Time.time + 1 + times[index];
				}
			}
		}
	}
	
	public virtual void OnGUI () 
	{
		GUI.depth = 0;
		if(index < 1)
		{
			// fader goes from 0 to 1, so the logo rises from black to full colour and falls back.
			GUI.color = new Color(fader, fader, fader);
			GUI.Box(new Rect(0,0,Screen.width, Screen.height), logo, guiStyle);
		}
		else
		{
			GUI.backgroundColor = new Color(0.5f, 0.5f, 0.5f, fader);
			GUI.Box(new Rect(0,0,Screen.width, Screen.height), "", guiStyle);
		}
	}
}
