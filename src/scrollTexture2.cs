/*
 * Scrolls the first material's main texture vertically by 0.006 at most once every 0.02 seconds,
 * resetting the offset to 0 once it passes 1.
 */
using UnityEngine;

public class scrollTexture2 : MonoBehaviour {
	
	private int frames = 32;
	private float nextFrame;
	private float offset = 0;
	
	// Update is called once per frame
	public virtual void Update () 
	{
		renderer.materials[0].SetTextureOffset("_MainTex", new Vector2(0,offset));
		
		if(nextFrame < Time.time)
		{
			offset += 0.006f;
			nextFrame = Time.time + 0.02f;
		}
		
		if(offset > 1)
			offset = 0;
		
	}
}
