/*
 * Draws one full-screen texture and, after 0.1 seconds of game time, loads the scene in
 * globals.nextLevel.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class loading : MonoBehaviour
{	
	public Texture2D q;
	

public virtual void  OnGUI (){
	
	GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), q);
	
	//Load next level
	if(Time.time > 0.1f)
		Application.LoadLevel(globals.nextLevel);
}

public virtual void Main (){}
}
