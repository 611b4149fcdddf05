/*
 * Fires a shot whose damage, mass, speed and size grow with charge, then applies damage on
 * collision according to the target's tag. The collision handler is a coroutine that branches on
 * excessDamage: zero or above explodes the shot, from -100 to below zero destroys it silently, and
 * lower values stop it for a frame, relaunch it and reduce its damage.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class regularShot : MonoBehaviour {
	private Transform tForm;
	public float damage = 10f;
	public float charge;
	public Transform explosionPrefab;
	public float projectileSpeed = 6000;
	
	public void Start () {
		tForm = transform;
		// With charge 1, damage and mass double; because the impulse includes mass, the speed at
		// the default 6000 is (0.8+0.5)*6000 = 7800.
		damage *= 1 + charge;
		tForm.rigidbody.mass *= 1 + charge;
		tForm.rigidbody.AddRelativeForce(0, 0, (0.8f + charge * 0.5f) * projectileSpeed * tForm.rigidbody.mass, ForceMode.Impulse);
		float scale = 1 + charge/8;
		tForm.localScale = new Vector3(scale, scale, scale);
	}
	
	public IEnumerator OnCollisionEnter(Collision collision) {	
		float excessDamage = 0;
		
		switch(collision.gameObject.tag) {
		case "small enemy":
			excessDamage = (collision.gameObject.GetComponent(typeof(enemyController)) as enemyController).Hurt(damage);
			break;
		case "obstacle":
			obstacle obstacle = collision.gameObject.GetComponent(typeof(obstacle)) as obstacle;
			obstacle.life = (int)(obstacle.life - damage);
			// The push on the obstacle scales with the shot's velocity and damage, applied at the
			// shot's position.
			obstacle.rigidbody.AddForceAtPosition(tForm.rigidbody.velocity * damage * 0.075f, tForm.position, ForceMode.Impulse);
			break;
		case "target":
			(collision.gameObject.transform.parent.parent.GetComponent(typeof(tutorialTarget)) as tutorialTarget).Hit(damage);
			break;
		case "boulder":
			(collision.gameObject.GetComponent(typeof(boulder)) as boulder).life = (int)((collision.gameObject.GetComponent(typeof(boulder)) as boulder).life - damage);
			break;
		case "crane":
			(collision.gameObject.GetComponent(typeof(crane)) as crane).Hit(damage);
			break;
		case "projectile":
			// A value of -1 makes shots that hit each other vanish without an explosion.
			excessDamage = -1;
			break;
		default:
			break;
		}
		
		if (excessDamage >= 0) {
			Explode();
		} else if (excessDamage >= -100) {
			Destroy(gameObject);
		} else {
			rigidbody.velocity = Vector3.zero;
			yield return null;
			tForm.rigidbody.AddRelativeForce(0, 0, (0.8f + charge * 0.5f) * projectileSpeed * tForm.rigidbody.mass, ForceMode.Impulse);
			// excessDamage is below -100 here, so adding it lowers damage by more than 100.
			damage += excessDamage;
		}
	}
	
	public void OnTriggerEnter(Collider collision) {
		if (collision.gameObject.tag == "upgrade") {
			(collision.gameObject.GetComponent(typeof(upgrade)) as upgrade).StartCoroutine((collision.gameObject.GetComponent(typeof(upgrade)) as upgrade).OfferUpgrade());
			Explode();
		}
	}
	
	public void Explode() {
	// Instantiate the projectile at the position and rotation of this transform
		Instantiate(explosionPrefab, tForm.position, tForm.rotation);
		Destroy (gameObject);
	}
}
