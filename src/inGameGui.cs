/*
 * Draws the in-game heads-up display and the pause, goal-reached, failure and high-score windows
 * with Unity's immediate-mode GUI, and carries out the player's choice to restart, exit to the
 * menu or continue. Update animates four subMenu objects. In OnGUI, an active menu becomes the
 * only window drawn and game time is held almost still while it shows. The flags fightOn, exiting
 * and restarting carry a choice from the window where it was made into CheckScore and
 * highScoreWindow, which both end with the same scene change. Other components call Failed when
 * the level is lost and NewUpgrade when an upgrade is collected; NewUpgrade either applies the
 * upgrade at once or parks it as a blinking button the player must tap.
 */
using UnityEngine;

[System.Serializable]
public class inGameGui : MonoBehaviour {
	private float nextFPS;
	private int FPS;
	private bool android;
	private cannon cannonProperties;
	private bool hasNuke;
	private levelStatus levelStats;
	private level_classes levels;
	
	public bool tutorial;
	/// <summary>
	/// Countdown of GUI passes during which the end-of-level buttons ignore taps, so a touch
	/// already in progress when the window appears cannot press them. It is set in Failed and when
	/// the goal time runs out, and decremented at the top of OnGUI.
	/// </summary>
	private int ignoreTouchesDelay;
	public AudioClip audioMenuBack;
	public AudioClip audioMenuForward;
	public AudioClip audioLose;
	public AudioClip audioWin;
	public AudioClip audioLevel;
	private AudioSource music;

	private GUISkin guiSkin;
	public GUISkin skinIPHONE;
	public GUISkin skinMEDIUM;
	public GUISkin skinIPHONE4;
	public GUISkin skinIPAD;

	public float transitionSpeed = 10.0f;
	/// <summary>
	/// The screen is split into a 16 by 24 grid. OnGUI recomputes GX and GY as the cell size in
	/// pixels, and every window lays itself out in those units.
	/// </summary>
	private int gridX = 16;
	private int gridY = 24;
	private int GX = 4;
	private int GY = 6;
	/// <summary>
	/// Set once the player chooses to keep playing after the goal time; from then on the timer
	/// shows total time and the goal-reached window is not reopened.
	/// </summary>
	private bool fightOn;
	/// <summary>
	/// exiting and restarting record which button led into CheckScore, so the score window, shown
	/// later, can finish with the same scene change; with neither set, the default is continuing to
	/// the next level.
	/// </summary>
	private bool exiting;
	private bool restarting;
	
	/// <summary>
	/// At most one of these is drawn per GUI pass, checked in the order declared here, and all of
	/// them use window ID 0.
	/// </summary>
	private subMenu mGame = new subMenu(0);
	private subMenu mTimeEnd = new subMenu(0); 
	private subMenu mFailed = new subMenu(0);
	private subMenu mScoreCheck = new subMenu(0);
	
	public Texture2D pausedTexture;
	public Texture2D exitButton;
	public Texture2D resumeButton;
	public Texture2D restartButton;
	
	public Texture2D failedHeader;
	public Texture2D timeReachedHeader;
	public Texture2D truckDestroyedHeader;
	public Texture2D shipDestroyedHeader;
	public Texture2D cannonDestroyedHeader;
	public Texture2D survivalTimeHeader;
	public Texture2D greyBacking;
	private Texture2D conditionOfFailure;
	public Texture2D fightOnButton;
	public Texture2D nextLevelButton;
	
	public Texture2D highScoreTitle;
	public Texture2D enterNameLabel;
	public Texture2D scoreOkButton;
	
	public Texture2D[] medalTextures;

	public Texture2D IGG_CannonMode;
	public Texture2D IGG_ProjectileSwitch;
	public Texture2D IGG_Score;
	public Texture2D IGG_TimeBar;
	public Texture2D IGG_MenuButton;
	public Texture2D IGG_NukeButton;
	
	public Texture2D regularButton;
	public Texture2D explosiveButton;
	public Texture2D pierceButton;
	public Texture2D rapidButton;
	public Texture2D grenadeButton;
	
	public Texture2D singleShotButton;
	public Texture2D spreadShotButton;
	public Texture2D wideShotButton;
	
	private GUIStyle dashboardStyle;
	private Texture2D currentProjectile;
	private Texture2D currentSpread;
	/// <summary>
	/// Upgrades picked up but not yet accepted, because they would replace an existing secondary
	/// projectile or spread; null when nothing is on offer.
	/// </summary>
	private upgrade projectileOnOffer;
	private upgrade multiShotOnOffer;
	
