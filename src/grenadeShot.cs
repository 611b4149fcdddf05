/*
 * Lobs a grenade whose range comes from a distance passed to SetDistance before Start runs. It
 * explodes only on touching ground-tagged objects or an upgrade trigger, leaving a blast that
 * carries its damage.
 */
using UnityEngine;

[System.Serializable]
public class grenadeShot : MonoBehaviour {
	public float damage = 10f;
	public float charge = 1f;
	public Transform explosionPrefab;
	public float distanceTuning = 1.5f;
	public Transform blastPrefab;
	
	private float distance = 0f;
	
	public void SetDistance (float dist) {
		distance = dist;
	}
	
	public void Start () {
		damage *= charge;
		// Mass grows with charge, but the forward impulse is also multiplied by mass, so forward
		// speed stays distance times distanceTuning; the fixed upward impulse of 100 gives heavier
		// grenades less lift.
		transform.rigidbody.mass *= charge;
		transform.rigidbody.AddRelativeForce(0, 100, distance * distanceTuning * transform.rigidbody.mass, ForceMode.Impulse);
		transform.rigidbody.AddRelativeTorque(4000, 0, 0, ForceMode.Impulse);
	}
	
	public void OnCollisionEnter(Collision collision) {	
		if (collision.gameObject.tag == "ground"){
		Explode();
	}
	}
	
	
	
	public void OnTriggerEnter(Collider collision) {
		if (collision.gameObject.tag == "upgrade") {
			(collision.gameObject.GetComponent(typeof(upgrade)) as upgrade).StartCoroutine((collision.gameObject.GetComponent(typeof(upgrade)) as upgrade).OfferUpgrade());
			Explode();
		}
	}
	
	public void Explode() {
		Instantiate(explosionPrefab, transform.position, transform.rotation);
		Transform blast = Instantiate(blastPrefab, transform.position, Quaternion.identity) as Transform;
		explosiveBlast clone = blast.GetComponent(typeof(explosiveBlast)) as explosiveBlast;
		clone.damage = damage;
		clone.size = (int)(clone.size + damage / 10);
		Destroy (gameObject);
	}
}
