/*
 * Drives a Unity main menu built from immediate-mode GUI windows. It loads progress and settings
 * from PlayerPrefs, decides which bonus and notification screens to show, and lets the player pick
 * a location and stage, view info pages and high scores, edit a name, and toggle sound and music.
 * Each screen is a subMenu: a button press closes the current one toward one side and opens the
 * next from the other side. Update advances every subMenu's slide and plays a forward or back
 * clip, and OnGUI draws each active screen shifted by its slide position. Awake runs before Start,
 * and Start fills levels before InitializeLevelStatus reads it.
 */
using UnityEngine;
using System;

[Serializable]
public class mainMenu : MonoBehaviour
{
    /// <summary>
    /// Chosen in Start from the screen height and applied at the start of every OnGUI pass.
    /// </summary>
    private GUISkin guiSkin;
    private AudioSource bgMusic;
    /// <summary>
    /// Set only on Android, where it enables the Escape key handling in the windows.
    /// </summary>
    private bool android = false;
    public GUISkin skinIPHONE;
    public GUISkin skinMEDIUM;
    public GUISkin skinIPHONE4;
    public GUISkin skinIPAD;
    public float transitionSpeed = 10.0F;
    /// <summary>
    /// The screen is laid out on a 16 by 24 grid; OnGUI divides the screen size by these values to
    /// get one cell's size in pixels.
    /// </summary>
    private float gridX = 16;
    private float gridY = 24;
    /// <summary>
    /// Pixel size of one grid cell. OnGUI recomputes it before any window uses it, so the layout
    /// follows changes in screen size.
    /// </summary>
    private float GX = 4.0F;
    private float GY = 6.0F;
    
    //INPUT - Window Layout
    private Rect backButtonRect;
    private Rect titleRect;
    
    //INPUT - Level Select Stuff
    private level_classes levels;
    /// <summary>
    /// Set together with locationIndex when a location button is pressed. stageSelectWindow reads
    /// both, and it is only reached after a location has been chosen.
    /// </summary>
    private location selectedLocation;
    private int locationIndex;
    public int tutorialLevel;
    
    //INPUT - Player Name
    public string playerName = "Player";
    
    //INPUT - Audio Clips
    public AudioClip audioMenuBack;
    public AudioClip audioMenuForward;
    
    //Window State Handling
    private subMenu mMain = new subMenu(1);
    /// <summary>
    /// Every screen below starts inactive. mMain, declared above with state 1 at x position 0, is
    /// shown in place with no slide at launch.
    /// </summary>
    private subMenu mInfo = new subMenu(0);
    private subMenu mHighScores = new subMenu(0);
    private subMenu mLocationSelect = new subMenu(0);
    private subMenu mStageSelect = new subMenu(0);
    private subMenu mNuke = new subMenu(0);
    private subMenu mAmmo = new subMenu(0);
    private subMenu mLevelUnlocked = new subMenu(0);
    
    //INPUT - Main Menu Textures
    public Texture2D backButton;
    public Texture2D mainTitle;
    public Texture2D playerNameLabel;
    public Texture2D startButton;
    public Texture2D infoButton;
    public Texture2D tutorialButton;
    public Texture2D highScoresButton;
    public Texture2D exitGameButton;
    public Texture2D sEffectsOffButton;
    public Texture2D sEffectsOnButton;
    public Texture2D musicOffButton;
    public Texture2D musicOnButton;
    public Texture2D nukeAvailable;
    public Texture2D infiniteAmmoOn;
    public Texture2D infiniteAmmoOff;
    public Texture2D bonusLocked;
    
    //INPUT - Info Page Textures
    public Texture2D[] gameInfo;
    public Texture2D infoNext;
    public Texture2D infoPrevious;
    /// <summary>
    /// Index into gameInfo, kept between 0 and gameInfo.Length - 1 by infoWindow and reset to 0
    /// whenever the info screen opens.
    /// </summary>
    private int infoPage = 0;
    
    //INPUT - High Scores Textures
    public Texture2D highScoresTitle;
    public Texture2D LeftArrowButton;
    public Texture2D RightArrowButton;
    public Texture2D GreyBacking;
    /// <summary>
    /// Location (0 to 4) and stage (1 or 2) shown on the high scores screen; the arrow buttons wrap
    /// both around at the ends.
    /// </summary>
    private int hScoreLocation = 0;
    private int hScoreStage = 1;
    /// <summary>
    /// Cached text from GetHighscoreTable. It is rebuilt only when the screen opens or the
    /// selection changes, not every frame.
    /// </summary>
    private string hscoreTable = string.Empty;
    private float[,] topTimes = new float[5, 2]; //5 locations, 2 stages each
    
