/*
 * Spawns enemyPrefab at this hidden marker, first after firstSpawn seconds and then at intervals
 * of at least five seconds. Each enemy may have its life raised by a random roll against the level
 * difficulty.
 */
using UnityEngine;

public class enemySpawner : MonoBehaviour {
	
	public Transform enemyPrefab;
	
	public float spawnDelay = 4;
	public float firstSpawn = 3;
	
	
	private float nextSpawn;
	private levelStatus levelStats = null;
	
	// on 0, it's 1, 2 and 3 life
	// overwrites
	// it would have been better to calculate this, but it's easier to just do this.
	private float lifeDifficultyThreshold1 = 3;
	private float lifeDifficultyThreshold2 = 6;
	
	// Use this for initialization
	public virtual void Awake () 
	{
		nextSpawn = Time.time + firstSpawn;
		renderer.enabled = false;
		levelStats = GameObject.Find("levelStatus").GetComponent(typeof(levelStatus)) as levelStatus;
		
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if(Time.time >= nextSpawn)
		{
			enemyController eScript = ((Transform)Instantiate(enemyPrefab, transform.position, transform.rotation)).GetComponent(typeof(enemyController)) as enemyController;
		
			if(eScript != null)
			{
				// The roll is uniform from 0 to difficulty. At difficulty 8, a roll of 6 or more
				// (a one-in-four chance) gives life3, a roll from 3 up to 6 gives life2, and a
				// roll below 3 keeps the prefab's life.
				float lifeAdd = Random.Range(0f, levelStats.difficulty);
				if(lifeAdd >= lifeDifficultyThreshold2)			// 3 life
					eScript.life = eScript.life3;
				else if(lifeAdd >= lifeDifficultyThreshold1)		// 2 life
					eScript.life = eScript.life2;
			}
			
		
			// The wait is spawnDelay minus difficulty, but never less than 5 seconds; with the
			// default spawnDelay of 4 it is always 5.
			nextSpawn = Time.time + Mathf.Max(5, spawnDelay - levelStats.difficulty);
		}
	}
}
