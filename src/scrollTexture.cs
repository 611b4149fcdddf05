/*
 * Scrolls the first material's main texture by speedX and speedY at most once every 0.02 seconds.
 * Each offset wraps back by 1 once it passes 1, so the values stay small while the texture repeats
 * seamlessly.
 */
using UnityEngine;

public class scrollTexture : MonoBehaviour {
	
	
	private float nextFrame;
	private float offsetX;
	private float offsetY;
	public float speedX;
	public float speedY = 0.004f;
	
	// Update is called once per frame
	public virtual void Update () 
	{
		renderer.materials[0].SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
		
		if(Time.time > nextFrame)
		{
			offsetX += speedX;
			offsetY += speedY;
			nextFrame = Time.time + 0.02f;
		}
		
		if(offsetX > 1)
			offsetX--;
		if(offsetY > 1)
			offsetY--;
		
	}
}
