using UnityEngine;

[System.Serializable]
public class explosiveBlast : MonoBehaviour {

	public int size = 40;
	private float life = 0.5f;
	public float damage = 10f;	//Damage is stored and taken away from things
	
	private Transform tForm;

	private float expiry;
	
	//This blast does the actual killing part (scaling and deleting).
	
	public void Start() {
		expiry = Time.time + life;
		tForm = transform;
	}
	
	public void Update() {
		float tunedSize = size * (1 - (expiry - Time.time) / life);			//Determines the projectile bomb "radius"
		tForm.localScale = new Vector3(tunedSize, tunedSize, tunedSize);	// Sets the scale/expansion equal to to this function ^
		
		if (Time.time > expiry - 0.2f) {									//AT one point near the end of the lifetime,
			float decayCoefficient = (expiry - Time.time) * 5;
			renderer.material.color = new Color(decayCoefficient, decayCoefficient, decayCoefficient, 1);		//this decays all the rendered color.
		}
	}
	
	public void LateUpdate() {
		if (Time.time > expiry) {
			Destroy(gameObject);						//Deletes the culled blast object.
		}	
	}
}
