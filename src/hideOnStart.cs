/*
 * Hides this object's renderer when it loads, while the object stays active for its other
 * components.
 */
using UnityEngine;

public class hideOnStart : MonoBehaviour 
{
	
	public virtual void Awake () 
	{
		// turn off the renderer.
		renderer.enabled = false;
	}
}
