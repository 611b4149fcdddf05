/*
 * Grows a piercing beam along local z at 1500 units per second up to length, thickens it with
 * charge and destroys it after life seconds. On the frame the beam overshoots length, it clamps
 * and sets shakeCamera's go flag.
 */
using UnityEngine;

[System.Serializable]
public class piercingShot : MonoBehaviour {
	public float life = 0.5f;
	public float damage = 10f;
	public float charge = 1f;
	public float length = 100;
	
	private float currentLength = 10;
	
	private Transform tForm;

	public void Awake() {
		tForm = transform;
	}
	
	public void Start () {
		damage *= charge;
	}
	
	public void Update () {
		if (life > 0) {
			life -= Time.deltaTime;
		} else {
			Destroy(gameObject);
		}
		
		if (currentLength < length) {
			currentLength += 1500 * Time.deltaTime;
		}
		
		if (currentLength > length) {
			currentLength = length;
			(tForm.GetComponent(typeof(shakeCamera)) as shakeCamera).go = true;
		}
		
		tForm.localScale = new Vector3(1 + 0.15f * charge, 1 + 0.15f * charge, currentLength);
	}
}