	/// <summary>
	/// Time after which upgradeFlasher toggles; with the 0.3 second step in OnGUI, an offered icon
	/// goes through one on-off cycle every 0.6 seconds.
	/// </summary>
	private float upgradeNextFlash = 0.0f;
	private bool upgradeFlasher;
	
	public virtual void Awake () {
		cannonProperties = GameObject.FindWithTag("cannon").GetComponent(typeof(cannon)) as cannon;
		// levelStatus is only looked up outside the tutorial, so tutorial scenes need not contain
		// that object.
		if(!tutorial)
			levelStats = GameObject.Find("levelStatus").GetComponent(typeof(levelStatus)) as levelStatus;
		if (Application.platform == RuntimePlatform.Android)
			android = true;
		// Skin chosen by screen height: for example, 600 pixels gives skinIPHONE, 800 gives
		// skinMEDIUM, 960 gives skinIPHONE4, and 992 or more gives skinIPAD.
		if (Screen.height < 640)
			guiSkin = skinIPHONE;
		else if (Screen.height < 880)
			guiSkin = skinMEDIUM;
		else if (Screen.height < 992)
			guiSkin = skinIPHONE4;
		else
			guiSkin = skinIPAD;
		levels = GetComponent(typeof(level_classes)) as level_classes;
		// Menu sounds and the music below ignore the listener volume, because Update mutes
		// AudioListener while the game is paused and these must still be heard in the menus.
		audio.ignoreListenerVolume = true;

		if (globals.nukeUnlocked)
			hasNuke = true;

		//MUSIC
		music = transform.Find("music").audio;
		music.ignoreListenerVolume = true;
		if (globals.music) {
			music.clip = audioLevel;
			music.loop = true;
			music.Play();		
		}
	}
	
	public virtual void Update() {
		// The fly results of all four menus are summed, and a sound plays only when the total is
		// exactly 1 (forward clip) or -1 (back clip); any other total, including 0 or two results
		// that cancel, plays nothing.
		int moveSound = 0;
		moveSound += mGame.fly(transitionSpeed);
		moveSound += mTimeEnd.fly(transitionSpeed);
		moveSound += mFailed.fly(transitionSpeed);
		moveSound += mScoreCheck.fly(transitionSpeed);
		if (moveSound == 1) {
			audio.clip = audioMenuForward;
			if (globals.soundEffects)
				audio.Play();
		}
		else if (moveSound == -1) {
			audio.clip = audioMenuBack;
			if (globals.soundEffects)
				audio.Play();
		}
		// Sound heard through the listener is muted whenever timeScale is below 1, which OnGUI
		// sets to 0.0001 while any menu shows; otherwise it follows the sound-effects setting.
		if (Time.timeScale >= 1.0f)
			if (globals.soundEffects)
				AudioListener.volume = 1;
			else
				AudioListener.volume = 0;
		else
			AudioListener.volume = 0;
	}
	
