/*
 * Plays a horizontal sprite strip of frames cells: it scales the texture to one cell and steps the
 * offset by one cell every 1/speed seconds. With frames set to 4, the offset runs 0, 0.25, 0.5 and
 * 0.75, then resets to 0 once it passes 0.75.
 */
using UnityEngine;

public class animateProjectile : MonoBehaviour {
	
	public float frames = 4;
	public float speed = 1;
	
	private float nextFrame;
	private float offset;
	
	public virtual void Start () 
	{
		// set the scale to be correct
		renderer.materials[0].SetTextureScale("_MainTex", new Vector2(1/frames, 1));
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		renderer.materials[0].SetTextureOffset("_MainTex", new Vector2(offset, 0));
		
		if(nextFrame < Time.time)
		{
			offset += 1/frames;
			nextFrame = Time.time + 1/speed;
		}
		
		if(offset > 1/frames*(frames-1))
			offset = 0;
		
	}
}
