using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class truckCourse : MonoBehaviour
{
	public Transform[] checkpoints;	//Tower path the truck will move through
	
public virtual void Main (){}
}
