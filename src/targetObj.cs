/*
 * Pairs a Transform with a tutorialTarget reference stored by SetScript and returned by GetScript.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class targetObj
{
	public Transform tform;
	private tutorialTarget targetScript;
	

public virtual tutorialTarget GetScript (){
	return targetScript;
}

public virtual void  SetScript ( tutorialTarget script  ){
	targetScript = script;
}
}