	public virtual void OnGUI() {
		// The delay counts GUI passes, and OnGUI can run several times per frame (once per GUI
		// event), so it may run out sooner than the same number of frames would.
		if (ignoreTouchesDelay > 0)
			ignoreTouchesDelay--;
		// Integer cell size; for example, a 1024 by 768 screen gives GX = 64 and GY = 32.
		GX = Screen.width / gridX;
		GY = Screen.height / gridY;	
		GUI.skin = guiSkin;
		
		Rect rect = new Rect();
		
		// While a menu is open, its window covers the whole screen at the menu's horizontal
		// offset, IgnoreShooting is repeated on every pass, and time is slowed to 0.0001 rather
		// than stopped; the HUD below is still drawn, under the window.
		if (mGame.isActive()) {

			cannonProperties.IgnoreShooting(0.1f);
			GUI.Window(0, new Rect(mGame.position(), 0, Screen.width, Screen.height), gameWindow, string.Empty);
			Time.timeScale=0.0001f;
		}
		else if (mTimeEnd.isActive()) {
			cannonProperties.IgnoreShooting(0.1f);
			GUI.Window(0, new Rect(mTimeEnd.position(), 0, Screen.width, Screen.height), timeReachedWindow, string.Empty);
			Time.timeScale=0.0001f;
		}
		else if (mFailed.isActive()) {
			cannonProperties.IgnoreShooting(0.1f);
			GUI.Window(0, new Rect(mFailed.position(), 0, Screen.width, Screen.height), failedWindow, string.Empty);
			Time.timeScale=0.0001f;
		}
		else if (mScoreCheck.isActive()) {
			cannonProperties.IgnoreShooting(0.1f);
			GUI.Window(0, new Rect(mScoreCheck.position(), 0, Screen.width, Screen.height), highScoreWindow, string.Empty);
			Time.timeScale=0.0001f;
		}
		else {
			//Menu button
			float pauseButtonHeight = Screen.height * 0.085f;
			float pauseButtonStartX = Screen.width * 0.82f;
			rect = new Rect(pauseButtonStartX, 0, Screen.width - pauseButtonStartX, pauseButtonHeight);
			if (GUI.Button(rect, string.Empty) || (android && Input.GetKeyDown(KeyCode.Menu))) {
				mGame.open(1);
			}
			Time.timeScale = 1;
		}
		
		// Static HUD frames sized in grid cells; they are pictures only, and the clickable parts
		// are separate buttons.
		GUI.DrawTexture(new Rect(0, 0, 3.5f * GX, 1.8f * GY), IGG_Score);
		GUI.DrawTexture(new Rect(Screen.width - 3 * GX, 0, 3 * GX, 2 * GY), IGG_MenuButton);
		GUI.DrawTexture(new Rect(0, Screen.height - 3.5f * GY, 4.5f * GX, 3.5f * GY), IGG_ProjectileSwitch);
		GUI.DrawTexture(new Rect(5 * GX, Screen.height - 2 * GY, 6 * GX, 2 * GY), IGG_TimeBar);
		GUI.DrawTexture(new Rect(Screen.width - 4.5f * GX, Screen.height - 3.5f * GY, 4.5f * GX, 3.5f * GY), IGG_CannonMode);
		// The nuke can be used once per level: pressing it clears hasNuke, and failedWindow clears
		// it as well.
		if (hasNuke) {
			rect = new Rect(6 * GX, 0, 4 * GX, 2 * GX);
			GUI.DrawTexture(rect, IGG_NukeButton);
			if (GUI.Button(rect, string.Empty)) {
				cannonProperties.DropNuke();
				hasNuke = false;
			}
		}
		
		GUI.Label(new Rect(5, 0, Screen.width / 4, Screen.height * 0.07f), "SCORE \n" + cannonProperties.score);
		
		if (tutorial == false) {
			// Seconds left until the goal survival time; timeSinceLevelLoad is scaled time, so it
			// barely advances while a menu holds timeScale at 0.0001.
			float timer = levelStats.survivalTime - Time.timeSinceLevelLoad;
			string timerString = null;
			if (timer > 0)
				timerString = levels.FormatTime(timer);
			else {
				// When the countdown reaches zero, the goal-reached window opens once. These
				// checks stop it reopening on every pass while it or the score window is up, and
				// fightOn keeps it closed for the rest of the level.
				if (!fightOn && !mTimeEnd.isActive() && !mScoreCheck.isActive()) {
					if (globals.music) {
						music.clip = audioWin;
						music.loop = false;
						music.Play();
					}
					
					mTimeEnd.open(1);
					// Taps are ignored for about 2.5 seconds' worth of passes at the last frame's
					// rate; for example, 0.02 seconds per frame gives 125.
					ignoreTouchesDelay = (int) (2.5f / Time.deltaTime);
					levelStats.Victory();
				}
				// Before fightOn, a finished countdown leaves timerString null, which concatenates
				// as empty text after the label.
				if (fightOn)
					timerString = levels.FormatTime(Time.timeSinceLevelLoad);
			}
			
			rect = new Rect(Screen.width / 4, Screen.height * 0.93f, Screen.width / 2, Screen.height * 0.07f);
			if (fightOn)
				GUI.Box(rect, "TOTAL TIME: \n" + timerString);
			else
				GUI.Box(rect, "TIME UNTIL GOAL: \n" + timerString);
		}
		else {
			rect = new Rect(Screen.width / 4, Screen.height * 0.93f, Screen.width / 2, Screen.height * 0.07f);
			GUI.Box(rect, "TUTORIAL");
		}
		
		// Button sizes and margins are fractions of screen width, so the buttons stay square; for
		// example, on a 1000 pixel wide screen the main button is 91 pixels across.
		float buttonWidth = Screen.width * 0.091f;
		float buttonStartX = Screen.width * 0.006f;
		float buttonStartY = Screen.width * 0.005f;
		
		Rect masterButton = new Rect(buttonStartX, Screen.height - buttonStartY - buttonWidth, buttonWidth, buttonWidth);
		Rect submasterButton = new Rect((Screen.width * 0.1f) + buttonStartX, Screen.height - buttonStartY - buttonWidth/2, buttonWidth/2, buttonWidth/2);
		Rect masterTotalButton = new Rect((Screen.width * 0.1f) + buttonStartX, Screen.height - buttonStartY - buttonWidth, buttonWidth/2, buttonWidth/2);
		
		// With a secondary projectile, the large bottom-left button shows the selected projectile
		// and the half-size button beside it shows the other one; either button toggles the
		// selection. Without one, a plain box shows the regular projectile.
		if (cannonProperties.secondaryType > 0) {
			if (GUI.Button(masterButton, GetProjImage(cannonProperties.projSelect)))
				ChangeProjectile(cannonProperties);
			// When projSelect is 0 or secondaryType, as ChangeProjectile leaves it, this
			// difference gives the unselected type: with secondaryType 3, projSelect 0 shows type
			// 3 and projSelect 3 shows type 0.
			Texture2D secondaryImage = GetProjImage(cannonProperties.secondaryType - cannonProperties.projSelect);
			if (GUI.Button(submasterButton, secondaryImage))
				ChangeProjectile(cannonProperties);
			// Remaining secondary ammo, rounded to a whole number, in the small slot above the
			// alternate button.
			GUI.Label(masterTotalButton, Mathf.Round(cannonProperties.secondaryAmmo).ToString());
		}
		else
				GUI.Box(masterButton, GetProjImage(0));
		
		// The same layout mirrored at the bottom right for the spread selector, using spreadType
		// and spreadSelect in the same way.
		masterButton = new Rect(Screen.width - buttonStartX - buttonWidth, Screen.height - buttonStartY - buttonWidth, buttonWidth, buttonWidth);
		submasterButton = new Rect(Screen.width - buttonStartX*2 - (buttonWidth*1.5f), Screen.height - buttonStartY - buttonWidth/2, buttonWidth/2, buttonWidth/2);
		
		if (cannonProperties.spreadType > 0) {
			if (GUI.Button(masterButton, GetSpreadImage(cannonProperties.spreadSelect)))
				ChangeSpread(cannonProperties);
			Texture2D secondaryImage = GetSpreadImage(cannonProperties.spreadType - cannonProperties.spreadSelect);
			if (GUI.Button(submasterButton, secondaryImage))
				ChangeSpread(cannonProperties);
		}
		else
				GUI.Box(masterButton, GetSpreadImage(0));
		
		// Toggles every 0.3 seconds of scaled time, which drives the blinking of offered upgrades.
		if (upgradeNextFlash < Time.time) {
			upgradeNextFlash = Time.time + 0.3f;
			upgradeFlasher = !upgradeFlasher;
		}
		
		float newX = (Screen.width * 0.1f) + (buttonStartX*4) +(buttonWidth/2);
		float newY = Screen.height - buttonStartY - buttonWidth;
		Rect upgradeButtonRect = new Rect();
		Vector3 newCoords = new Vector3();
		GUIContent guiContent = null;
		if (projectileOnOffer != null) {
			// The offer button is placed by interpolating with GetCoordinateLerp, where 0 puts it
			// at the pickup's screen coordinates and 1 at its slot right of the projectile
			// buttons. It shows its icon while the value is below 1, then blinks with
			// upgradeFlasher.
			newCoords = Vector3.Lerp(projectileOnOffer.GetScreenCoordinates(), new Vector3(newX, newY), projectileOnOffer.GetCoordinateLerp());
			upgradeButtonRect = new Rect(newCoords.x, newCoords.y, buttonWidth, buttonWidth);
			
			if (upgradeFlasher || projectileOnOffer.GetCoordinateLerp() < 1.0f)
				guiContent = new GUIContent(GetProjImage(projectileOnOffer.projectileType));
			else
				guiContent = new GUIContent(string.Empty);
			
			// Tapping accepts the offer, which applies the upgrade and clears the field so the
			// button disappears.
			if (GUI.Button(upgradeButtonRect, guiContent)) {
				projectileOnOffer.GiveUpgrade();
				projectileOnOffer = null;
			}
		}
		
		// The spread offer's slot lies to the left of the spread buttons.
		newX = Screen.width - (buttonStartX*4) - (buttonWidth*2.5f);
		newY = Screen.height - buttonStartY - buttonWidth;
		if (multiShotOnOffer != null) {
			newCoords = Vector3.Lerp(multiShotOnOffer.GetScreenCoordinates(), new Vector3(newX, newY), multiShotOnOffer.GetCoordinateLerp());
			upgradeButtonRect = new Rect(newCoords.x, newCoords.y, buttonWidth, buttonWidth);
			
			if (upgradeFlasher || multiShotOnOffer.GetCoordinateLerp() < 1.0f)
				guiContent = new GUIContent(GetSpreadImage(multiShotOnOffer.multiType));
			else
				guiContent = new GUIContent(string.Empty);
			
			if (GUI.Button(upgradeButtonRect, guiContent)) {
				multiShotOnOffer.GiveUpgrade();
				multiShotOnOffer = null;
			}
		}
		
	}
	
