/*
 * Keeps an integer life that piercing shots and explosive blasts reduce on trigger contact;
 * LateUpdate explodes the object once life is zero or below.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class obstacle : MonoBehaviour
{
	public Transform explosionPrefab;
	public int life = 10;	//Failsafe
	
public virtual void  OnTriggerEnter ( Collider  collision  ){
	string t = collision.gameObject.tag;
	if(t == "pierce shot"){	//Bullet
		float damage = (collision.gameObject.GetComponent (typeof(piercingShot)) as piercingShot).damage;
		// Damage is a float but life is an int, so life 10 hit for 2.5 becomes (int)7.5, which is
		// 7.
		life = (int)(life - damage);
	}
	else if(t == "explosive blast"){	//Plastic!
		float strength = (collision.gameObject.GetComponent (typeof(explosiveBlast)) as explosiveBlast).damage;
		life = (int)(life - strength);
		// Push scales with blast damage: damage 3 gives an impulse of 30 within radius 100.
		rigidbody.AddExplosionForce(10.0f * strength, collision.transform.position, 100.0f, 0, ForceMode.Impulse);
	}
}

//Kill obstacle if dead
public virtual void  LateUpdate (){
	if(life <= 0)
		Explode();
}

public virtual void Main (){}

//Explode
public virtual void  Explode (){
	Instantiate(explosionPrefab, transform.position + new Vector3(0,3,0), transform.rotation);
	Destroy(gameObject);
}
}