    //INPUT - Level Select Textures
    public Texture2D locationSelectTitle;
    public Texture2D[] locationButton;
    public Texture2D locationLocked;
    public Texture2D stageSelectTitle;
    public Texture2D[] stage1Button;
    public Texture2D[] stage2Button;
    public Texture2D stageLocked;
    public Texture2D[] medalTextures; //indexed by medal number - 1
    
    //INPUT - Notifications
    public Texture2D notifNuke;
    public Texture2D notifUnlimitedAmmo;
    public Texture2D notifLevelUnlocked;
    public virtual void Awake()
    {
        // Requires a scene object named backgroundMusic with an AudioSource. Ignoring listener
        // volume keeps the music audible when the sound-effects toggle sets AudioListener.volume
        // to 0; the music is muted separately in Update.
        bgMusic = (AudioSource)GameObject.Find("backgroundMusic").GetComponent(typeof(AudioSource));
        bgMusic.ignoreListenerVolume = true;
        globals.soundEffects = this.InitPref("sound", true);
        // InitPref above guarantees the key exists, so this reads the stored 1 or 0 and sets
        // effects volume to full or silent.
        AudioListener.volume = PlayerPrefs.GetInt("sound");
        globals.music = this.InitPref("music", true);
    }
    
    public virtual void Start()
    {
        // subMenu.fly divides by Time.timeScale, so the slide speed depends on this being reset to
        // 1.
        Time.timeScale = 1F;
        // levels must be fetched before InitializeLevelStatus, which reads its locations.
        levels = (level_classes)this.GetComponent(typeof(level_classes));
        this.InitializeLevelStatus();
        // A stored name takes priority; otherwise the default is saved so the key exists from then
        // on.
        if (PlayerPrefs.HasKey("Player Name"))
            playerName = PlayerPrefs.GetString("Player Name");
        else
            PlayerPrefs.SetString("Player Name", playerName);

        //Check which platform is being used to force touch only
        if (Application.platform == RuntimePlatform.Android)
            android = true;
        
        // Picks a skin by pixel height. For example, a 720-pixel-high screen is below 880 but not
        // below 640, so skinMEDIUM is used; a height of 992 or more gets skinIPAD.
        if (Screen.height < 640)
            guiSkin = skinIPHONE;
        else if (Screen.height < 880)
            guiSkin = skinMEDIUM;
        else if (Screen.height < 992)
            guiSkin = skinIPHONE4;
        else
            guiSkin = skinIPAD;
    }
    