	/// <summary>
	/// Toggles between the regular projectile (0) and the secondary type; ChangeSpread does the
	/// same for spread.
	/// </summary>
	public virtual void ChangeProjectile(cannon cannonProperties) {
		if (cannonProperties.projSelect == 0)
			cannonProperties.projSelect = cannonProperties.secondaryType;
		else
			cannonProperties.projSelect = 0;
	}
	
	public virtual void ChangeSpread(cannon cannonProperties) {
		if (cannonProperties.spreadSelect == 0)
			cannonProperties.spreadSelect = cannonProperties.spreadType;
		else
			cannonProperties.spreadSelect = 0;
	}
	
	/// <summary>
	/// Maps a projectile type to its button texture; unknown numbers fall back to the regular
	/// button, just as 0 does.
	/// </summary>
	public virtual Texture2D GetProjImage(int number) {
		Texture2D image = null;
		switch (number) {
			case 0:
				image = regularButton;
			break;
			case 1:
				image = explosiveButton;
			break;
			case 2:
				image = pierceButton;
			break;
			case 3:
				image = rapidButton;
			break;
			case 4:
				image = grenadeButton;
			break;
			default:
				image = regularButton;
			break;
		}
		return image;
	}
	
	/// <summary>
	/// Spread type 1 maps to the wide-shot texture and 2 to the spread-shot texture; anything else
	/// shows single shot.
	/// </summary>
	public virtual Texture2D GetSpreadImage(int number) {
		Texture2D image = null;
		switch (number) {
			case 0:
				image = singleShotButton;
			break;
			case 1:
				image = wideShotButton;
			break;
			case 2:
				image = spreadShotButton;
			break;
			default:
				image = singleShotButton;
			break;
		}
		return image;
	}
	
