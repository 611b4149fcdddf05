/*
 * Drives a physics enemy toward a target and resolves its collisions and damage. Update reads
 * difficulty from levelStatus to set speedMultiplier and uses the constantForce to hold the
 * rigidbody near baseSpeed. At each nextChange, Update re-aims assaultDirection at the target with
 * random spread, and FixedUpdate turns the body toward that heading. Other scripts steer the enemy
 * through Assault, Halt and Resume. Triggers and collisions lower life; LateUpdate reports each
 * hit to the cannon and kills the enemy at zero life. Explode broadcasts Destroyed to this object
 * and its children before removing it.
 */
using UnityEngine;

public class enemyController : MonoBehaviour {
	private Transform tForm = null;
	private Transform tmesh = null;
	private levelStatus levelStats = null;				// need this for its difficulty attribute and also the active target since it's a complex thing now.
	private cannon cannonProperties = null;
	/// <summary>
	/// For non-breachers this is the cannon, set once in Awake; breachers take levelStatus's active
	/// target every frame.
	/// </summary>
	private Transform enemyTarget = null;
		
	public Transform warningPrefab;
	private Transform warningTransform = null;
	
	public bool kamikazi = true;
	public bool animated = false;
	public bool guided = true;
	public bool breacher = true;
	
	public int turnSpeed = 45;
	public float baseSpeed = 8.0f;
	private float speedMultiplier = 1;
	/// <summary>
	/// halt is a Time.time deadline; while the current time is below it, the enemy coasts to a stop
	/// and is not re-aimed.
	/// </summary>
	private float halt = 0; // this is the time to stop halting
	/// <summary>
	/// The wanted yaw in whole degrees, which FixedUpdate turns toward.
	/// </summary>
	private int assaultDirection = 180;
	/// <summary>
	/// The earliest time at which Update may re-aim the enemy at its target.
	/// </summary>
	private float nextChange = 2;
	
	
	public Transform explosionPrefab;
	
	public float life = 100;
	/// <summary>
	/// enemySpawner reads life2 and life3 and may copy one of them into life at spawn.
	/// </summary>
	public float life2 = 100;
	public float life3 = 100;
	
	/// <summary>
	/// The life last reported to the cannon, so every drop in life counts as a hit.
	/// </summary>
	private float previousLife;
	public int damage = 100;
	public int points = 100;
	
	public float animScaler = 0.1f;
	
	// Use this for initialization
	public virtual void Awake () 
	{
		tForm = transform;
		tmesh = tForm.Find("Mesh");
		
		// The enemy starts out heading the way it faced when spawned.
		assaultDirection = (int)tForm.eulerAngles.y;
		previousLife = life;
		
		levelStats = (levelStatus)GameObject.FindWithTag("levelStatus").GetComponent(typeof(levelStatus));
		Transform cannonTransform = GameObject.FindWithTag("cannon").transform;
		
		if(!breacher)
			enemyTarget = cannonTransform;
		
		cannonProperties = (cannon)cannonTransform.GetComponent(typeof(cannon));
	}
	// Update is called once per frame
	public virtual void Update () 
	{
		
		if(breacher)
			enemyTarget = levelStats.GetActiveTarget();
		if(animated)
			tmesh.animation["Take 001"].speed = tForm.rigidbody.velocity.magnitude * animScaler;
		// Difficulty 10 gives a multiplier of 1.5; each difficulty point adds 5% to speed, turn
		// rate and re-aim pace.
		speedMultiplier = 1 + levelStats.difficulty *0.05f;
		
		if(Time.time < halt)
		{
			// While halted, the forward force is zeroed and drag scales with speed; baseSpeed 8 at
			// multiplier 1 gives a drag of 0.8.
			Vector3 force = tForm.constantForce.relativeForce;
			force.z = 0;
			tForm.constantForce.relativeForce = force;
			tForm.rigidbody.drag = 0.1f * baseSpeed*speedMultiplier;
		}
		else if(rigidbody.velocity.magnitude < baseSpeed*speedMultiplier)
		{
			Vector3 force = tForm.constantForce.relativeForce;
			// Below the target speed, the forward push is twice the speed times the mass, so the
			// acceleration is the same whatever the mass.
			force.z = 2*baseSpeed * speedMultiplier * tForm.rigidbody.mass;
			tForm.constantForce.relativeForce = force;
			tForm.rigidbody.drag = 0.05f;
		}
		else if(rigidbody.velocity.magnitude > baseSpeed*speedMultiplier*1.3f)
		{
			// Above 1.3 times the target speed, only drag is raised and the force is left as it
			// was.
			tForm.rigidbody.drag = 0.05f*baseSpeed*speedMultiplier;
		}
		else
		{
			Vector3 force = tForm.constantForce.relativeForce;
			// Within the speed band, a fixed small push holds the current speed.
			force.z = 100;
			tForm.constantForce.relativeForce = force;
			tForm.rigidbody.drag = 0.05f;
		}
		
		if(Time.time >= nextChange && Time.time >= halt && guided)
		{
			// Aims at the target with up to 40 degrees of random spread and waits 2/multiplier
			// seconds before the next re-aim; guided must be on.
			Assault(Quaternion.LookRotation(enemyTarget.position - tForm.position).eulerAngles.y + Random.Range(-40, 40), 2.0f/speedMultiplier);
		}
		
		if(warningTransform != null)
			warningTransform.position = tForm.position;
		
	}
	
