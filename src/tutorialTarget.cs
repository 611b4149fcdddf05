/*
 * OpenUp resets life and the shot flag and shows the target. While it is open, a piercing shot or
 * explosive blast calls Hit with 1000 damage. At zero life or below, the target explodes, hides
 * and reports IsShot as true.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class tutorialTarget : MonoBehaviour
{
	private tutorialStage stageScript;
	
	private Transform tDoor;
	private Transform tTarget;
	private Transform tTargetFace;
	private Transform tTargetX;
	
	private bool open;
	private float openTime = 5;
	
	private bool shot;
	
	public Transform explosionPrefab;
	
	public int life = 100;
	

//Only called once
public virtual void  Awake (){
    // Needs children named TargetDoor and Target, with TargetFace and then Crosshair nested under
    // Target.
    tDoor = transform.Find("TargetDoor");
    tTarget = transform.Find("Target");
    tTargetFace = tTarget.Find("TargetFace");
    tTargetX = tTargetFace.Find("Crosshair");
}

//Expose Target
public virtual void  OpenUp ( float hitPoints  ){
	life = (int)hitPoints;
	open = true;
	tDoor.animation.Play("Show");
	tTarget.animation.Play("Show");
	tTargetFace.renderer.enabled = true;
	tTargetX.renderer.enabled = true;
	shot = false;
}

//Returns hit status
public virtual bool IsShot (){
	return shot;
}

//Hit with damage
public virtual void  Hit ( float damage  ){
	// Life truncates to int: life 100 hit for 1000 becomes -900, which triggers the hide branch.
	life = (int)(life - damage);
	if(life <= 0){	//Explode!
		Instantiate(explosionPrefab, tTargetFace.position, Quaternion.identity);
		tTargetFace.renderer.enabled = false;
		tTargetX.renderer.enabled = false;
		open = false;
		tDoor.animation.Play("Hide");
		tTarget.animation.Play("Hide");
		shot = true;
	}
}

public virtual void  OnTriggerEnter ( Collider  collision  ){
	if(open && collision.gameObject.tag == "explosive blast"){
		Hit(1000.0f);
	}
	else if(open && collision.gameObject.tag == "pierce shot"){	//Shot!
		Hit(1000.0f);
	}
}

public virtual void Main (){}
}