	/// <summary>
	/// Pause window: a single column of buttons, each drawn as a texture with an invisible button
	/// on top, stepping down by one button height. On Android, the Escape key also resumes.
	/// </summary>
	public virtual void gameWindow(int windowID) {
		Rect rect = new Rect();
		
		// For example, with GX = 64 and GY = 32 the buttons start 288 pixels in and are 448 wide
		// and 112 high.
		int buttonPosX = 4 * GX + (int)(0.5f * GX);
		int buttonWidth = 7 * GX;
		int buttonHeight = (int)(3.5f * GY);
		int buttonSpacing = 0 * GY;
		
		int singleColumnPosY = 3 * GY;
		
		rect = new Rect(4 * GX, singleColumnPosY + 1 * GY, 8 * GX, 2 * GY);
		GUI.DrawTexture(rect, pausedTexture);
		
		singleColumnPosY += buttonHeight + buttonSpacing;
		rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
		GUI.DrawTexture(rect, resumeButton);
		if (GUI.Button(rect, string.Empty) || (android && Input.GetKeyDown(KeyCode.Escape))) {			
			mGame.close(1);
		}
		
		singleColumnPosY += buttonHeight + buttonSpacing;
		rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
		GUI.DrawTexture(rect, restartButton);
		// Restarting from the pause menu reloads the scene directly, with no high-score check.
		// timeScale is reset first because it is 0.0001 while paused and keeps that value across a
		// scene load.
		if (GUI.Button(rect, string.Empty)) {
			Time.timeScale=1;
			globals.LoadLevel(Application.loadedLevel);
		}
		
		singleColumnPosY += buttonHeight + buttonSpacing;
		rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
		GUI.DrawTexture(rect, exitButton);
		if (GUI.Button (rect, string.Empty)) {
			Time.timeScale=1;
			if (tutorial)
				globals.LoadLevel(0);
			else {
				// Leaving after the goal time has passed counts as a finished level, so the score
				// goes through CheckScore with exiting set; before that point the player simply
				// returns to scene 0.
				if (Time.timeSinceLevelLoad > levelStats.survivalTime) { //if level is complete when you exit
					mGame.close(-1);
					exiting = true;
					CheckScore();
				}
				else
					globals.LoadLevel(0);
			}
		}
		
		singleColumnPosY += buttonHeight + buttonSpacing;
	}
	
