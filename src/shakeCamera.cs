/*
 * Adds strength times 0.01 to the shake of the cameraMovement on cameraPivot once, on the first
 * Update while go is set.
 */
using UnityEngine;

public class shakeCamera : MonoBehaviour {
	public float strength = 1;
	public bool go = true;
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if(go)
		{
			(GameObject.Find("cameraPivot").GetComponent(typeof(cameraMovement)) as cameraMovement).shake += strength*0.01f;
			go = false;
		}
	}
}
