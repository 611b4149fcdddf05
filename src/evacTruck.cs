/*
 * An evacuation truck and trailer that stay still until Evacuate is called, then follow a
 * truckCourse's checkpoints. Update drives them, and FixedUpdate turns the truck toward the next
 * checkpoint at a fixed 30 degrees per second. At zero life both are destroyed with GameOver(1);
 * after the last checkpoint both are removed with TruckHasLeft.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
//For the evac truck mission. Implements evac truck behavior.
[Serializable]
public class evacTruck : MonoBehaviour{
	private  Transform tForm;
	private ConstantForce cForce;
	public  Transform trailer;
	private levelStatus levelStats;
	
	private bool evacuating = false;
	public Transform course;	//course to follow
	private truckCourse courseScript;
	public int courseIndex = 0;
	private Vector3 nextCheckpoint;
	private  Transform lastCheckpoint = null;
	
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
		// The trailer must stop being kinematic as well, or it would not move with the truck.
		trailer.rigidbody.isKinematic = false;
		nextCheckpoint = courseScript.checkpoints[courseIndex].transform.position;
	}
	
	public virtual bool IsEvacuating () {
		return evacuating;
	}
	
	public virtual void Update () {
			if(evacuating) {
				// A strong forward force brings the truck up to speed 8, and above that a small
				// one keeps it there.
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
			//explode if destroyed.
			if(life<=0) {
				Instantiate(explosionPrefab, tForm.position, Quaternion.identity);
				levelStats.GameOver(1);
				Destroy(trailer.gameObject);
				Destroy(gameObject);
				
			}
		}
		//Turns the truck towards its next course checkpoint.
	public virtual void FixedUpdate () {
		if(evacuating) {
			Vector3 local = nextCheckpoint - tForm.position;
			Vector3 heading = new Vector3(local.x, 0, local.z);
			Quaternion rotation = Quaternion.LookRotation(heading);
			rigidbody.MoveRotation(Quaternion.RotateTowards(tForm.rotation, rotation, 30*Time.deltaTime)   );
	}
		}
	//When it reaches a checkpoint, set the next one to aim for.
		public virtual void OnTriggerEnter(Collider collision) {
		// Remembering the last checkpoint means repeated entries into the same checkpoint advance
		// the index only once.
		if (collision.gameObject.tag == "evacCheckpoint" && collision.gameObject.transform != lastCheckpoint) {
			lastCheckpoint = collision.gameObject.transform;
			courseIndex++;
			
			if(courseIndex < courseScript.checkpoints.Length)
				nextCheckpoint = courseScript.checkpoints[courseIndex].transform.position;
			else {
				levelStats.TruckHasLeft();
				Destroy(trailer.gameObject);
				Destroy(gameObject);
				
			}
		}
	}
}
