/*
 * Makes the boss stop at regular intervals and fire a burst of missiles at the cannon while
 * stopped. Every haltInterval seconds, divided by the enemy's speed multiplier, Update halts the
 * enemyController, refills ammo and schedules the first shot pauseBeforeFiring later. While the
 * boss is halted, shots follow every pauseBetweenFiring until ammo runs out. All waits shrink as
 * the difficulty-based multiplier grows.
 */
using UnityEngine;

public class bossBeetle : MonoBehaviour {
	private enemyController eController;
	private Transform tform;
	private Transform gun;
	private float speedMultiplier = 1.0f;
	
	public float haltInterval = 8.0f;
	public float haltLength = 2.5f;
	private float nextHalt;
	
	
	public Transform missilePrefab;
	public float pauseBeforeFiring = 1.0f;
	public float pauseBetweenFiring = 0.3f;
	public float ammoPerPause = 3;
	private int ammo;
	private float nextFire = 0;
	
	// Use this for initialization
	public virtual void Awake () 
	{
		tform = transform;
		
		eController = tform.GetComponent(typeof(enemyController)) as enemyController;
		nextHalt = Time.time + haltInterval/eController.GetMultiplier();
		
		gun = tform.Find("Mesh/MainBody/gun").transform;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		
		if(Time.time > nextHalt)
		{
			eController.Halt(haltLength);
			nextHalt = Time.time + haltInterval/eController.GetMultiplier();
			// At multiplier 1.25 with the defaults, the first missile leaves 0.8 seconds into a
			// 2-second halt, and the next two follow 0.24 seconds apart.
			nextFire = Time.time + pauseBeforeFiring/eController.GetMultiplier();
			ammo = (int)ammoPerPause;
		}
		
		if(eController.IsHalted() && Time.time > nextFire && ammo >0)
		{
			// fire missile
			Transform missile = Instantiate(missilePrefab, gun.position, gun.rotation) as Transform;
	
			enemyMissile missileScript = missile.GetComponent(typeof(enemyMissile)) as enemyMissile;
			Vector3 cannonPosition = GameObject.FindWithTag("cannon").transform.position;
			// guide at cannon
			missileScript.SetTarget(new Vector3(cannonPosition.x + Random.Range(-25f, 25f), cannonPosition.y,cannonPosition.z));
			
			ammo--;
			nextFire = Time.time + pauseBetweenFiring/eController.GetMultiplier();
		}
		
	}
}