	public virtual void timeReachedWindow(int windowID) {
		Rect rect = new Rect();
		
		int buttonPosX = 4 * GX + (int)(0.5f * GX);
		int buttonWidth = 7 * GX;
		int buttonHeight = (int)(3.5f * GY);
		int buttonSpacing = 0 * GY;
		
		int singleColumnPosY = 4 * GY;
		
		rect = new Rect(4 * GX, singleColumnPosY+1 * GY, 8 * GX, 2 * GX);
		GUI.DrawTexture(rect, timeReachedHeader);
		
		singleColumnPosY += buttonHeight + buttonSpacing;
		rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
		GUI.DrawTexture(rect, fightOnButton);
		// Fight on closes the window, sets fightOn so the timer switches to total time, and
		// restarts the looping level music that the win jingle replaced. The touch delay applies
		// to taps but not to the Android Escape key.
		if ((GUI.Button(rect, string.Empty) && ignoreTouchesDelay == 0) || (android && Input.GetKeyDown(KeyCode.Escape))) {
			mTimeEnd.close(1);
			fightOn = true;
			if (globals.music) {
				music.clip = audioLevel;
				music.loop = true;
				music.Play();		
			}
		}
		
		singleColumnPosY += buttonHeight + buttonSpacing;
		
		// When levelStats.endToMenu is set, the next-level button is left out and the exit button
		// moves up into its place.
		if (!levelStats.endToMenu) {
			rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
			GUI.DrawTexture(rect, nextLevelButton);
			// Continuing sets neither flag, so the default branch of CheckScore, or later of the
			// score window, calls levelStats.WinAndContinue.
			if (GUI.Button(rect, string.Empty) && ignoreTouchesDelay == 0) {
				Time.timeScale=1;
				mTimeEnd.close(-1);
				CheckScore();
			}
		
			singleColumnPosY += buttonHeight + buttonSpacing;
		}
		
		rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
		GUI.DrawTexture(rect, exitButton);
		if (GUI.Button(rect, string.Empty) && ignoreTouchesDelay == 0) {
			Time.timeScale=1;
			mTimeEnd.close(-1);
			exiting = true;
			CheckScore();
		}
	}
	
