/*
 * Draws a centred square image, 80% of the screen width on each side, for four seconds or until
 * the mouse button is down, then destroys its gameObject.
 */
using UnityEngine;

public class objective : MonoBehaviour {	
	public Texture2D image = null;
	private float endTime = 0;
	// Use this for initialization
	public virtual void Awake () 
	{
		 endTime = Time.time + 4;
	}
	
	public virtual void OnGUI () 
	{
		GUI.DrawTexture(new Rect(Screen.width * 0.1f, Screen.height/2 - (Screen.width * 0.4f), Screen.width * 0.8f, Screen.width * 0.8f), image);
		
		
		// exit if... anything
		if(Input.GetMouseButton(0))
			endTime = 0;
		
		if(Time.time > endTime)
		{
			// destroy the objective panel
			Destroy(this.gameObject);
		}
	}
}
