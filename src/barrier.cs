/*
 * Tracks hit points that Damage reduces while jolting the camera; once life reaches zero or below,
 * it spawns an explosion and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class barrier : MonoBehaviour {
	public int life;
	public Transform explosionPrefab;	
	private cameraMovement cam;
	
	public barrier () {
		life = 1000;
	}
	
	public void Awake () {
		cam = GameObject.Find("cameraPivot").GetComponent(typeof(cameraMovement)) as cameraMovement;
	}
	
	public void Damage(float damage) {
		life = (int)(life - damage);
		// A 500-point hit adds 3 to shake.
		cam.shake += damage * 0.006f;
		if (life <= 0) {
			Explode();
		}
	}
	
	public void Explode() {
		Instantiate(explosionPrefab, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