	public virtual void failedWindow(int windowID) {
		// Clearing hasNuke on every pass hides the nuke button once the level is lost.
		hasNuke = false;
		Rect rect = new Rect();
		
		int buttonPosX = 4 * GX + (int)(0.5f * GX);
		int buttonWidth = 7 * GX;
		int buttonHeight = (int)(3.5f * GY);
		int buttonSpacing = 0 * GY;
		
		int singleColumnPosY = 4 * GY;
		
		// Two layouts. If the loss comes before the goal time, the reason header chosen in Failed
		// is shown with restart and exit only, and both leave without a score check. If it comes
		// after the goal time has passed, the window becomes a results screen that routes every
		// choice through CheckScore.
		if (levelStats.survivalTime - Time.timeSinceLevelLoad > 0) {
			rect = new Rect(4 * GX, singleColumnPosY, 8 * GX, 2 * GY);
			GUI.DrawTexture(rect, failedHeader);
			
			singleColumnPosY += (2 * GY) + buttonSpacing;
			rect = new Rect(4 * GX, singleColumnPosY, 8 * GX, 2 * GY);
			GUI.DrawTexture(rect, conditionOfFailure);
			
			singleColumnPosY += (2 * GY) + buttonSpacing;
			rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
			GUI.DrawTexture(rect, restartButton);
			if ((GUI.Button(rect, string.Empty) && ignoreTouchesDelay == 0)) {
				globals.LoadLevel(Application.loadedLevel);
			}
		
			singleColumnPosY += buttonHeight + buttonSpacing;
			rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
			GUI.DrawTexture(rect, exitButton);
			if ((GUI.Button(rect, string.Empty) && ignoreTouchesDelay == 0)) {
				Time.timeScale=1;
				globals.LoadLevel(0);
			}
		}
		else {
			// levels.scenes holds, for each scene index, a location index in column 0 and a map
			// number in column 1; both are used here to look up medals.
			int locationIndex = levels.scenes[Application.loadedLevel,0];
			int mapNumber = levels.scenes[Application.loadedLevel,1];
			
			singleColumnPosY = 0 * GY; //0 is where the header starts.
			
			rect = new Rect(4 * GX, singleColumnPosY, 8 * GX, 2 * GY);
			GUI.DrawTexture(rect, cannonDestroyedHeader);
			
			singleColumnPosY += (2 * GY) + buttonSpacing;
			rect = new Rect(4 * GX, singleColumnPosY, 8 * GX, 2 * GY);
			GUI.DrawTexture(rect, survivalTimeHeader);
			
			singleColumnPosY += (2 * GY) + buttonSpacing;
			rect = new Rect(4 * GX, singleColumnPosY, 8 * GX, 2 * GY);
			GUI.DrawTexture(rect, greyBacking);
			GUI.Box(rect, levels.FormatTime(Time.timeSinceLevelLoad));
			
			// GiveMedal receives the whole seconds survived; a result above 0 selects
			// medalTextures[result - 1], and 0 draws no medal.
			int currentMedal = levels.GiveMedal(locationIndex, mapNumber, (int)Time.timeSinceLevelLoad);
			rect = new Rect(4 * GX, (singleColumnPosY - (0.3f * GY)), 2.6f * GX, 2.6f * GX);
			if (currentMedal > 0)
				GUI.DrawTexture(rect, medalTextures[currentMedal-1]);
			
			singleColumnPosY += (2 * GY) + buttonSpacing;
			if (!levelStats.endToMenu) {
				rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
				GUI.DrawTexture(rect, nextLevelButton);
				if ((GUI.Button(rect, string.Empty) && ignoreTouchesDelay == 0)) {
					Time.timeScale=1;
					mFailed.close(-1);
					CheckScore();
				}
				singleColumnPosY += buttonHeight + buttonSpacing;
			}
			
			rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
			GUI.DrawTexture(rect, restartButton);
			// Restart here sets restarting so that, after any high-score entry, the same scene is
			// loaded again.
			if ((GUI.Button(rect, string.Empty) && ignoreTouchesDelay == 0)) {
				Time.timeScale=1;
				mFailed.close(-1);
				restarting = true;
				CheckScore();
			}
		
			singleColumnPosY += buttonHeight + buttonSpacing;
			rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
			GUI.DrawTexture(rect, exitButton);
			if ((GUI.Button(rect, string.Empty) && ignoreTouchesDelay == 0)) {
				Time.timeScale=1;
				mFailed.close(-1);
				exiting = true;
				CheckScore();
				
			}
		
			
			singleColumnPosY += buttonHeight + buttonSpacing;
			// Below the buttons, the medal time thresholds are listed with medal index 2 first and
			// 0 last, each next to its medal icon.
			rect = new Rect(4 * GX, singleColumnPosY, 8 * GX, 2 * GY);
			GUI.DrawTexture(rect, greyBacking);
			GUI.Box(rect, levels.FormatTime(levels.GetMedal(locationIndex, mapNumber, 2)));
			
			rect = new Rect(4.5f * GX, singleColumnPosY, 2 * GY, 2 * GY);
			
			GUI.DrawTexture(rect, medalTextures[2]);


			singleColumnPosY += (2 * GY) + buttonSpacing;
			
			rect = new Rect(4 * GX, singleColumnPosY, 8 * GX, 2 * GY);
			GUI.DrawTexture(rect, greyBacking);
			GUI.Box(rect, levels.FormatTime(levels.GetMedal(locationIndex, mapNumber, 1)));
			
			rect = new Rect(4.5f * GX, singleColumnPosY, 2 * GY, 2 * GY);
			GUI.DrawTexture(rect, medalTextures[1]);
			
			singleColumnPosY += (2 * GY) + buttonSpacing;

			
			rect = new Rect(4 * GX, singleColumnPosY, 8 * GX, 2 * GY);
			GUI.DrawTexture(rect, greyBacking);
			GUI.Box(rect, levels.FormatTime(levels.GetMedal(locationIndex, mapNumber, 0)));
			
			rect = new Rect(4.5f * GX, singleColumnPosY, 2 * GY, 2 * GY);
			GUI.DrawTexture(rect, medalTextures[0]);
		}
	}
	
