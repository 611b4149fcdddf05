/*
 * Rolls a boulder. Each frame its mesh spins while the body turns toward an elbow object, and
 * after it passes an exit trigger it turns toward the cannon instead. Collisions set the life of
 * small enemies and the cannon to zero and damage a back wall, and projectile triggers drain the
 * boulder's own life. Update checks that life, so at zero or below it spawns an explosion and
 * three pieces, enables the elbow's collider and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class boulder : MonoBehaviour {
	private Transform mesh;
	private bool turned = false; //Says whether or not boulder will now turn towards cannon
	private Transform tForm;
	private Transform cann;
	private bool rolling = true;
	private Transform elbow;
	public int life = 1000;
	public Transform explosion;
	public Transform pieces;
	
	public void Awake () {
		tForm = transform;
		mesh = tForm.Find("Mesh");
		cann = GameObject.FindWithTag("cannon").transform;
		elbow = GameObject.Find("boulderElbow").transform;
	}
	
	public void Update () {
		if (rolling) {
			mesh.Rotate(new Vector3(40 * Time.deltaTime, 0, 0));
		}
		// yRot stays 0 if the elbow is gone before turning, so the boulder then heads toward world
		// yaw 0.
		float yRot = 0;
		if (!turned) {
			if (elbow != null) {
				yRot = Quaternion.LookRotation(elbow.position - tForm.position).eulerAngles.y;
			}
		} else yRot = Quaternion.LookRotation(cann.position - tForm.position).eulerAngles.y;
		
		// RotateTowards caps turning at 10 degrees per second, so the boulder swings gradually
		// instead of snapping.
		rigidbody.MoveRotation(Quaternion.RotateTowards(tForm.rotation, Quaternion.Euler(0, yRot, 0), 10*Time.deltaTime));
		
		if (life <= 0) {
			Instantiate(explosion, tForm.position, Quaternion.identity);
			Instantiate(pieces, tForm.position + new Vector3(0, 5, -10), Quaternion.LookRotation(new Vector3(0, 0, -1)));
			Instantiate(pieces, tForm.position + new Vector3(-6, 0, 6), Quaternion.LookRotation(new Vector3(-0.6f, 0, 0.6f)));
			Instantiate(pieces, tForm.position + new Vector3(-6, 0, 6), Quaternion.LookRotation(new Vector3(0.6f, 0, 0.6f)));
			elbow.collider.enabled = true;
			Destroy(gameObject);
		}		
	}
	
	public void OnCollisionEnter (Collision collision) {
		switch(collision.gameObject.tag) {
		case "small enemy":
			(collision.gameObject.GetComponent(typeof(enemyController)) as enemyController).life = 0;
			break;
		case "cannon":
			(collision.gameObject.GetComponent(typeof(cannon)) as cannon).life = 0;
			rolling = false;
			// Only the forward component of the constant force is zeroed, so the boulder stops
			// pushing ahead while other components remain.
			Vector3 relativeForce = tForm.constantForce.relativeForce;
			relativeForce.z = 0;
			tForm.constantForce.relativeForce = relativeForce;
			audio.Stop();
			break;
		case "backwall":
			(collision.gameObject.GetComponent(typeof(barrier)) as barrier).Damage(500);
			break;
		default:
			break;
		}
	}	
	
	public void OnTriggerEnter(Collider collision) {
		switch(collision.gameObject.tag) {
		case "exit":
			turned = true;
			// Disabling the exit trigger keeps it from firing again.
			collision.gameObject.collider.enabled = false;
			break;
		case "pierce shot":
			life = (int)(life - (collision.gameObject.GetComponent(typeof(piercingShot)) as piercingShot).damage);
			break;
		case "nuke":
			life = (int)(life - (collision.gameObject.GetComponent(typeof(nuke)) as nuke).GetDamage());
			tForm.rigidbody.velocity = Vector3.zero;
			break;
		case "explosive blast":
			life = (int)(life - (collision.gameObject.GetComponent(typeof(explosiveBlast)) as explosiveBlast).damage);
			break;
		default:
			break;
		}
	}
}