	public virtual void FixedUpdate() 
	{
		// Turns at most turnSpeed times the multiplier in degrees per second; at 45 and multiplier
		// 1, a 90-degree turn takes two seconds.
		rigidbody.MoveRotation(Quaternion.RotateTowards(tForm.rotation, 
				Quaternion.Euler(new Vector3(0,assaultDirection,0)), 
				turnSpeed*speedMultiplier*Time.deltaTime));
	}
	
	public virtual void LateUpdate () 
	{
		// Destroy takes effect after the frame, so the hit check below still runs and reports the
		// fatal blow as a hit.
		if(life <= 0)
			Killed();
		
		// Several hits in one frame lead to only one HitEnemy call.
		if(life < previousLife)
		{
			previousLife = life;
			cannonProperties.HitEnemy();
		}
	}
	
	// used for kamikazee crash
	public virtual void OnCollisionEnter(Collision collision) 
	{
		string collisionTag = collision.gameObject.tag;
		// barrier
		if(collisionTag == "backwall")
		{
			// A kamikaze deals its damage and blows up; any other enemy sets the barrier's life to
			// 0 and keeps going.
			if(kamikazi)
			{
				(collision.gameObject.GetComponent(typeof(barrier)) as barrier).Damage(damage);
				
				Explode();
				return;
			}
			else
			{
				(collision.gameObject.GetComponent(typeof(barrier)) as barrier).life = 0;
			}
		}
		// fallout blocker
		else if(collisionTag == "fallout")
		{
			// Falling out removes the enemy and its warning marker with no explosion and no points.
			if(warningTransform != null)
				Destroy(warningTransform.gameObject);
			Destroy(this.gameObject);
		}
		else if(collisionTag == "crane")
		{
			life -= (collision.gameObject.GetComponent(typeof(crane)) as crane).GetDamage();
		}
		// hit truck
		else if(collisionTag == "evacTruck")
		{
			if(kamikazi)
			{
				(collision.gameObject.GetComponent(typeof(evacTruck)) as evacTruck).life -= damage;
				Explode();
				return;
			}
			else
			{
				(collision.gameObject.GetComponent(typeof(evacTruck)) as evacTruck).life = 0;
			}
		}
		else if(collisionTag == "evacTrailer")
		{
			if(kamikazi)
			{
				(collision.gameObject.hingeJoint.connectedBody.GetComponent(typeof(evacTruck)) as evacTruck).life -= damage;
				Explode();
				return;
			}
			else
			{
				(collision.gameObject.hingeJoint.connectedBody.GetComponent(typeof(evacTruck)) as evacTruck).life = 0;
			}
		}
		// hit ship
		else if(collisionTag == "evacShip")
		{
			if(kamikazi)
			{
				(collision.gameObject.GetComponent(typeof(evacShip)) as evacShip).life -= damage;
				
				Explode();
				return;
			}
			else
			{
				(collision.gameObject.GetComponent(typeof(evacShip)) as evacShip).life = 0;
			}
		}
		else if(collisionTag == "cannon")
		{
			// The hit counts only when the cannon is this enemy's current target; otherwise the
			// contact does nothing.
			if(collision.gameObject.transform == enemyTarget)// if it's the cannon
			{
				if(kamikazi)
				{
					cannonProperties.life -= damage;
					cannonProperties.cameraScript.shake = 1;
					
					Explode();
					return;
				}
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider collision) 
	{
		
		string triggerTag = collision.gameObject.tag;
		if(triggerTag == "pierce shot")
		{
			// hit by projectile
			life -= (collision.gameObject.GetComponent(typeof(piercingShot)) as piercingShot).damage;
		}
		else if(triggerTag == "explosive blast")
		{
			life -= (collision.gameObject.GetComponent(typeof(explosiveBlast)) as explosiveBlast).damage;
		}
		else if(triggerTag == "nuke")
		{
			life -= (collision.gameObject.GetComponent(typeof(nuke)) as nuke).GetDamage();
		}
		else if(triggerTag == "enemyGuide")
		{
			if(guided)
				assaultDirection = (int)(collision.gameObject.transform.rotation.eulerAngles.y+Random.Range(-10,10));
		}
		else if(triggerTag == "dangerzone")
		{
		
			// The warning marker follows the enemy in Update and is removed when the enemy leaves
			// the zone or explodes.
			warningTransform = Instantiate(warningPrefab, tForm.position, Quaternion.identity) as Transform;
		
		}
	}
	
	public virtual void OnTriggerExit(Collider collision) 
	{
		if(collision.gameObject.tag == "dangerzone")
		{
			Destroy(warningTransform.gameObject);
		}
	}
	
	public virtual void OnTriggerStay(Collider collision) 
	{
		if(guided)
			if(collision.gameObject.tag == "enemyGuide")
				if(Time.time >= nextChange-0.2f)
				{
					// Re-steers at most once per window; at difficulty 4 the window is 0.2 + 0.5 =
					// 0.7 seconds, and it may start 0.2 seconds early.
					nextChange = Time.time+0.2f + 1 / Mathf.Sqrt(levelStats.difficulty);
					assaultDirection = (int)(collision.gameObject.transform.rotation.eulerAngles.y+Random.Range(-10,10));
				}
	}
	
	public virtual float GetMultiplier() {return speedMultiplier;}
	
	public virtual void Assault(float direction, float delayUntilNext){ assaultDirection = (int)direction; nextChange = Time.time + delayUntilNext; }
	public virtual bool IsHalted() { return (Time.time < halt); }
	/// <summary>
	/// Halts shorten as speed rises: a standard 2.5 seconds at multiplier 1.25 becomes 2 seconds.
	/// </summary>
	public virtual void Halt(float standardTime) { halt = Time.time + standardTime/speedMultiplier; }
	public virtual void Resume() { halt = 0; }
	/// <summary>
	/// Returns the life left after the damage.
	/// </summary>
	public virtual float Hurt(float dam) {life -= dam; return life; }
	
	public virtual void Explode() 
	{
		// Lets attached scripts such as waspScript act, for example dropping loot, before the
		// object goes.
		BroadcastMessage("Destroyed", 1, SendMessageOptions.DontRequireReceiver);
		
		// explode
		Instantiate(explosionPrefab, tForm.position+new Vector3(0,3,0), tForm.rotation);
		
		if(warningTransform != null)
		{
			Destroy(warningTransform.gameObject);
		}
		
		Destroy(this.gameObject);
		
	}
	
	public virtual void Killed()
	{
		// Points are awarded only on this path; Explode alone, as in kamikaze crashes, gives none.
		cannonProperties.KilledEnemy(points, tForm.position);
		Explode();	
	}
}
