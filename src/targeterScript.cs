using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class targeterScript : MonoBehaviour
{
	public float minDistance = 35;	//Below this distance, artillery shots should start to spread perpendicular from shot.
	public float spreadWidth = 20; //Distance between left and right markers to center aimer.
	
	public Transform sideTargetPrefab;
	
	private Transform tForm;
	private float distance;
	
	private Transform spreadLeft;
	private Transform spreadRight;
	
	private float expiry;
	

//Initializing. Runs once.
public virtual void  Awake (){
	tForm = transform;
}


//Runs every frame
public virtual void  Update (){
	if(Time.time > expiry){
		//Destroy target when done
		Destroy(gameObject);
		if(spreadLeft != null)
			Destroy(spreadLeft.gameObject);
		if(spreadRight != null)
			Destroy(spreadRight.gameObject);
	}
	else{	//Fade out?
		float t = expiry - Time.time;
		Color color = tForm.renderer.material.color;
		color.a = t;
		tForm.renderer.material.color = color;
		
		if(spreadLeft != null){
			Color colorLeft = spreadLeft.renderer.material.color;
			colorLeft.a = t;
			spreadLeft.renderer.material.color = colorLeft;
		}
		
		if(spreadRight != null){
			Color colorRight = spreadRight.renderer.material.color;
			colorRight.a = t;
			spreadRight.renderer.material.color = colorRight;
		}
	}
}

//Set position and distance to target. No spreading.
public virtual void  SetSingle ( Vector3 pos, float dist  ){
	if(spreadLeft != null)
		Destroy(spreadLeft.gameObject);
	if(spreadRight != null)
		Destroy(spreadRight.gameObject);
	tForm.position = pos;
	distance = dist;
	expiry = Time.time + 1; //Longer when pressed and held...
}

//Return distance for calculating cannon speed
public virtual float GetDistance (){
	return distance;
}

//Sends to projectile which has randomized paths based on spread shot
public virtual Transform GetLeft (){
	return ((spreadLeft == null) ? tForm : spreadLeft);
}

//Right side
public virtual Transform GetRight (){
	return ((spreadRight == null) ? tForm : spreadRight);
}

//Position 2 markers per shot to get min and max spread
public virtual void  SetSpread ( Vector3 pos, float dist, Transform gun  ){
	tForm.position = pos;
	distance = dist;
	expiry = Time.time + 1; //Longer when pressed and held...
	
	//Create "ghost" second and third target markers for spread of shot
	if(spreadLeft == null)
		spreadLeft = ((Transform)Instantiate(sideTargetPrefab, tForm.position, tForm.rotation));
	if(spreadRight == null)
		spreadRight = ((Transform)Instantiate(sideTargetPrefab, tForm.position, tForm.rotation));
	float offset;
	
	//Side markers are hidden for close up shots
	if(dist > 10){
		spreadLeft.renderer.enabled = true;
		spreadRight.renderer.enabled = true;
	}
	else{
		spreadLeft.renderer.enabled = false;
		spreadRight.renderer.enabled = false;
	}
	
	if(dist >= minDistance){
		offset = spreadWidth;
	}
	else{	//Adjust width of targets for closer shots than minDistance
		offset = 3 + (spreadWidth-3) * dist / minDistance;
	}
	//Set left and right target positions
	float angle = Quaternion.LookRotation(tForm.position - gun.position).eulerAngles.y;
	spreadLeft.position = tForm.position + new Vector3(offset * Mathf.Sin((angle - 90) * Mathf.Deg2Rad), 0, offset * Mathf.Cos((angle - 90) * Mathf.Deg2Rad));
	
	spreadRight.position = tForm.position + new Vector3(offset * Mathf.Sin((angle + 90) * Mathf.Deg2Rad), 0, offset * Mathf.Cos((angle + 90) * Mathf.Deg2Rad));
}

public virtual void Main (){}
}
