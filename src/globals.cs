using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class globals {
		public static int nextLevel;	//MainMenu loads this level when a play button is pressed.
		public static bool nukeUnlocked = false;
		public static bool soundEffects = true;
		public static bool music = true;
		public static bool infiniteAmmoUnlocked = false;
		public static bool infiniteAmmoEnabled = false;
	
      public static void LoadLevel (int level) {
      	nextLevel = level;
       	Application.LoadLevel("LoadingScreen");
       	
      }
}