    /// <summary>
    /// Rebuilds each location's unlock flags, best times and medals from PlayerPrefs. It then
    /// counts unlocked stages, survived stages and gold medals over all 10 stages (5 locations with
    /// 2 stages each) to decide which notification screen opens in place of the main menu. Any
    /// missing key is created with the current value as its default.
    /// </summary>
    public virtual void InitializeLevelStatus()
    {
        int stagesUnlocked = 0;
        int stagesSurvived = 0;
        int goldMedals = 0;
        
        //variable to keep track of how many Levels were previously unlocked before loading 
        int levelsUnlockedBefore = InitPref("LevelsUnlocked",1);
        
        //basically an if not (playerprefs.haskey (asset))
        
        //takes every level and checks to see if it has been unlocked previously; youll notice if youve look at the script that sets the status of an individual level,, the corresponding PlayerPref is updated (e.g PlayerPrefs.SetInt(StageName,1);) 
        for (int i = 0; i < 5; i++)
        {
            // The level data's current flag is written as the default on first run. Once the key
            // exists, the stored value replaces the flag.
            levels.locations[i].s1unlocked = InitPref("SceneUnlocked_" + levels.locations[i].stage1scene, levels.locations[i].s1unlocked);
            levels.locations[i].s2unlocked = InitPref("SceneUnlocked_" + levels.locations[i].stage2scene, levels.locations[i].s2unlocked);
            
            //CheckUnlock will check the level's unlocked preference and update the stage accordingly
            levels.locations[i].CheckUnlock();
            
            //This just assigns local variables to playerprefs that stores the highest survival time for a specific level  
            topTimes[i,0] = InitPref("SceneTopTime_" + levels.locations[i].stage1scene, 0);
            // Best times are stored as integer prefs and default to 0, which counts as never
            // survived.
            topTimes[i,1] = InitPref("SceneTopTime_" + levels.locations[i].stage2scene, 0);
            
            //operation on levels which will assign a medal based on score
            levels.locations[i].s1medal = levels.GiveMedal(i,0,(int)topTimes[i,0]);
            // The medal number comes from the best time. 0 means no medal, since medal textures
            // are only drawn for values above 0.
            levels.locations[i].s2medal = levels.GiveMedal(i,1,(int)topTimes[i,1]);            
            
            
            //in a for loop so this is how many levels are currently unlocked
            if (levels.locations[i].s1unlocked)
                stagesUnlocked++;
            if (levels.locations[i].s2unlocked)
                stagesUnlocked++;
            
            //how many stages a player has survived 
            if (topTimes[i,0] > 0)
                stagesSurvived++;
            if (topTimes[i,1] > 0)
                stagesSurvived++;
            
            //operation to count the # of gold medals awarded, if every stage has gold it unlocks Infinite Ammo
            if (levels.locations[i].s1medal == (int)medal.gold)
                goldMedals++;
            if (levels.locations[i].s2medal == (int)medal.gold)
                goldMedals++;
        }
        
        //defining how many levels were available before this load to track new levels
        //-init (levelsUnlockedBefore is the variable that holds the info from the playerprefs LevelsUnlocked (which is where the number of levels previously unlocked is tracked
        
        if (stagesUnlocked > levelsUnlockedBefore)
        {
            //close previous menu window
            mMain.close(-1);
            // Example: if 3 stages were stored as unlocked and 4 are found now, the level-unlocked
            // screen opens and 4 is stored, so the screen appears only once per newly unlocked
            // stage. On first run the stored count defaults to 1.
            mLevelUnlocked.open(1);
            PlayerPrefs.SetInt("LevelsUnlocked", stagesUnlocked);
        }

        //if all 10 missions have been survived, unlock nuke
        if (stagesSurvived == 10 )
        {
            //global for nuke to unlock the Nuke ability in a game
            globals.nukeUnlocked = true;
            //temp # that checks for a PlayerPref in which if it defaults to zero then unlock!
            if (PlayerPrefs.GetInt("NukeUnlocked") == 0)
            {
                //definitively stating that the nuke should be unlocked through the playerprefs variable "NukeUnlocked"            
                PlayerPrefs.SetInt("NukeUnlocked", 1);
                //makes the nuke menu come up 
                mMain.close(-1);
                mNuke.open(1);
            }
        }

        //unlocks infinite ammo if all 10 missions have a gold medal
        if (goldMedals == 10 )
        {
            //global for infinite ammo to unlock the ammo ability in a game 
            globals.infiniteAmmoUnlocked = true;
            // The global flag is set on every load once the condition holds; the AmmoUnlocked pref
            // only keeps the announcement screen from showing again.
            if (PlayerPrefs.GetInt("AmmoUnlocked") == 0)
            {
                PlayerPrefs.SetInt("AmmoUnlocked", 1);
                mMain.close(-1);
                mAmmo.open(1);
                // If the nuke screen was opened above in the same call, it is closed to the right
                // so only the ammo screen slides in. This close marks mNuke's sound as -1 while
                // mMain's close(-1) marks 1, so Update's first sum is 0 and no transition clip
                // plays.
                mNuke.close(1);
            }
        }
    }
    
    /// <summary>
    /// Reads a boolean stored as an int; any stored value other than 1 reads as false. When the key
    /// is missing, val is written as 1 or 0 and returned, so later reads find it.
    /// </summary>
    public virtual bool InitPref(string str, bool val)
    {
        bool init;
        if (PlayerPrefs.HasKey(str))
        {
            init = PlayerPrefs.GetInt(str) == 1;
        }
        else
        {
            
            if (val)
                PlayerPrefs.SetInt(str, 1);
            else
                PlayerPrefs.SetInt(str, 0);
            
            init = val;
        }
        
        return init;
    }
    
    /// <summary>
    /// Returns the stored int, or writes val under str and returns it when the key is missing.
    /// </summary>
    public virtual int InitPref(string str, int val)
    {
        int init;
        if (PlayerPrefs.HasKey(str))
        {
            init = PlayerPrefs.GetInt(str);
            
        }
        //(If the playerprefs has "LevelsUnlocked" or if (scorekeeping preferences (SceneTopTime_" + levels.locations[i].stage1scene) are detected)
        else
        {
            //SetInt initiates a playerpref for the first time. saves the info to the device!
            PlayerPrefs.SetInt(str, val);
            init = val;
        }
        
        return init;
    }   
    
    
    
