/*
 * Serializable data pairing a transform with an exit time.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Truck {
	public  Transform tForm;
	public float exitTime;
}
