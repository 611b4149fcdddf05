using UnityEngine;

[System.Serializable]
public class nuke : MonoBehaviour {
	public int size = 300;													//cloud "Radius", multiplied by 20
	private float life = 4f;												//How long the cloud grows and deals damage (then there's an extra 5 seconds before it is removed)
	public float Initialdamage =1000f;										//Damage is stored and taken away from things
	private float damage;
	
	private Transform tForm;

	
	//Texture stuff
	public Texture2D whiteTex;
	private float flash;													//for flashing function
	private bool decaying;													//for flashing function
	public float texScrollSpeed = 0.5f;										//for ufo effect
	private float texOffset;												//for ufo effect
	
	private float expiry;													//When does the damage stop coming from the damagin BIT in the middle of the bomb cloud? This var will help
	
	public void Start() {
		expiry = Time.time + life;
		tForm = transform;
	}
	
	public void Update() {
		
		
		//Cloud making
		float tunedSize = size * Mathf.Pow((1.15f - Mathf.Max(expiry - Time.time, 0) / (life )),2);			//Determines the projectile bomb "radius"
		tForm.localScale = new Vector3(tunedSize*20, 50, tunedSize*20);							// Sets the scale/expansion equal to to this function ^
		
		//Alpha after a set time
		if (Time.time > expiry - 1.5f) {										//AT one point near the end of the lifetime,
			float decayCoefficient = (expiry - Time.time) * 0.667f;
			renderer.material.color = new Color(decayCoefficient, decayCoefficient, decayCoefficient, 1);		//this decays all the rendered color.
		}
		
		//flashing stuff
		if (!decaying) {
			flash += 2000 * Time.deltaTime;
			if (flash > 255) {
				flash = 255;
				decaying = true;
			}
		} else {
			flash -= 180 * Time.deltaTime;
			if (flash < 0 ) flash = 0;
		}
		
		//do scrolltexture thing
		texOffset += texScrollSpeed * Time.deltaTime;
		if (texOffset > 1) texOffset = 0;
		
		Vector2 textureOffset = renderer.material.mainTextureOffset;
		textureOffset.y = texOffset;
		renderer.material.mainTextureOffset = textureOffset;
		
	
		
		damage = Initialdamage * (expiry - Time.time) / life;
	}
	
	public float GetDamage() {
		return damage;
	}
	
	public void OnGUI() {
		GUI.color = new Color(255, 255, 255, flash/255);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), whiteTex);
	}
	
	
	
	public void LateUpdate() {
		if (Time.time > expiry) {
			collider.enabled = false;
		}
		if (Time.time > (expiry + 5)) {
			Destroy(gameObject);						//Deletes the culled nuke object.
		}	
	}
}
