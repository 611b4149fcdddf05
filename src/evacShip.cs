/*
 * An evacuation ship that starts on its own once the level has run exitTime seconds and then
 * follows the checkpoints of a truckCourse. While evacuating, Update pushes hard below speed 8 and
 * gently above it. FixedUpdate steers toward the next checkpoint with a turn rate that ramps up.
 * Each checkpoint trigger advances the index, and passing the last one reports TruckHasLeft and
 * removes the ship. At zero life it explodes, calls GameOver(2) and is sent tumbling down by
 * forces.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

	//the evacuation ship at the end of the game. It moves along a predetermined course.
[Serializable]
public class evacShip : MonoBehaviour {
	
	private  Transform tForm;
	private  ConstantForce cForce;
	private levelStatus levelStats;
	
	private float rotateSpeed;
	public float exitTime = 120;	//when will the ship spool up and leave?
	private  bool evacuating = false;
	public Transform course;
	private truckCourse courseScript;
	public int courseIndex = 0;
	
	
	private  Vector3 nextCheckpoint;
	
	public float life = 500;
	public Transform explosionPrefab;
	
	public virtual void Awake () {
		tForm = transform;
		cForce = tForm.constantForce;
		
		courseScript = course.GetComponent<truckCourse>();
		levelStats = GameObject.FindWithTag("levelStatus").GetComponent<levelStatus>();
	}
	
	public virtual void Evacuate () {
		evacuating = true;
		audio.Play();
		tForm.rigidbody.isKinematic = false;
		// The course must hold a checkpoint at courseIndex when this runs.
		nextCheckpoint = courseScript.checkpoints[courseIndex].transform.position;
		
	}
	
	public virtual bool IsEvacuating () {
		return evacuating;
	}
	
	public virtual void Update () {
		if(!evacuating && Time.timeSinceLevelLoad > exitTime)
			Evacuate();
		
		
		//keep the ship near its maximum speed.
		if(evacuating) {
			if(rigidbody.velocity.magnitude < 8){
				Vector3 relativeForce = cForce.relativeForce;
				relativeForce.z = 2000;
				cForce.relativeForce = relativeForce;
			}
			else {
				Vector3 relativeForce = cForce.relativeForce;
				relativeForce.z = 200;
				cForce.relativeForce = relativeForce;
			}
			
		}
		
		if(life<=0) {
			// The torque is zero until the crash forces are set, so the explosion and GameOver run
			// once.
			if(cForce.relativeTorque.z ==  0) {
			Instantiate(explosionPrefab, tForm.position, Quaternion.identity);
			levelStats.GameOver(2);
			
			rigidbody.constraints = RigidbodyConstraints.None;
			Vector3 torque = cForce.relativeTorque;
			torque.z = -30000;
			torque.x = -30000;
			cForce.relativeTorque = torque;
			Vector3 fall = cForce.force;
			fall.y = -3000;
			cForce.force = fall;
			tForm.rigidbody.isKinematic = false;
			}
		}
		
		
	}
	
	//Turns the ship towards its next course checkpoint.
	public virtual void FixedUpdate () {
		if(evacuating) {
			// The turn rate rises by 0.02 per physics step to about 2.5 degrees per second, so the
			// ship starts turning slowly.
			if(rotateSpeed < 2.5f)rotateSpeed += 0.02f;
			Vector3 local = nextCheckpoint - tForm.position;
			Vector3 heading = new Vector3(local.x, 0, local.z);
			Quaternion rotation = Quaternion.LookRotation(heading);
			rigidbody.MoveRotation(Quaternion.RotateTowards(tForm.rotation, rotation, rotateSpeed*Time.deltaTime)   );
	}
		}
		public virtual void OnTriggerEnter(Collider collision) {
		if (collision.gameObject.tag == "evacCheckpoint") {
			courseIndex++;
			if(courseIndex < courseScript.checkpoints.Length)
				nextCheckpoint = courseScript.checkpoints[courseIndex].transform.position;
			else {
				levelStats.TruckHasLeft();
				Destroy(gameObject);
			}
		}
	}
}
