using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class upgrade : MonoBehaviour
{
	public Material[] projectileMaterials;
	public Material[] multiMaterials;
	public Material ammoMaterial;
	
	public int projectileType;	//0 = none
	public int multiType;	//0 = none
	public float ammo = 15.0f;
	
	public float lifetime = 6.0f;	//Time until disposal
	public float offerTime = 4.0f;	//Time until offer zoom
	
	private bool obtainable;
	private bool expiring;
	private float flasher;	//Time for flashing if expiring
	
	private Transform displayPlane;
	private Transform tForm;
	private Transform displayPad;
	
	private bool onOffer;
	
	private Vector3 screenCoordinates;
	private float coordinateLerp;	//Lerp to hide to screen based on screen transform coordinates
	

//Find children
public virtual void  Start (){
	tForm = transform;
	displayPlane = tForm.Find("UpgradePad/UpgradeDisplayPlane").transform;
	displayPad = tForm.Find("UpgradePad/UpgradePad").transform;
	
	if(projectileType > 0){	//Texture for ammo, see what you're getting
		displayPlane.renderer.material = projectileMaterials[projectileType-1];
	}
	else if(multiType > 0){
		displayPlane.renderer.material = multiMaterials[multiType-1];
	}
	else{
		displayPlane.renderer.material = ammoMaterial;
	}
	
	StartCoroutine(Activate());	//Allow time to be hit by initial missile
}

//Return screen coordinates as reference to offer on fade over
public virtual Vector3 GetScreenCoordinates (){
	return screenCoordinates;
}

//Value of lerp approaching screen coordinates
public virtual float GetCoordinateLerp (){
	return coordinateLerp;
}

//Pick ammo or upgrade
public virtual bool RandomUpgrade ( bool lastUpgradeWasProjectile  ){
	if(lastUpgradeWasProjectile){
		multiType = (int)Mathf.Floor(Random.Range(1.0f, 2.99f));
		return false;
	}
	else{
		projectileType = (int)Mathf.Floor(Random.Range(1.0f, 4.99f));
		return true;
	}
}

//Preview upgrade before picked up
public virtual IEnumerator  OfferUpgrade (){
	if(obtainable){
		onOffer = true;
		tForm.collider.enabled = false;	//Declutter
		displayPlane.renderer.enabled = false;	//Declutter
		displayPad.renderer.enabled = false;	//Declutter
		screenCoordinates = Camera.main.WorldToScreenPoint(tForm.position);
		screenCoordinates.y = Screen.height - screenCoordinates.y;
		(GameObject.FindGameObjectWithTag("inGameGui").GetComponent (typeof(inGameGui)) as inGameGui).NewUpgrade(tForm);
		yield return new WaitForSeconds(offerTime);
		ExpireOffer();
	}
}

//Offer up for a few seconds before changing to next available or spacing out shots (evac)
public virtual void  ExpireOffer (){
	if(multiType == 0){	//No upgrade, just spread out shot (max 20 seconds)
		cannon cannonScript = (GameObject.FindWithTag("cannon").GetComponent (typeof(cannon)) as cannon);
		cannonScript.AddAmmo(ammo, 20.0f);
		Destroy(gameObject);
	}
}

//If adding upgrade to ammo type or amount of shots fired
public virtual void  GiveUpgrade (){
	cannon cannonScript = (GameObject.FindWithTag("cannon").GetComponent (typeof(cannon)) as cannon);
	switch (projectileType){	//Ammo case
		case 0:	//No new ammo, upgrade spread
		switch (multiType){
			case 0:	//Nothing
				cannonScript.AddAmmo(40.0f);
				break;
			case 1:	//Double Select
				cannonScript.spreadType = 1;
				cannonScript.spreadSelect = 1;
				break;
			case 2:	//Triple Select
				cannonScript.spreadType = 2;
				cannonScript.spreadSelect = 2;
				break;
			}break;
		case 1:	//Piercing select, 20 seconds replenish
		cannonScript.AddAmmo(ammo, 20.0f);
		cannonScript.secondaryType = 1;
		cannonScript.projSelect = 1;
		break;
		case 2:	//Sticky select, 20 seconds replenish
		cannonScript.AddAmmo(ammo, 20.0f);
		cannonScript.secondaryType = 2;
		cannonScript.projSelect = 2;
		break;
		case 3:	//Thump select, 20 seconds replenish
		cannonScript.AddAmmo(ammo, 20.0f);
		cannonScript.secondaryType = 3;
		cannonScript.projSelect = 3;
		break;
		case 4:	//Plastic select, 20 seconds replenish
		cannonScript.AddAmmo(ammo, 20.0f);
		cannonScript.secondaryType = 4;
		cannonScript.projSelect = 4;
		break;
	}
	Destroy(gameObject);
}

//On Trigger Enter events
public virtual void  OnTriggerEnter ( Collider  collision  ){
	if(collision.gameObject.tag == "pierce shot" && !onOffer){	//Shot!
		StartCoroutine(OfferUpgrade());
	}
}

//Simple rotate
public virtual void  Update (){
    if(!onOffer){	//Rotate
		tForm.Rotate(0, 180 * Time.deltaTime, 0);
		StartCoroutine(Expire());
		if(expiring){	//Flash
			Flash();
		}
	}
	else{	//Zoom In On OnGUI Update View
		coordinateLerp = Mathf.MoveTowards(coordinateLerp, 1.0f, 2.0f * Time.deltaTime);
	}
}
	
//Delay before available to pick up
public virtual IEnumerator  Activate (){
	yield return new WaitForSeconds(0.5f);
	obtainable = true;
}
	
//Blink on/off
public virtual void  Flash (){
	if(Time.time > flasher){
		flasher = Time.time + 0.1f;
		displayPlane.renderer.enabled = !displayPlane.renderer.enabled;
		displayPad.renderer.enabled = !displayPad.renderer.enabled;
	}
}

public virtual void  ExtendLife (){
	lifetime = 1000.0f;
}

//Expire item over time
public virtual IEnumerator  Expire (){
	yield return new WaitForSeconds(lifetime * 0.6f);
	expiring = true;
	yield return new WaitForSeconds(lifetime * 0.4f);
	if(!onOffer){
		Destroy(gameObject);
	}
}

public virtual void Main (){}
}
