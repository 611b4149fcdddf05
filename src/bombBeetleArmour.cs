/*
 * Swaps the armour material every frame based on the life of the enemyController two levels up the
 * hierarchy: below 101 it shows the unshielded material, otherwise the shielded one.
 */
using UnityEngine;

public class bombBeetleArmour : MonoBehaviour {
	private enemyController eController;
	private Transform armorTform;
	
	private float stage1Life = 101;
	private float stage2Life = 201;
	
	public Material materialNoShield;
	public Material materialShield;
	
	// Use this for initialization
	public virtual void Awake () {
		// The armour must sit two levels below the object that carries enemyController.
		eController = transform.parent.parent.GetComponent(typeof(enemyController)) as enemyController;
		armorTform = transform;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(eController.life < stage1Life)
			armorTform.renderer.material = materialNoShield;
		else
			armorTform.renderer.material = materialShield;
	}
}
