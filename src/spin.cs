/*
 * Rotates the object each frame by pitch, yaw and roll degrees per second around its own local
 * axes. The rates are scaled by Time.deltaTime, so the turning speed does not depend on frame
 * rate.
 */
using UnityEngine;

public class spin : MonoBehaviour {
	//local transform to act on
	private Transform tform;
	public float pitch;
	public float yaw;
	public float roll;
	public bool local = true;
	
	private Vector3 rot;
	// Use this for initialization
	public virtual void Awake () 
	{
		tform = transform;
		rot = tform.rotation.eulerAngles;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		tform.Rotate(pitch * Time.deltaTime, yaw*Time.deltaTime, roll*Time.deltaTime);
	}
}
