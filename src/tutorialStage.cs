using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class tutorialStage : MonoBehaviour
{
	public Transform upgradePrefab;
	private cannon cannonProperties;
	
	public GUIStyle guiStyle;	//font used
	
	private bool started;
	
	private bool wait;
	private bool readyToPlay;
	private bool finishedReading;
	private float nextAction;
	
	public Texture2D tapToContinue;
	
	public targetObj[] targets;
	
	public Texture2D info;	//Image with the text
	public Transform previous;	//Previous stage. Must be done before
	
	public float targetLife = 100;	//Amount of damage the target serves
	
	public int projectileType;
	public int multiType;
	
	public bool endingStage;
	

//Initial Set
public virtual void  Awake (){
	foreach(targetObj t in targets){
		t.SetScript((t.tform.GetComponent (typeof(tutorialTarget)) as tutorialTarget));
	}
    cannonProperties = (GameObject.Find("cannon").GetComponent (typeof(cannon)) as cannon);
}

//Runs once per frame
public virtual void  Update (){
	//Wait for next action
	if(Time.time > nextAction){
		if(!wait && previous == null){	//Start wait
			nextAction = Time.time + 1.0f;
			wait = true;
		}
		else if(wait && !readyToPlay){	//Wait before played
			nextAction = Time.time + 60.0f;
			readyToPlay = true;
		}
		else if(readyToPlay && !started){	//Start level
			BeginRound();
			upgrade sampleUpgrade = null;
			if(projectileType > 0){	//Lets the player try out the projectile + fantasy ammo
				sampleUpgrade = ((Transform)Instantiate(upgradePrefab, transform.position, Quaternion.identity)).GetComponent (typeof(upgrade)) as upgrade;
				sampleUpgrade.ExtendLife();
				sampleUpgrade.projectileType = projectileType;
			}
			else if(multiType > 0){	//Lets the player try out spread shot + fantasy ammo
				sampleUpgrade = ((Transform)Instantiate(upgradePrefab, transform.position, Quaternion.identity)).GetComponent (typeof(upgrade)) as upgrade;
				sampleUpgrade.ExtendLife();
				sampleUpgrade.multiType = multiType;
			}
			started = true;
		}
		else if(started){
			bool success = true;
			foreach(targetObj n in targets){	//Hit't 'em all?
				if(!n.GetScript().IsShot()){
					success = false;
				}
			}
			if(success){	//Cleared
				Destroy(gameObject);
				if(endingStage){
					globals.nextLevel = 0;
					Application.LoadLevel("LoadingScreen");
				}
			}
		}
	}
}

public virtual void  OnGUI (){
	if(readyToPlay && !started){	//Draw tutorial tip
		cannonProperties.IgnoreShooting(0.3f);	//Can't start until player has read tutorial, get in habit.
		
		//Background image with text
		GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.6f), info, guiStyle);
		GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.4f, Screen.width * 0.8f, Screen.height * 0.6f), tapToContinue, guiStyle);
		
		//Start tutorial!
		if(Input.GetMouseButtonDown(0)){
			nextAction = Time.time;
			finishedReading = true;
		}
	}
}

//Start displaying targets
public virtual void  BeginRound (){
	foreach(targetObj n in targets){	//Hit't 'em all?
		n.GetScript().OpenUp(targetLife);
	}
}

public virtual void Main (){}
}