	public virtual void highScoreWindow(int windowID) {
		Rect rect = new Rect();
		
		int buttonPosX = 4 * GX + (int)(0.5f * GX);
		int buttonWidth = 7 * GX;
		int buttonHeight = (int)(3.5f * GY);
		int buttonSpacing = 0 * GY;
		
		int singleColumnPosY = 5 * GY;
		
		rect = new Rect(4 * GX, singleColumnPosY+1 * GY, 8 * GX, 2 * GX);
		GUI.DrawTexture(rect, highScoreTitle);
		
		singleColumnPosY += buttonHeight + buttonSpacing;
		rect = new Rect(8 * GX - buttonWidth/2, singleColumnPosY, buttonWidth, buttonHeight / 2);
		GUI.DrawTexture(rect, enterNameLabel);
		
		singleColumnPosY += buttonHeight / 2 + buttonSpacing;
		rect = new Rect(3 * GX, singleColumnPosY, 10 * GX, buttonHeight / 2);
		// Edits the name stored on the cannon directly, limited to 15 characters.
		cannonProperties.playerName = GUI.TextField(rect, cannonProperties.playerName, 15);
		
		singleColumnPosY += buttonHeight / 2 + buttonSpacing;
		rect = new Rect(buttonPosX, singleColumnPosY, buttonWidth, buttonHeight);
		GUI.DrawTexture(rect, scoreOkButton);
		// OK saves the score, then ends the same way CheckScore would have without a high score,
		// using the exiting and restarting flags.
		if (GUI.Button(rect, string.Empty)) {
			HighScores.AddScore(Application.loadedLevel, cannonProperties.playerName, cannonProperties.score);
			Time.timeScale = 1.0f;
			if (exiting) { 		//Exit to Menu
				globals.LoadLevel(0);
			}
			else if (restarting)	//Restart
				globals.LoadLevel(Application.loadedLevel);
			else 				//Next (default)
				levelStats.WinAndContinue();
		}
		
		singleColumnPosY += buttonHeight + buttonSpacing;
	}
	
	/// <summary>
	/// Called when the level is lost: 0, 1 and 2 pick the header naming what was destroyed, and any
	/// other value keeps the previous conditionOfFailure. It then plays the lose music once and
	/// opens the failure window with the same 2.5 second touch delay as the goal window.
	/// </summary>
	public virtual void Failed(int failureType) {
		switch (failureType) {
			case 0: //Base
				conditionOfFailure = cannonDestroyedHeader;
			break;
			case 1: //Truck
				conditionOfFailure = truckDestroyedHeader;
			break;
			case 2: //Player Ship
				conditionOfFailure = shipDestroyedHeader;
			break;
		}
		
		if (globals.music) {
			music.clip = audioLose;
			music.loop = false;
			music.Play();		
		}
		
		mFailed.open(1);
		ignoreTouchesDelay = (int) (2.5f / Time.deltaTime);
	}
	
	/// <summary>
	/// Shared end step for the score-bearing exits; callers set exiting or restarting first. A high
	/// score opens the name window, which performs the scene change after saving; otherwise the
	/// scene change happens here at once.
	/// </summary>
	public virtual void CheckScore() {
		if (HighScores.IsScoreHigh(Application.loadedLevel, cannonProperties.score))
			mScoreCheck.open(1);
		else	//exiting, restarting, and continuing are done in the highScoreWindow() function
			if (exiting) 		//Exit to Menu
				globals.LoadLevel(0);
			else if (restarting)	//Restart
				globals.LoadLevel(Application.loadedLevel);
			else 				//Next (default)
				levelStats.WinAndContinue();
	}
	
	public virtual void NewUpgrade(Transform upg) {
		upgrade upgComponent = upg.GetComponent(typeof(upgrade)) as upgrade;
		// Each collected upgrade is worth 500 points, and a new projectile or spread upgrade
		// expires any offer of the same kind that is still waiting.
		cannonProperties.score += 500;
		if (upgComponent.projectileType > 0) {
			if (projectileOnOffer != null)
				projectileOnOffer.ExpireOffer();
			// A projectile upgrade is applied at once when there is no secondary yet or it matches
			// the current one; otherwise it is parked as an offer, so the player decides whether
			// to swap.
			if (cannonProperties.secondaryType == 0 || cannonProperties.secondaryType == upgComponent.projectileType) {
				upgComponent.GiveUpgrade();
				projectileOnOffer = null;
			}
			else {
				projectileOnOffer = upgComponent;
			}
		}
		else if (upgComponent.multiType > 0) {
			if (multiShotOnOffer != null)
				multiShotOnOffer.ExpireOffer();
			// A spread upgrade is applied at once only when there is no spread yet; otherwise it
			// waits as an offer, even when it is the same type.
			if (cannonProperties.spreadType == 0) {
				upgComponent.GiveUpgrade();
				multiShotOnOffer = null;
			}
			else {
				multiShotOnOffer = upgComponent;
			}
		}
		else {
			// Upgrades that are neither a projectile nor a spread type are always applied straight
			// away.
			upgComponent.GiveUpgrade();
		}
	}
	
	public virtual void StopMusic() { music.Stop(); }
	
	public virtual void Main () {}
}
