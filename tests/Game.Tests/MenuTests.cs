/*
 * Runs the main menu through Play's click, key and type commands, then checks the screen text Play
 * returns and the prefs it writes. Prefs given to Play are lines of key, tab and value. Screen
 * text covering several levels is split on "level ", so index 0 holds whatever precedes the first
 * level line. Click points are GUI pixels on the 640 by 960 screen. Each Run starts over from the
 * saved prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The main menu, through the player's command loop.
public class MenuTests
{
    /// <summary>
    /// Enumerable.Range(2, 10) yields stages 2 to 11, each given a top time of 200 s.
    /// </summary>
    static readonly string[] AllTopTimes = Enumerable.Range(2, 10).Select(s => $"SceneTopTime_{s}\t200").ToArray();
    /// <summary>
    /// The same ten stages, each with 500 s and unlocked, plus ten levels unlocked.
    /// </summary>
    static readonly string[] AllGold = Enumerable.Range(2, 10).SelectMany(s => new[] { $"SceneTopTime_{s}\t500", $"SceneUnlocked_{s}\t1" })
        .Append("LevelsUnlocked\t10").ToArray();

    [Fact]
    public void SplashFadesToTheMenuWhichShowsAtOnceLaterAndSavedMusicOffMutes()
    {
        using var play = new Play("music\t0");
        // screens[1] is the splash at 1 s and screens[2] is the menu at 6 s. screens[3] is the
        // menu reloaded from the first stage, taken 0.04 s in.
        var screens = play.Run(new[] { "wait 1", "screen", "wait 5", "screen" }.Concat(Play.ToFirstStage)
            .Concat(new[] { "click 580 40", "wait 1", "click 320 610", "wait 0.04", "screen" }).ToArray()).Split("level ");   // the menu's first frame
        Assert.Contains("gui Box 0,0,640,960 logo", screens[1]);
        Assert.DoesNotContain("mainTitle", screens[1]);
        // With the music pref saved as 0, the splash must play no background music.
        Assert.DoesNotContain("audio backgroundMusic", screens[1]);
        Assert.Contains("gui DrawTexture 40,0,560,140 mainTitle", screens[2]);
        Assert.StartsWith("0 menu", screens[3]);
        Assert.Contains("mainTitle", screens[3]);
        Assert.DoesNotContain("logo", screens[3]);
    }

    [Fact]
    public void PlayerNameIsEditedSavedAndUsedByTheCannon()
    {
        using var play = new Play();
        // The name is cut at 15 characters. "Player 1" (8 characters) plus the typed "2345678" (7
        // more) reaches the limit, and the remaining typed characters are dropped.
        var screen = play.Run("wait 6", "click 320 280", "key Backspace", "type r 1", "screen", "type 234567890abcdef");
        Assert.Contains("gui TextField 120,240,400,80 \"Player 1\"", screen);
        Assert.Equal("Player 12345678", play.Pref("Player Name"));   // at most 15 characters
        play.Run(Play.ToFirstStage);
        Assert.Equal("Player 12345678", GameObject.Find("cannon").GetComponent<cannon>().playerName);
    }

    [Fact]
    public void SoundAndMusicButtonsFlipSaveApplyAndHoldAfterARestart()
    {
        using var play = new Play();
        // The clicks at 100, 850 and 540, 850 switch sound and music off. The prefs must read "0",
        // the volume 0 and the music stop.
        var screen = play.Run("wait 6", "click 100 850", "click 540 850", "wait 0.1", "screen");
        Assert.Equal(("0", "0"), (play.Pref("sound"), play.Pref("music")));
        Assert.Contains("volume 0", screen);
        Assert.DoesNotContain("audio backgroundMusic", screen);
        // Starting again with the saved prefs, the off buttons and silence must remain. The next
        // run's clicks turn both back on.
        screen = play.Run("wait 6", "screen");
        Assert.Contains("sEffectsOffButton", screen);
        Assert.Contains("musicOffButton", screen);
        Assert.Contains("volume 0", screen);
        Assert.DoesNotContain("audio backgroundMusic", screen);
        screen = play.Run("wait 6", "click 100 850", "click 540 850", "wait 0.1", "screen");
        Assert.Equal(("1", "1"), (play.Pref("sound"), play.Pref("music")));
        Assert.Contains("volume 1", screen);
        Assert.Contains("audio backgroundMusic", screen);
    }

    [Fact]
    public void InfoPagesMoveWithinTheirBoundsAndBackOrEscapeReturns()
    {
        using var play = new Play();
        // On page 0, a back click at 330, 900 stays on page 0. Three forward clicks at 510, 900
        // stop at page 2, and one back click returns to page 1. The 120, 900 button and Escape
        // each return to the main menu.
        var screens = play.Run("wait 6", "click 320 710", "wait 1", "click 330 900", "screen",
            "click 510 900", "click 510 900", "click 510 900", "screen", "click 330 900", "screen",
            "click 120 900", "wait 1", "screen", "click 320 710", "wait 1", "key Escape", "wait 1", "screen").Split("level ");
        Assert.Contains("gameInfo[0]", screens[1]);
        Assert.Contains("gameInfo[2]", screens[2]);
        Assert.Contains("gameInfo[1]", screens[3]);
        Assert.Contains("mainTitle", screens[4]);
        Assert.DoesNotContain("gameInfo", screens[4]);
        Assert.Contains("mainTitle", screens[5]);
        Assert.DoesNotContain("gameInfo", screens[5]);
    }

    [Fact]
    public void HighScoreTablesShowEachStagesScoresLongestTimeAndMedal()
    {
        using var play = new Play("Sc2Score0\t700", "Sc2Score0Name\tAnn", "SceneTopTime_2\t250", "Sc11Score0\t300", "Sc11Score0Name\tBob");
        var screens = play.Run("wait 6", "click 320 850", "wait 1", "screen", "click 160 180", "click 160 300", "screen",
            "click 480 180", "screen").Split("level ");
        Assert.Contains("\"TOP 10 HIGH SCORES:\\n1 - Ann: 700\\n\"", screens[1]);
        // 250 s is shown as 04:10:00, four minutes and ten seconds.
        Assert.Contains("\"LONGEST SURVIVAL TIME: 04:10:00\"", screens[1]);
        Assert.Contains("medalTextures[1]", screens[1]);   // 250 s: silver
        Assert.Contains("stage2Button[4]", screens[2]);   // location 0 wraps to 4, stage 1 to 2
        Assert.Contains("\"TOP 10 HIGH SCORES:\\n1 - Bob: 300\\n\"", screens[2]);
        Assert.DoesNotContain("medalTextures", screens[2]);
        Assert.Contains("stage1Button[0]", screens[3]);   // location 4 wraps to 0, stage back to 1
    }

    [Fact]
    public void StartLocationAndStageLoadTheSceneThroughTheLoadingScreen()
    {
        using var play = new Play();
        // The clicks try a locked location and then a locked stage. Escape goes back. Then the
        // first location and stage are started by a press and a release on 320, 370.
        var screens = play.Run("wait 6", "click 320 430", "wait 1", "click 320 330", "wait 1", "screen",
            "key Escape", "wait 1", "click 320 430", "wait 1", "click 320 190", "wait 1", "click 320 550", "wait 1", "screen",
            "click 120 900", "wait 1", "click 320 190", "wait 1", "press 320 370", "screen", "release", "wait 1", "screen").Split("level ");
        Assert.Contains("gui DrawTexture 180,260,280,140 locationLocked", screens[1]);   // a locked location does nothing
        Assert.Contains("locationSelectTitle", screens[1]);
        Assert.Contains("gui DrawTexture 180,480,280,140 stageLocked", screens[2]);   // nor does a locked stage
        Assert.Contains("stageSelectTitle", screens[2]);
        // Each screen begins with the loaded scene's index and name. Index 12 is the loading
        // screen, followed by scene 2.
        Assert.StartsWith("12 LoadingScreen", screens[3]);
        Assert.StartsWith("2 location0stage1", screens[4]);
        Assert.Contains("\"TIME UNTIL GOAL: \\n", screens[4]);
    }

    [Fact]
    public void MenuStartShowsNoticesForUnlocksAndStageSelectShowsMedals()
    {
        // With only stage 3 unlocked and 240 s on stage 2, the menu must show the unlock notice
        // and save LevelsUnlocked as 2.
        using var play = new Play("SceneUnlocked_3\t1", "SceneTopTime_2\t240");
        var screen = play.Run("wait 6", "screen");
        Assert.Contains("notifLevelUnlocked", screen);
        Assert.Equal("2", play.Pref("LevelsUnlocked"));
        screen = play.Run("wait 6", "click 320 430", "wait 1", "click 320 190", "wait 1", "screen");
        Assert.DoesNotContain("notif", screen);
        // 240 s on stage 1 earns silver, drawn beside its button.
        Assert.Contains("gui DrawTexture 380,368,100,100 medalTextures[1]", screen);   // stage 1: silver
        Assert.Contains("stage2Button[0]", screen);
        Assert.DoesNotContain("stageLocked", screen);

        // The last two stages won in a row: both notices, the level-unlocked one on top; a tap closes the one on top.
        using var survived = new Play(AllTopTimes.Concat(Play.AllUnlocked.Where(p => !p.StartsWith("Levels"))).Append("LevelsUnlocked\t9").ToArray());
        var screens = survived.Run("wait 6", "screen", "click 320 430", "wait 1", "screen", "click 320 430", "wait 1", "screen").Split("level ");
        Assert.Matches("notifNuke(.|\n)*notifLevelUnlocked", screens[1]);
        Assert.Contains("notifNuke", screens[2]);
        Assert.DoesNotContain("notifLevelUnlocked", screens[2]);
        Assert.DoesNotContain("notif", screens[3]);
        Assert.Contains("nukeAvailable", screens[3]);
        // globals keeps the unlocks as static state that the test can read directly.
        Assert.True(globals.nukeUnlocked);
        Assert.False(globals.infiniteAmmoUnlocked);

        using var gold = new Play(AllGold);
        screen = gold.Run("wait 6", "screen");
        Assert.Contains("notifUnlimitedAmmo", screen);
        Assert.DoesNotContain("notifNuke", screen);
        Assert.True(globals.infiniteAmmoUnlocked);
    }

    [Fact]
    public void InfiniteAmmoToggleFlipsAndKeepsTheCannonsAmmoAt99AndScoreAt0()
    {
        // The toggle at 540, 420 reads off, then on, then off, and a fourth click leaves it on.
        // The run then starts stage 1, waits 12 s and fires once.
        using var play = new Play(AllGold.Concat(new[] { "NukeUnlocked\t1", "AmmoUnlocked\t1" }).ToArray());
        var screens = play.Run("wait 6", "screen", "click 540 420", "screen", "click 540 420", "screen", "click 540 420",
            "click 320 430", "wait 1", "click 320 190", "wait 1", "click 320 370", "wait 12", "press 320 600", "release", "wait 1", "screen").Split("level ");
        Assert.Contains("infiniteAmmoOff", screens[1]);
        Assert.Contains("infiniteAmmoOn", screens[2]);
        Assert.Contains("infiniteAmmoOff", screens[3]);
        var cannon = GameObject.Find("cannon").GetComponent<cannon>();
        // With infinite ammo on, ammo must stay at 99 after firing and the score must stay 0.
        Assert.Equal(99, cannon.secondaryAmmo);
        Assert.Equal(0, cannon.score);
    }

    [Fact]
    public void EscapeOnTheIdleMainWindowQuits()
    {
        using var play = new Play();
        // Escape on the idle menu must request a quit, and the screen command then returns no
        // text.
        var output = play.Run("wait 6", "key Escape", "screen");
        Assert.True(Engine.QuitRequested);
        Assert.Equal("", output);
    }

    [Fact]
    public void GiveMedalRewardsLongerSurvival()
    {
        // Each time pairs with the expected medal, showing the thresholds count as reached when
        // equal: 284 gets none, 285 bronze.
        var levels = new GameObject("levels").AddComponent<level_classes>();
        // location 4, stage 2: bronze 285, silver 360, gold 480
        Assert.Equal(new[] { 0, 0, 1, 1, 2, 2, 3, 3 },
            new[] { 0, 284, 285, 359, 360, 479, 480, 900 }.Select(t => levels.GiveMedal(4, 1, t)));
    }
}
