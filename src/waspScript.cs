/*
 * Drives the thief enemy on top of enemyController. Until it steals, it halts at regular
 * intervals. On touching the cannon it takes ten ammo, records the cannon's secondaryType as
 * booty, shows that on the booty mesh and flees in a random direction. After stealing, it steers
 * at enemyExit; an exit trigger then turns it sideways and sets leaving, and it is removed once it
 * passes 100 units on x. If it is destroyed while carrying booty, it drops an upgrade of that
 * type.
 */
using UnityEngine;

public class waspScript : MonoBehaviour {
	private enemyController eController;
	private Transform tform;
	private Transform bootyTform;
	/// <summary>
	/// The object named enemyExit, which becomes the goal once ammo is stolen.
	/// </summary>
	private Transform exit;
	
	public Material[] upgradeMaterials;
	
	public float haltInterval = 4.0f;
	public float haltLength = 2.5f;
	private float speedMultiplier = 1.0f;
	private float nextHalt;
	
	private bool stolen = false;
	private bool leaving = false;
	
	/// <summary>
	/// The stolen secondaryType; 0 means nothing is carried, and any other value selects
	/// upgradeMaterials[booty-1].
	/// </summary>
	private int booty = 0;
	
	public Transform upgradePrefab;
	
	// Use this for initialization
	public virtual void Awake () 
	{
		tform = transform;
		bootyTform = tform.Find("booty").transform;
		
		eController = tform.GetComponent(typeof(enemyController)) as enemyController;
		nextHalt = Time.time + haltInterval/eController.GetMultiplier();
		
		exit = GameObject.Find("enemyExit").transform;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		
		if(stolen)
		{
			if(Time.time > nextHalt)
			{
				if(!leaving)
				{
					// Once leaving is set, steering stops, so the sideways run set by the exit
					// trigger holds.
					eController.Assault(Quaternion.LookRotation(exit.transform.position - tform.position).eulerAngles.y, 2.0f);
					nextHalt = Time.time + haltInterval/eController.GetMultiplier();
				}
			}
		}
		else
		{
			if(Time.time > nextHalt)
			{
				eController.Halt(haltLength);
				nextHalt = Time.time + haltInterval/eController.GetMultiplier();
			}
		}
		
		if(leaving)
		{
			if(tform.position.x < -100)
				Destroy(this.gameObject);
			else if(tform.position.x > 100)
				Destroy(this.gameObject);
		}
		
		if(booty > 0)
		{
			bootyTform.renderer.material = upgradeMaterials[booty-1];
			bootyTform.renderer.enabled = true;
		}
	}
	
	public virtual void OnCollisionEnter(Collision collision) 
	{
		
		string collisionTag = collision.gameObject.tag;
		if(collisionTag == "cannon")
		{
			cannon cannonScript = collision.gameObject.GetComponent(typeof(cannon)) as cannon;
			booty = cannonScript.secondaryType;
			
			cannonScript.SubAmmo(10);
			
			// Integer Random.Range gives a heading from -45 to 44 degrees, and Resume clears any
			// halt so the thief flees at once.
			eController.Assault(Random.Range(-45, 45), haltInterval/eController.GetMultiplier());
			eController.Resume();
			stolen = true;
		}
		else if(collisionTag == "dangerzone")
		{
			// stop functioning
			eController.Halt(0.7f);
			// Pushes the next regular halt back so it does not follow the 0.7-second stop too
			// closely.
			nextHalt = Time.time + haltInterval/eController.GetMultiplier();
		}
	}
	
	public virtual void OnTriggerStay(Collider collision) 
	{
		if(collision.gameObject.tag == "dangerzone")
		{
			// run away
			if(!stolen)
			{
				if(!leaving)
				{
					// Heads along the line to the zone's position and turns guided off, so neither
					// enemyGuide triggers nor the regular re-aim change the heading again.
					eController.Assault(Quaternion.LookRotation(collision.transform.position - tform.position).eulerAngles.y, 2.0f);
					eController.guided = false;
				}
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider collision) 
	{
		if(collision.gameObject.tag == "exit" && stolen == true)
		{
			
			eController.Halt(1);
			
			// A coin flip sends the thief 90 degrees to either side of the exit's facing, with 20
			// seconds before the next re-aim.
			if(Random.Range(-1f,1f) > 0)
				eController.Assault(collision.transform.rotation.eulerAngles.y+90, 20);
			else
				eController.Assault(collision.transform.rotation.eulerAngles.y-90, 20);
			
			leaving = true;
		}
	}
	
	/// <summary>
	/// Called by the Destroyed broadcast in enemyController.Explode; drops an upgrade at 0.7 scale
	/// with five shots of the stolen type.
	/// </summary>
	public virtual void Destroyed(int parameter)
	{
		
		if(booty != 0)
		{
			
			Transform upTransform = Instantiate(upgradePrefab, tform.position, tform.rotation) as Transform;
			upTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			upgrade upScript = upTransform.GetComponent(typeof(upgrade)) as upgrade;
			upScript.projectileType = booty;
			upScript.ammo = 5;
		}
		
	}

}
