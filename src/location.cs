using UnityEngine;

[System.Serializable]
public class location {
	//scene number to load
	public int stage1scene;
	//whether stage 1 is unlocked
	public bool s1unlocked;
	
	public int stage2scene;
	public bool s2unlocked;
	
	//this location is unlocked if either stage has been unlocked
	private bool unlocked;
	
	public int s1medal;
	public int s2medal;
	
	//check if this location has been unlocked and update variable accordingly
	public virtual void CheckUnlock() {
		if (s1unlocked || s2unlocked)
			unlocked=true;
	}
	
	public virtual bool IsUnlocked() {
		return unlocked;
	}
}
