/*
 * Destroys its object once more than five seconds have passed since the level loaded, not since
 * the object appeared.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class destroyme : MonoBehaviour {
	public virtual void Update () {
	if(Time.timeSinceLevelLoad > 5 ) Destroy(gameObject);
	}
}
