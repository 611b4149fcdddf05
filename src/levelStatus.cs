using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class levelStatus : MonoBehaviour
{
	private cannon cannonProperties;

	public float difficulty = 1.0f;	//Number of pending enemies, used to stage waves
	public float survivalTime = 90.0f;	//Relevant if game goal is survival
	public float difficultyStep = 1.0f;		//Amount difficulty increases by "step interval"
	public float stepInterval = 10.0f;	//After each interval, difficulty is increased
	private float nextStep;
	
	public int sceneToUnlock = 1;	//Scene to open after level winn
	public bool endToMenu;	//Go to title instead after winning
	
	public Truck[] truckArray;	//Trucks available to defend
	public Transform altTarget;	//If there is no truck
	
	private int truckIndex;
	
	private Transform activeTarget;
	
	private Transform cannonObj;
	private float timeGameEnded;
	private int failureType;
	
	//Alert light animation
	private float fireAnimOffset;
	private float fireAnimNextFrame;
	public float fireAnimSpeed = 10.0f;
	
	private float fireAnimOffset2;
	private float fireAnimNextFrame2;
	public float fireAnimSpeed2 = 20.0f;
	
	public Material fireMaterial;
	
//Run Once When Game Loaded
public virtual void  Awake (){
		nextStep = Time.time + stepInterval;
		cannonObj = GameObject.FindWithTag("cannon").transform;
		cannonProperties = cannonObj.GetComponent(typeof(cannon)) as cannon;
		
		//If dealing with evac truck, defend truck
		//Otherwise, defend cannon
		if(altTarget != null){	//Alt target
			activeTarget = altTarget;
		}
		else{	//Truck or cannon
			activeTarget = cannonObj;
			if(truckIndex < truckArray.Length){
				if(truckArray[truckIndex].tForm != null){
					activeTarget = truckArray[truckIndex].tForm;
				}
			}
		}
		
}

//Runs Every "Frame"
public virtual void  Update (){
	
	//Panic light animation
	if(Time.time > fireAnimNextFrame) {
		fireAnimOffset += 0.125f;
		fireAnimNextFrame = Time.time + 1.0f/fireAnimSpeed;
		
	}
	
	if(fireAnimOffset > 0.875f) fireAnimOffset = 0;
	
	if(Time.time > fireAnimNextFrame2) {
		fireAnimOffset2 += 0.04f;
		fireAnimNextFrame2 = Time.time + 1.0f/fireAnimSpeed2;
		
	}
	
	if(fireAnimOffset2 > 0.96f) fireAnimOffset2 = 0;
	
	fireMaterial.SetTextureOffset ("_MainTex", new Vector2(0, 1-fireAnimOffset2));
	
	//Difficulty Up!
	if(Time.time > nextStep){
		difficulty = difficulty + difficultyStep;
		nextStep = Time.time + stepInterval;
	}
	
	//Check if truck should be evacuated, if so do it and update target
	if(truckIndex < truckArray.Length){
		if(Time.timeSinceLevelLoad > truckArray[truckIndex].exitTime){
			if(truckArray[truckIndex].tForm != null){
				(truckArray[truckIndex].tForm.GetComponent (typeof(evacTruck)) as evacTruck).Evacuate();
				activeTarget = truckArray[truckIndex].tForm;
			}
			truckIndex = truckIndex + 1;
		}
	}
	
	//Delay for end of failure
	if(timeGameEnded > 1.0f){
		if((failureType == 2 && Time.time > timeGameEnded + 12.0f)
			|| (failureType != 2 && Time.time > timeGameEnded + 3.0f)){
			timeGameEnded = 0.0f;
			Breached();
		}
	}
}

//Game is over, return to menu
public virtual void  GameOver ( int failType  ){
	activeTarget = cannonObj;
	failureType = failType;
	timeGameEnded = Time.time;
	(GameObject.Find("inGameGui").GetComponent (typeof(inGameGui)) as inGameGui).StopMusic();
}

//Once truck has left, defend our cannon
public virtual void  TruckHasLeft (){
	activeTarget = cannonObj;
	if(truckIndex < truckArray.Length){
		if(truckArray[truckIndex].tForm != null)
			activeTarget = truckArray[truckIndex].tForm;
	}
}

//Return cannon location for enemy AI targeting
public virtual cannon GetCannonProperties (){
	return cannonProperties;
}

//Return location for defense target in scene
public virtual Transform GetActiveTarget (){
	return activeTarget;
}

//Defending Failed
public virtual void  Breached (){
	//Update High Scores
	if(Time.timeSinceLevelLoad >= survivalTime && Time.timeSinceLevelLoad > PlayerPrefs.GetInt ("SceneTopTime_" + Application.loadedLevel))	//Save if longer than stored time
		PlayerPrefs.SetInt ("SceneTopTime_" + Application.loadedLevel, (int)Time.timeSinceLevelLoad);
	
	//Go to failure screen
	(GameObject.Find("inGameGui").GetComponent (typeof(inGameGui)) as inGameGui).Failed(failureType);
}

//Victory! Also saves "completed" to the scene key, as well as longest time high scores
public virtual void  Victory (){
	if(sceneToUnlock > 0){	//Zero being the main menu
		//Save key to unlock level
		PlayerPrefs.SetInt ("SceneUnlocked_" + sceneToUnlock, 1);
		//Save if longer than stored time
		if(Time.timeSinceLevelLoad > PlayerPrefs.GetInt ("SceneTopTime_" + Application.loadedLevel))
			PlayerPrefs.SetInt ("SceneTopTime_" + Application.loadedLevel, (int)Time.timeSinceLevelLoad);
	}
}

//Return to menu when clicked
public virtual void  WinAndContinue (){
	if(endToMenu)
		globals.LoadLevel(0);	//Title
	else
		globals.LoadLevel(sceneToUnlock);
}

public virtual void Main (){}
}
