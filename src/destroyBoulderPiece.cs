/*
 * Removes the piece four seconds after it is created, and plays its animation clip at a random
 * speed between 0.4 and 0.9.
 */
using UnityEngine;

public class destroyBoulderPiece : MonoBehaviour {
	private float expiry;
	
	// Use this for initialization
	public virtual void Awake () 
	{
		expiry = Time.time + 4.0f;
		
		animation["Take 001"].speed = 0.4f + Random.value * 0.5f;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(Time.time > expiry)
		{
			Destroy(this.gameObject);
		}
	}
}