    /// <summary>
    /// Converts the grid to pixels on each pass: for example, 1280 by 720 gives GX 80 and GY 30. It
    /// then draws every active screen as a full-screen window shifted horizontally by its slide
    /// position, each with its own window ID from 0 to 7.
    /// </summary>
    public virtual void OnGUI()
    {
        GX = Screen.width / gridX;
        GY = Screen.height / gridY;
        backButtonRect = new Rect(0 * GX, 21 * GY, 6 * GX, 3 * GY);
        titleRect = new Rect(1 * GX, 0, 14 * GX, 3.5F * GY);
        GUI.skin = guiSkin;
        if (mMain.isActive())
            GUI.Window(0, new Rect(mMain.position(), 0, Screen.width, Screen.height), this.mainWindow, string.Empty);
        if (mInfo.isActive())
            GUI.Window(1, new Rect(mInfo.position(), 0, Screen.width, Screen.height), this.infoWindow, string.Empty);
        if (mHighScores.isActive())
            GUI.Window(2, new Rect(mHighScores.position(), 0, Screen.width, Screen.height), this.highScoresWindow, string.Empty);
        if (mLocationSelect.isActive())
            GUI.Window(3, new Rect(mLocationSelect.position(), 0, Screen.width, Screen.height), this.locationSelectWindow, string.Empty);
        if (mStageSelect.isActive())
            GUI.Window(4, new Rect(mStageSelect.position(), 0, Screen.width, Screen.height), this.stageSelectWindow, string.Empty);
        if (mNuke.isActive())
            GUI.Window(5, new Rect(mNuke.position(), 0, Screen.width, Screen.height), this.nukeWindow, string.Empty);
        if (mAmmo.isActive())
            GUI.Window(6, new Rect(mAmmo.position(), 0, Screen.width, Screen.height), this.ammoWindow, string.Empty);
        if (mLevelUnlocked.isActive())
            GUI.Window(7, new Rect(mLevelUnlocked.position(), 0, Screen.width, Screen.height), this.levelUnlockedWindow, string.Empty);
    }
    
    /// <summary>
    /// Advances every screen's slide once per frame and sums the one-shot sound codes they return.
    /// A close toward the left yields 1 and plays the forward clip; a close toward the right yields
    /// -1 and plays the back clip; two opposite closes in one frame cancel to 0.
    /// </summary>
    public virtual void Update()
    {
        int sound = 0;
        sound += mMain.fly(transitionSpeed);
        sound += mInfo.fly(transitionSpeed);
        sound += mHighScores.fly(transitionSpeed);
        sound += mLocationSelect.fly(transitionSpeed);
        sound += mStageSelect.fly(transitionSpeed);
        sound += mNuke.fly(transitionSpeed);
        sound += mAmmo.fly(transitionSpeed);
        sound += mLevelUnlocked.fly(transitionSpeed);
        if (sound == 1)
        {
            this.audio.clip = audioMenuForward;
            audio.Play();
        }
        else if (sound == -1)
        {
            this.audio.clip = audioMenuBack;
            audio.Play();
        }
        
        // Mute is reapplied every frame from globals.music, so the music toggle in mainWindow only
        // needs to change that flag.
        if (globals.music)
            bgMusic.mute = false;
        else  
            bgMusic.mute = true;
    }
    
