/*
 * Holds fixed data for five locations of two stages each: scene numbers, unlock flags and three
 * medal time thresholds per stage. Awake must run before scenes is read, since it fills locations
 * and then builds scenes from them.
 */
using UnityEngine;

[System.Serializable]
public class level_classes : MonoBehaviour {
	private int totalLevels = 5;
	public location[] locations = new location[5];
	/// <summary>
	/// Reverse lookup built in Awake: the row is a scene number, column 0 its location index and
	/// column 1 its stage (0 or 1).
	/// </summary>
	public int[,] scenes = new int[20,2];

	/// <summary>
	/// Indexed [location][stage][tier]; each inner array lists three ascending thresholds.
	/// </summary>
	private int[][][] medals = new int[][][] {
		new int[][] { 
			new int[] { 165, 240, 330 },
			new int[] { 180, 255, 360 }
		},
		new int[][] { 
			new int[] { 165, 240, 360 },
			new int[] { 165, 240, 360 }
		},
		new int[][] { 
			new int[] { 185, 260, 330 },
			new int[] { 195, 270, 390 }
		},
		new int[][] { 
			new int[] { 195, 270, 390 },
			new int[] { 175, 250, 370 }
		},
		new int[][] { 
			new int[] { 225, 300, 400 },
			new int[] { 285, 360, 480 }
		}
	};

	public void Awake () {
		locations[0].stage1scene = 2;
		locations[0].s1unlocked = true;
		locations[0].stage2scene = 3;
		locations[0].s2unlocked = false;
		locations[1].stage1scene = 4;
		locations[1].s1unlocked = false;
		locations[1].stage2scene = 5;
		locations[1].s2unlocked = false;
		locations[2].stage1scene = 6;
		locations[2].s1unlocked = false;
		locations[2].stage2scene = 7;
		locations[2].s2unlocked = false;
		locations[3].stage1scene = 8;
		locations[3].s1unlocked = false;
		locations[3].stage2scene = 9;
		locations[3].s2unlocked = false;
		locations[4].stage1scene = 10;
		locations[4].s1unlocked = false;
		locations[4].stage2scene = 11;
		locations[4].s2unlocked = false;
		
		// Example: location 1 has stage2scene 5, so scenes[5,0] becomes 1 and scenes[5,1] becomes
		// 1.
		for (int i = 0; i < totalLevels; i ++) {
			scenes[locations[i].stage1scene,0] = i;
			scenes[locations[i].stage1scene,1] = 0;
			scenes[locations[i].stage2scene,0] = i;
			scenes[locations[i].stage2scene,1] = 1;
		}
	}

	public int GetMedal(int location, int stage, int medal) {
		return medals[location][stage][medal];
	}

	/// <summary>
	/// Checks the thresholds from lowest to highest and returns the highest tier whose threshold
	/// the time meets or exceeds.
	/// </summary>
	public int GiveMedal(int loc, int stage, int time) {
		return time >= GetMedal(loc, stage, (int)medal.bronze - 1) 
			? ( time >= GetMedal(loc, stage, (int)medal.silver - 1)
			    ? (time >= GetMedal(loc, stage, (int)medal.gold - 1) ? (int)medal.gold : (int)medal.silver)
			    : (int)medal.bronze)
			: (int)medal.nomedal;
	}

	/// <summary>
	/// Example: 75.5 gives m 1, s 15 and cents 50, returned as "01:15:50".
	/// </summary>
	public string FormatTime(float time) {
		int m = (int)Mathf.Floor(time/60);
		int s = (int)Mathf.Floor(time-m*60);
		int cents = (int)Mathf.Floor((time-s-m*60)*100);
		string ms = "" + cents;
		string ss = "" + s;
		string mms = "" + m;

		if (cents <= 9) {
			ms = "0" + ms;
		}

		if (s <= 9) {
			ss = "0" + ss;
		}

		if (m <= 9) {
			mms = "0" + mms;
		}

		return (mms + ":" + ss + ":" + ms);
	}


}
