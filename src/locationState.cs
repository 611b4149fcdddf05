/*
 * Stores a location's unlock flag behind overridable methods, plus each stage's unlock flag and
 * medal.
 */
using UnityEngine;

[System.Serializable]
public class locationState {
	private bool unlocked = false;
	public bool s1unlocked;
	public int s1medal;
	public bool s2unlocked;
	public int s2medal;

	public virtual void Unlock() {
		unlocked = true;
	}

	public virtual bool IsUnlocked() {
		return unlocked;
	}
}
