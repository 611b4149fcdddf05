/*
 * Launches a charged bomb whose damage and launch impulse scale with charge. Any collision, or
 * entering an upgrade trigger (which also starts the upgrade's offer coroutine), replaces the bomb
 * with an explosion effect and a blast that carries its damage.
 */
using UnityEngine;

[System.Serializable]
public class explosiveShot : MonoBehaviour {
	public float damage = 10f;
	public float charge = 1f;
	public float exitSpeed = 100;
	public Transform explosionPrefab;
	public Transform blastPrefab;
	
	public void Awake () {
		//Adds spin to it because that's how bombs do
		rigidbody.AddRelativeTorque(0f, 0f, 1000f);
	}
	
	public void Start () {
		damage *= charge;
		// The impulse is multiplied by mass, so the launch speed is charge times exitSpeed
		// whatever the mass.
		transform.rigidbody.AddRelativeForce(0, 0, charge * exitSpeed * transform.rigidbody.mass, ForceMode.Impulse);
	}
	
	public void OnCollisionEnter(Collision collision) {
		Explode();
	}
	
	public void OnTriggerEnter(Collider collision) {	
		if (collision.gameObject.tag == "upgrade") {
			(collision.gameObject.GetComponent(typeof(upgrade)) as upgrade).StartCoroutine((collision.gameObject.GetComponent(typeof(upgrade)) as upgrade).OfferUpgrade());
			Explode();
		}
	}
	
	public void Explode() {
	// Instantiate the projectile at the position and rotation of this transform
		Instantiate(explosionPrefab, transform.position, transform.rotation);
		Transform blast = Instantiate(blastPrefab, transform.position, Quaternion.identity) as Transform;
		explosiveBlast clone = blast.GetComponent(typeof(explosiveBlast)) as explosiveBlast;
		clone.damage = damage;
		// Blast size grows by a tenth of the damage: 30 damage adds 3.
		clone.size = (int)(clone.size + damage / 10);
		Destroy (gameObject);
	}
}