    /// <summary>
    /// Lays out the main screen from top to bottom by advancing buttonY. With GY at 30, the name
    /// label sits at 120, the text field at 180 and the Start row at 270 pixels. Each button is a
    /// texture drawn first, with an unlabeled GUI.Button on the same Rect to catch clicks.
    /// </summary>
    public virtual void mainWindow(int windowID)
    {
        int buttonX = (int)(4.5F * GX);
        int buttonWidth = (int)(7 * GX);
        int buttonHeight = (int)(3.5F * GY);
        int buttonMargin = (int)(0 * GY);
        int buttonY = (int)(4 * GY);

        Rect pos = new Rect();
        
        //Exit the game on back button - android only
        if (android && mMain.idle() && Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
        
        //Main Title
        GUI.DrawTexture(titleRect, mainTitle);
        
        //Player Name Label
        GUI.DrawTexture(new Rect(4.5F * GX, buttonY,buttonWidth, buttonHeight/2), playerNameLabel);
        
        //Input box for player name
        buttonY += (int)(2 * GY + buttonMargin);
        // The name is limited to 15 characters. GUI.changed is checked right after, so the pref is
        // written only when an edit happened.
        playerName = GUI.TextField(new Rect(3 * GX, buttonY, 10 * GX, 2 * GY), playerName, 15);
        
        if (GUI.changed)
            PlayerPrefs.SetString("Player Name", playerName);
        
        //Start button
        buttonY += (int)(3 * GY + buttonMargin);
        pos = new Rect(buttonX, buttonY, buttonWidth, buttonHeight);
        GUI.DrawTexture(pos, startButton);
        if (GUI.Button(pos, string.Empty))
        {
            mMain.close(-1);
            mLocationSelect.open(1);
        }
        
        //Nuke Menu Button
        //Only present once it is unlocked
        pos = new Rect(1 * GX, buttonY, 3 * GX, 3 * GX);
        // Both bonus icons are 3 GX wide and 3 GX tall, so they stay square. While a bonus is
        // locked, only the locked texture is drawn, with no button.
        if (globals.nukeUnlocked)
        {
            GUI.DrawTexture(pos, nukeAvailable);
            if (GUI.Button(pos, string.Empty))
            {
                mMain.close(-1);
                mNuke.open(1);
            }
        }
        else
        GUI.DrawTexture(pos, bonusLocked);
        
        //Infinite Ammo Menu Button
        //Only present once it is unlocked
        pos = new Rect(12 * GX, buttonY, 3 * GX, 3 * GX);
        // Once unlocked, the icon shows the current state and each press flips
        // globals.infiniteAmmoEnabled.
        if (globals.infiniteAmmoUnlocked)
        {
            if (globals.infiniteAmmoEnabled)
            {
                GUI.DrawTexture(pos, infiniteAmmoOn);
                if (GUI.Button(pos, string.Empty))
                    globals.infiniteAmmoEnabled = false;
            }
            else
            {
                GUI.DrawTexture(pos, infiniteAmmoOff);
                if (GUI.Button(pos, string.Empty))
                    globals.infiniteAmmoEnabled = true;
            }
        }
        else
            GUI.DrawTexture(pos, bonusLocked);
        
        //Tutorial level
        buttonY += buttonHeight + buttonMargin;
        pos = new Rect(buttonX, buttonY, buttonWidth, buttonHeight);
        GUI.DrawTexture(pos, tutorialButton);
        if (GUI.Button(pos, string.Empty))
            globals.LoadLevel(tutorialLevel);
        
        //Info Button
        buttonY += buttonHeight + buttonMargin;
        pos = new Rect(buttonX, buttonY, buttonWidth, buttonHeight);
        GUI.DrawTexture(pos, infoButton);
        if (GUI.Button(pos, string.Empty))
        {
            // Opening the info screen always starts at its first page.
            infoPage = 0;
            mMain.close(-1);
            mInfo.open(1);
        }
        
        //HighScores button
        buttonY += buttonHeight + buttonMargin;
        pos = new Rect(buttonX, buttonY, buttonWidth, buttonHeight);
        GUI.DrawTexture(pos, highScoresButton);
        if (GUI.Button(pos, string.Empty))
        {
            mMain.close(-1);
            // The table is built once here for the current selection before the screen opens.
            hscoreTable = GetHighscoreTable();
            mHighScores.open(1);
        }
        
        //Sound Options buttons
        buttonY+=(int)(0.25F * GY);
        pos = new Rect(1 * GX, buttonY, 3 * GX, 3 * GX);
        if (!globals.soundEffects)
        {
            GUI.DrawTexture(pos, sEffectsOffButton);

        }
        else
        {
            GUI.DrawTexture(pos, sEffectsOnButton);
        }
        // The effects toggle sets the global, stores the pref that Awake reads, and sets
        // AudioListener.volume, which the music source ignores.
        if (GUI.Button(pos, string.Empty))
            if (!globals.soundEffects)
            {
                globals.soundEffects = true;
                PlayerPrefs.SetInt("sound", 1);
                AudioListener.volume = 1;
            }
            else
            {
                globals.soundEffects = false;
                PlayerPrefs.SetInt("sound", 0);
                AudioListener.volume = 0;
            }

        // Music Options buttons
        pos = new Rect(12 * GX, buttonY, 3 * GX, 3 * GX);
        if (!globals.music)
        {
        	GUI.DrawTexture(pos, musicOffButton);

        }
        else
        {
        	GUI.DrawTexture(pos, musicOnButton);      
        }
        // The music toggle only changes the flag and the pref; Update applies the mute.
        if (GUI.Button(pos, string.Empty))
            if (!globals.music)
            {
	           globals.music = true;
	           PlayerPrefs.SetInt("music", 1);
            }
            else
            {
	           globals.music = false;
	           PlayerPrefs.SetInt("music", 0);
            }

    }
    
    /// <summary>
    /// Shows gameInfo[infoPage] over the top 22 grid rows. The previous and next buttons stop at
    /// the ends instead of wrapping, so the index stays within gameInfo.
    /// </summary>
    public virtual void infoWindow(int windowID)
    {
        Rect pos = new Rect();
        
        GUI.DrawTexture(new Rect(0, 0, 16 * GX, 22 * GY), gameInfo[infoPage]);
        
        //Previous Info Page
        pos = new Rect(6 * GX, 21 * GY, 4.5F * GX, 3 * GY);
        GUI.DrawTexture(pos, infoPrevious);
        if (GUI.Button(pos, string.Empty))
            if (infoPage > 0)
                infoPage--;
        
        //Next Info Page
        pos = new Rect(10.5F * GX, 21 * GY, 4.5F * GX, 3 * GY);
        GUI.DrawTexture(pos, infoNext);
        if (GUI.Button(pos, string.Empty))
            if (infoPage < gameInfo.Length - 1)
                infoPage++;
        
        // Back button
        pos = backButtonRect;
        GUI.DrawTexture(pos, backButton);
        // Closing to the right while main opens from the left slides both screens rightward, and
        // Update plays the back clip.
        if (GUI.Button(pos, string.Empty) || (android && Input.GetKeyDown(KeyCode.Escape)))
        {
            mInfo.close(1);
            mMain.open(-1);
        }
    }
    
    /// <summary>
    /// Lets the player step through 5 locations and their 2 stages with arrow buttons. It then
    /// shows the best time from topTimes, the cached score table and the medal earned for that
    /// time.
    /// </summary>
    public virtual void highScoresWindow(int windowID)
    {
        Rect pos = new Rect();
        
        
        //Heading
        GUI.DrawTexture(titleRect, highScoresTitle);
        
        
        //Back button
        pos = backButtonRect;
        GUI.DrawTexture(pos, backButton);
        if (GUI.Button(pos, string.Empty) || (android && Input.GetKeyDown(KeyCode.Escape)))
        {
            mHighScores.close(1);
            mMain.open(-1);
        }
        
        //Select location buttons
        GUI.DrawTexture(new Rect(5 * GX, 3 * GY, 6 * GX, 3 * GY), locationButton[hScoreLocation]);
        
        pos = new Rect(3 * GX, 3.5F * GY, 2 * GX, 2 * GY);
        GUI.DrawTexture(pos, LeftArrowButton);
        if (GUI.Button(pos, string.Empty))
        {
            hScoreLocation--;
            // Wraps from location 0 to 4. Changing location resets the stage to 1 and rebuilds the
            // table.
            if (hScoreLocation < 0)
                hScoreLocation = 4;
            hScoreStage = 1;
            hscoreTable = GetHighscoreTable();
        }
        
        pos = new Rect(11 * GX, 3.5F * GY, 2 * GX, 2 * GY);
        GUI.DrawTexture(pos, RightArrowButton);
        if (GUI.Button(pos, string.Empty))
        {
            hScoreLocation++;
            if (hScoreLocation > 4)
                hScoreLocation = 0;
            hScoreStage = 1;
            hscoreTable = GetHighscoreTable();
        }
        
        //Select stage buttons
        Texture2D stageButton = null;
        // The arrows keep hScoreStage at 1 or 2, so one of these branches always picks the
        // texture.
        if (hScoreStage == 1)
            stageButton = stage1Button[hScoreLocation];
        else if (hScoreStage == 2)
            stageButton = stage2Button[hScoreLocation];
        
        GUI.DrawTexture(new Rect(5 * GX, 6 * GY, 6 * GX, 3 * GY), stageButton);
        
        pos = new Rect(3 * GX, 6.5F * GY, 2 * GX, 2 * GY);
        GUI.DrawTexture(pos, LeftArrowButton);
        if (GUI.Button(pos, string.Empty))
        {
            hScoreStage--;
            if (hScoreStage < 1)
                hScoreStage = 2;
            hscoreTable = GetHighscoreTable();
        }
        
        pos = new Rect(11 * GX, 6.5F * GY, 2 * GX, 2 * GY);
        GUI.DrawTexture(pos, RightArrowButton);
        if (GUI.Button(pos, string.Empty))
        {
            hScoreStage++;
            if (hScoreStage > 2)
                hScoreStage = 1;
            hscoreTable = GetHighscoreTable();
        }
        
        //Survival time label
        float topTime = topTimes[hScoreLocation, hScoreStage - 1];
        pos = new Rect(2 * GX, 9 * GY, 12 * GX, 1 * GY);
        GUI.DrawTexture(pos, GreyBacking);
        // Stage 1 maps to column 0 and stage 2 to column 1 of topTimes, and levels.FormatTime
        // turns the stored time into text.
        GUI.Box(pos, "LONGEST SURVIVAL TIME: " + levels.FormatTime(topTime), guiSkin.textArea);
        
        //High scores label
        pos = new Rect(2 * GX, 10 * GY, 12 * GX, 10 * GY);
        GUI.DrawTexture(pos, GreyBacking);
        GUI.Box(pos, "TOP 10 HIGH SCORES:\n" + hscoreTable, guiSkin.textArea);
        
        //Medal Awarded
        int m = levels.GiveMedal(hScoreLocation, hScoreStage-1, (int)topTime);
        // Medal numbers start at 1, so medal m uses medalTextures[m - 1] and 0 draws nothing.
        if (m > 0)
        {
            pos = new Rect(12 * GX, 9 * GY, 2 * GY, 2 * GY);
            GUI.DrawTexture(pos, medalTextures[m-1]);
        }
        
    }
    
    /// <summary>
    /// Returns the score text for the selected location's stage scene. It returns null if
    /// hScoreStage is neither 1 nor 2, which the high scores arrows never allow.
    /// </summary>
    public virtual string GetHighscoreTable()
    {
        string scoreStr = null;
        if (hScoreStage == 1) 
        scoreStr = HighScores.ScoresToString(levels.locations[hScoreLocation].stage1scene);
        else if (hScoreStage == 2)
        scoreStr = HighScores.ScoresToString(levels.locations[hScoreLocation].stage2scene);
        
        return scoreStr;
    }
    
    /// <summary>
    /// Stacks the 5 location buttons with no margin from 3 GY down, so the last one ends at 3 + 5 ×
    /// 3.5 = 20.5 GY, just above the back button row at 21 GY. A locked location shows a texture
    /// with no button.
    /// </summary>
    public virtual void locationSelectWindow(int windowID)
    {
        Rect pos = new Rect();
        
        int buttonX = (int)(4.5F * GX);
        int buttonWidth = (int)(7 * GX);
        int buttonHeight = (int)(3.5F * GY);
        int buttonMargin = (int)(0 * GY);
        int buttonY = (int)(3 * GY);

        GUI.DrawTexture(titleRect, locationSelectTitle);
        
        //Back Button
        pos = backButtonRect;
        GUI.DrawTexture(pos, backButton);
        if (GUI.Button(backButtonRect, string.Empty) || (android && Input.GetKeyDown(KeyCode.Escape)))
        {
            mLocationSelect.close(1);
            mMain.open(-1);
        }
        
        //Level Select Buttons - loop them for efficiency
        //Levels must be in order for this to work!
        for (int i = 0; i <= 4; i++)
        {
            pos = new Rect(buttonX, buttonY, buttonWidth, buttonHeight);
            if (levels.locations[i].IsUnlocked())
            {
                GUI.DrawTexture(pos, locationButton[i]);
                if (GUI.Button(pos, string.Empty))
                {
                    mLocationSelect.close(-1);
                    mStageSelect.open(1);
                    // The location and its index are both set here because stageSelectWindow draws
                    // with them on its next pass.
                    selectedLocation = levels.locations[i];
                    locationIndex = i;
                }
            }
            else
            GUI.DrawTexture(pos, locationLocked);
            
            buttonY += buttonHeight + buttonMargin;
        }
    }
    
    /// <summary>
    /// Shows the two stages of selectedLocation 1 GY apart, starting at 7.5 GY, so stage 2 begins
    /// at 12 GY. Each unlocked stage loads its scene through globals.LoadLevel, and any medal is
    /// drawn over the right side of its button.
    /// </summary>
    public virtual void stageSelectWindow(int windowID)
    {
        Rect pos = new Rect();
        
        int buttonX = (int)(4.5F * GX);
        int buttonWidth = (int)(7 * GX);
        int buttonHeight = (int)(3.5F * GY);
        int buttonMargin = (int)(1 * GY);
        int buttonY = (int)(7.5F * GY);

        GUI.DrawTexture(titleRect, stageSelectTitle);
        
        //Back Button
        pos = backButtonRect;
        GUI.DrawTexture(pos, backButton);
        if (GUI.Button(pos, string.Empty) || (android && Input.GetKeyDown(KeyCode.Escape)))
        {
            mStageSelect.close(1);
            // Back returns to location select rather than to the main screen.
            mLocationSelect.open(-1);
        }
        
        //Stage 1 Button
        pos = new Rect(buttonX, buttonY, buttonWidth, buttonHeight);
        // A locked stage 1 shows only the locked texture.
        if (selectedLocation.s1unlocked)
        {
            GUI.DrawTexture(pos, stage1Button[locationIndex]);
            if (GUI.Button(pos, string.Empty))
                globals.LoadLevel(selectedLocation.stage1scene);
        }
        else
        GUI.DrawTexture(pos, stageLocked);
        
        //Stage 1 Medal
        if (selectedLocation.s1medal > 0)
            GUI.DrawTexture(new Rect(buttonX + 5*GX, buttonY + 1.7F * GY, 2.5F * GX, 2.5F * GX), medalTextures[selectedLocation.s1medal-1]);
        
        buttonY += buttonHeight + buttonMargin;
        
        //Stage 2 Button
        pos = new Rect(buttonX, buttonY, buttonWidth, buttonHeight);
        //draws buttons regardless of what the button state is (clickable or not)
        GUI.DrawTexture(pos, stage2Button[locationIndex]);
        //if the button is supposed to be unlocked, it allows for level loading on click
        if (selectedLocation.s2unlocked)
        {
            if (GUI.Button(pos, string.Empty))
                globals.LoadLevel(selectedLocation.stage2scene);
        }
        //otherwise draw a locked stage button over the clickable stage button above
        else
        GUI.DrawTexture(pos, stageLocked);
        
        //Stage 2 Medal
        if (selectedLocation.s2medal > 0)
            GUI.DrawTexture(new Rect(buttonX + 5*GX, buttonY + 1.7F * GY, 2.5F * GX, 2.5F * GX), medalTextures[selectedLocation.s2medal-1]);
    }
    
    /// <summary>
    /// A notification screen spans the full width with a square image 16 GX high. A tap anywhere on
    /// it slides the notification right and brings the main screen back.
    /// </summary>
    public virtual void nukeWindow(int windowID)
    {
        Rect pos = new Rect(0, 2 * GY, 16 * GX, 16 * GX);
        
        GUI.DrawTexture(pos, notifNuke);
        if (GUI.Button(pos, string.Empty))
        {
            mNuke.close(1);
            mMain.open(-1);
        }
    }
    
    /// <summary>
    /// Works like nukeWindow, for the unlimited ammo notice.
    /// </summary>
    public virtual void ammoWindow(int windowID)
    {
        Rect pos = new Rect(0, 2 * GY, 16 * GX, 16 * GX);
        
        GUI.DrawTexture(pos, notifUnlimitedAmmo);
        if (GUI.Button(pos, string.Empty))
        {
            mAmmo.close(1);
            mMain.open(-1);
        }
    }
    
    /// <summary>
    /// Works like nukeWindow, for the new-stage notice.
    /// </summary>
    public virtual void levelUnlockedWindow(int windowID)
    {
        Rect pos = new Rect(0, 2 * GY, 16 * GX, 16 * GX);
        
        GUI.DrawTexture(pos, notifLevelUnlocked);
        if (GUI.Button(pos, string.Empty))
        {
            mLevelUnlocked.close(1);
            mMain.open(-1);
        }
    }
    
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so roll is 1 to 10 and each value
    /// maps to one fixed name; the result is never null.
    /// </summary>
    public virtual string RandomName()
    {
        string randomName = null;
        int roll = UnityEngine.Random.Range(1,11);
            if (roll == 1)
                randomName = "Nancy";
            else if (roll == 2)
                randomName = "Mr Bigglesworth";
            else if (roll == 3)
                randomName = "Doug";
            else if (roll == 4)
                randomName = "Tom";
            else if (roll == 5)
                randomName = "Dick";
            else if (roll == 6)
                randomName = "Harry";
            else if (roll == 7)
                randomName = "John Smith";
            else if (roll == 8)
                randomName = "Jane Doe";
            else if (roll == 9)
                randomName = "Horatio";
            else if (roll == 10)
                randomName = "James";    
        
        return randomName;
    }
    public virtual void Main()
    {
    }
}
