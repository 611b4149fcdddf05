/*
 * A crane that spins when hit: piercing shots and explosive blasts entering its trigger add spin
 * in proportion to their damage. FixedUpdate turns the body by the spin each physics step while
 * the spin decays 0.5% per step. Update tilts the claw with the spin, caps spin at 12, and enables
 * the claw's collider only above 3.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class crane : MonoBehaviour {
	
	private  Transform body;
	private  Transform claw;
	private float spinSpeed = 0;
	
	private  Rigidbody rBody;
	private float spinSpeedMultiplier = 0.005f;
	private float driftCorrection = 0;
	
	
	public virtual void Awake () {
		rBody = rigidbody;
		body = transform;
		claw = rBody.transform.Find("Claw");
	}

	public virtual void FixedUpdate () {
		spinSpeed *= 0.995f;
		Quaternion newRotation = Quaternion.Euler ( 0, this.transform.rotation.eulerAngles.y + spinSpeed , 0);
		rBody.MoveRotation(newRotation);
	}
	
	public virtual void Update () {
		claw.localRotation = Quaternion.RotateTowards(claw.localRotation, Quaternion.Euler(-spinSpeed*8,0,0) , 0.1f);
		if(spinSpeed > 12) spinSpeed = 12;
		if(spinSpeed > 3) claw.collider.enabled = true;
		else claw.collider.enabled = false;
		
		if(Time.time > driftCorrection) {
			driftCorrection = Time.time + 1;
			// Once a second the body is put back at local height 3, undoing any drift.
			body.localPosition = new Vector3(0,3,0);
		}
		
	}
	
	public virtual void Hit (float damage) {
		spinSpeed += damage * 0.02f ;
		
	}
	
	/// <summary>
	/// Each call cuts spin by a quarter and returns 50 times what remains; spin 8 becomes 6 and
	/// returns 300.
	/// </summary>
	public virtual float GetDamage () {
		spinSpeed *= 0.75f;
		return spinSpeed * 50;
	
	}
	
	
	public virtual void OnTriggerEnter (Collider collision){
		switch (collision.gameObject.tag) {
			case "pierce shot":
				Hit(collision.gameObject.GetComponent<piercingShot>().damage);
				break;
			case "explosive blast":
				Hit(collision.gameObject.GetComponent<explosiveBlast>().damage);
				break;
			default:
				break;
			
			}
	}
}
