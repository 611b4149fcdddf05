/*
 * Tests that drive a stage through the player's command loop and check the screen dumps and the
 * cannon's fields. Each test makes a fresh `Play` with its own temporary prefs file and reaches
 * stage 1 of location 0 with `Run`, which also resets the game's statics. Later `Play.More` calls
 * continue the same running game, so each step relies on the state left by the previous one. A
 * screen dump begins with "level ", so splitting the output on that word puts the first dump at
 * index 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a stage, through the player's command loop.
public class StageTests
{
    [Fact]
    public void HoldingAimsChargesAndTurnsReleasingFiresDeadZonesAreIgnoredAndCooldownHolds()
    {
        using var play = new Play();
        // The output of the four "screen" commands lands at indexes 1 to 4 in this order: while
        // held, after the first release, right after the second press and release, and half a
        // second later.
        var screens = play.Run(Play.ToFirstStage.Concat(new[] { "wait 2", "press 160 600", "wait 0.3", "screen", "release", "screen",
            "press 480 600", "release", "screen", "wait 0.5", "screen" }).ToArray()).Split("level ");
        Assert.Contains("object targeter 160,600", screens[1]);
        Assert.Contains("object chargingFlames", screens[1]);
        Assert.Contains("audio chargingFlames", screens[1]);
        Assert.Equal(1, Play.Count(screens[2], "regularShot"));
        Assert.Contains("audio regularSound", screens[2]);
        // The second press and release come with no wait after the first shot, so the cooldown
        // keeps the count at one.
        Assert.Equal(1, Play.Count(screens[3], "regularShot"));   // cooldown holds the second shot
        // GUI x 320 is the middle of the field, so a shot right of it goes toward the second press
        // at 480.
        Assert.Contains(Play.Positions(screens[4], "regularShot"), p => p.x > 320);
        Assert.InRange(Play.Cannon.transform.eulerAngles.y, 20, 60);   // turned toward the right-hand target

        // `Run` starts the game over, so nothing from the first part is left. A press at y 930
        // lies in the bottom bar of the 960-high screen.
        var screen = play.Run(Play.ToFirstStage.Concat(new[] { "press 320 930", "wait 0.3", "release", "wait 0.1", "screen" }).ToArray());
        // Adding both counts checks that neither a targeter nor a shot appeared.
        Assert.Equal(0, Play.Count(screen, "targeter") + Play.Count(screen, "regularShot"));   // the bottom bar is ignored
    }
}

public class WeaponTests
{
    [Fact]
    public void EachWeaponUsesAmmoFallsBackToRegularAndTheHudSwitchesProjectileAndSpread()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage.Append("wait 2").ToArray());
        var cannon = Play.Cannon;
        // `GiveUpgrade` is called directly, so no shot is needed to collect the drop at world (0,
        // -30).
        Play.Drop(0, -30, projectileType: 1).GiveUpgrade();
        // The press at 144,440 maps to world x -22, z 5 through `At`'s scale of 8 GUI units per
        // world unit.
        var screen = Play.More("wait 0.1", "screen", "press 144 440", "release", "wait 0.9", "screen");
        Assert.Contains("gui Button 4,899,58,58 explosiveButton", screen);
        Assert.Contains("object blast", screen);   // the explosive shot burst on the obstacle
        // One explosive shot used one ammo: 15 given, 14 left.
        Assert.Equal(14, cannon.secondaryAmmo);
        // The first HUD button switches `projSelect` between regular (0) and the secondary (1).
        Play.More("click 33 928");
        Assert.Equal(0, cannon.projSelect);
        Play.More("click 33 928");
        Assert.Equal(1, cannon.projSelect);

        Play.Drop(0, -30, projectileType: 2).GiveUpgrade();
        // The press at 464,384 is world (18, 12). The beam's length shows how far it stretched.
        screen = Play.More("press 464 384", "release", "screen");
        var beam = GameObject.Find("piercingShot").GetComponent<piercingShot>();
        Assert.InRange(beam.length, 45, 56);   // stretched to the obstacle ahead
        Play.More("wait 0.1");
        Assert.True(GameObject.Find("cameraPivot").GetComponent<cameraMovement>().shake > 0);

        Play.Drop(0, -30, projectileType: 3).GiveUpgrade();
        float ammo = cannon.secondaryAmmo;
        // The half-second wait lets the drop take effect before the hold starts.
        screen = Play.More("wait 0.5", "press 320 600", "wait 0.5", "screen", "release");
        Assert.True(Play.Count(screen, "rapidShot") >= 2);   // fires while held
        // Holding for half a second fires at least two rapid shots and uses more than half an
        // ammo.
        Assert.True(cannon.secondaryAmmo < ammo - 0.5f);

        Play.Drop(0, -30, projectileType: 4).GiveUpgrade();
        // With one ammo left, a single lob empties the weapon.
        cannon.secondaryAmmo = 1;
        screen = Play.More("wait 0.5", "press 320 560", "release", "wait 0.7", "screen");
        var blast = Play.Positions(screen, "blast").Single();
        // The press at 320,560 is world z -10. A blast at GUI y 500 to 600 is between world z -2.5
        // and -15.
        Assert.InRange(blast.y, 500, 600);   // lobbed to about the targeter's distance
        Assert.Equal((0, 0), (cannon.secondaryType, cannon.projSelect));   // out of ammo: back to regular

        Play.Drop(0, -30, multiType: 1).GiveUpgrade();
        screen = Play.More("wait 0.5", "screen", "press 320 600", "release", "screen");
        Assert.Equal("blastWide", cannon.animation.clip);
        // Index 2 is the screen after the press, where the wide spread fired three regular shots.
        Assert.Equal(3, Play.Count(screen.Split("level ")[2], "regularShot"));
        Assert.Contains("gui Button 578,899,58,58 wideShotButton", screen);
        // The click at 607,928 falls inside the wide-shot button at 578..636 by 899..957.
        Play.More("click 607 928", "wait 0.1");
        Assert.Equal(("closeWide", 0), (cannon.animation.clip, cannon.spreadSelect));

        Play.Drop(0, -30, multiType: 2).GiveUpgrade();
        screen = Play.More("wait 0.5", "press 320 500", "wait 0.2", "screen", "release");
        Assert.Equal(2, Play.Count(screen, "sideTarget"));
    }
}

public class ScoreTests
{
    [Fact]
    public void AKillAddsComboTimesPointsWithALabelAndComboSevenAndFourteenDropUpgrades()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage);
        // The score label is printed with its newline escaped, so "SCORE \n100" means the first
        // kill gave 100 points at combo 1.
        var screen = Play.ShootUntil("\"SCORE \\n100\"");
        Assert.Contains("\"COMBO1\"", screen);
        Assert.Contains("audio sounds[0]", screen);
        var cannon = Play.Cannon;
        Play.Drop(0, -30, projectileType: 1).GiveUpgrade();
        cannon.HitEnemy();
        for (int combo = 2; combo <= 7; combo++) cannon.KilledEnemy(100, new Vector3(0, 2, 0));
        // Combos 2 to 7 add (2+3+4+5+6+7) × 100 = 2700.
        Assert.Equal(100 + 2700, cannon.score);   // combos 2..7 times 100 points
        screen = Play.More("wait 0.1", "screen");
        Assert.Contains("\"COMBO7\"", screen);
        Assert.Contains("audio sounds[6]", screen);
        // At combo 7 the field holds exactly one upgrade, and it carries a weapon.
        var weapon = Play.All<upgrade>().Single();
        Assert.True(weapon.projectileType > 0 || weapon.multiType > 0);
        cannon.HitEnemy();
        for (int combo = 8; combo <= 14; combo++) cannon.KilledEnemy(100, new Vector3(10, 2, 0));
        // The combo-7 weapon is still on the field, so the new drop is the one that is not it. A
        // drop with both types at 0 is plain ammo.
        var ammo = Play.All<upgrade>().Single(u => u != weapon);
        Assert.Equal((0, 0), (ammo.projectileType, ammo.multiType));
        cannon.KilledEnemy(100, Vector3.zero);
        // Combos 8 to 14 add 7700. The next kill adds 200, so it counted as combo 2. Total: 100 +
        // 2700 + 7700 + 200 = 10700.
        Assert.Equal(100 + 2700 + 7700 + 200, cannon.score);   // the combo went back to 1 at 14
    }
}

public class UpgradeTests
{
    [Fact]
    public void AShotUpgradeIsGivenOrOfferedOnTheHudAnExpiredOfferRefillsAmmoAndOneLeftAloneBlinksAndGoes()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage.Append("wait 1").ToArray());
        var cannon = Play.Cannon;
        // This drop is not given directly. It has to be shot at GUI 320,560, which is world (0,
        // -10).
        Play.Drop(0, -10, projectileType: 1);
        Play.More("wait 1", "press " + Play.At(0, -10), "release", "wait 1");
        // The cannon had no secondary weapon, so the shot upgrade is given at once: type 1, 15
        // ammo and 500 points.
        Assert.Equal((1, 1, 15f, 500), (cannon.secondaryType, cannon.projSelect, cannon.secondaryAmmo, cannon.score));   // fits: given at once

        // A second, different weapon does not replace the one held; it is offered on the HUD
        // instead.
        Play.Drop(0, -10, projectileType: 2);
        var screen = Play.More("wait 1", "press " + Play.At(0, -10), "release", "wait 1", "screen");
        Assert.Contains("gui Button 108,899,58,58 pierceButton", screen);   // offered on the HUD
        // The click at 130,920 falls inside the pierce button at 108..166 by 899..957.
        Play.More("click 130 920");
        Assert.Equal((2, 2), (cannon.secondaryType, cannon.projSelect));

        cannon.secondaryAmmo = 3;
        Play.Drop(0, -10, projectileType: 3);
        Play.More("wait 1", "click 33 928", "press " + Play.At(0, -10), "release", "wait 5");
        // Five seconds pass without taking the offer. The type stays at 2, and ammo goes from 3 to
        // 18.
        Assert.Equal((2, 18f), (cannon.secondaryType, cannon.secondaryAmmo));   // the offer expired: 3 + 15 ammo
        Assert.Empty(Play.All<upgrade>());

        // Dropped at world (20, 20) and never shot.
        var alone = Play.Drop(20, 20, multiType: 1);
        var plane = alone.transform.Find("UpgradePad/UpgradeDisplayPlane").renderer;
        Play.More("wait 4");
        bool shown = plane.enabled;
        Play.More("wait 0.1");
        // After four seconds the display plane switches its `enabled` state within a tenth of a
        // second.
        Assert.NotEqual(shown, plane.enabled);   // blinking
        Play.More("wait 2.5");
        // Unity's `==` treats a destroyed object as null, so this checks that the upgrade was
        // removed about 6.6 seconds after it dropped.
        Assert.True(alone == null);
    }
}

public class NukeAndPauseTests
{
    [Fact]
    public void TheNukeButtonDropsOneNukeThatGrowsKillsFlashesAndGoes()
    {
        // `Enumerable.Range(2, 10)` gives scenes 2 to 11, each with a top time of 200, and the
        // nuke is unlocked.
        var prefs = Enumerable.Range(2, 10).Select(s => $"SceneTopTime_{s}\t200").Concat(new[] { "LevelsUnlocked\t10", "NukeUnlocked\t1" }).ToArray();
        using var play = new Play(prefs);
        // The ten-second wait lets enemies appear before the nuke is used.
        play.Run(Play.ToFirstStage.Append("wait 10").ToArray());
        Assert.NotEmpty(Play.All<enemyController>());
        // The click at 320,40 falls inside the nuke button drawn at 240..400 by 0..80.
        var screen = Play.More("screen", "click 320 40", "wait 0.5", "screen");
        // Index 1 is the screen before the click and index 2 the one after it. Once used, the
        // button is gone.
        Assert.Contains("gui DrawTexture 240,0,160,80 IGG_NukeButton", screen.Split("level ")[1]);
        screen = screen.Split("level ")[2];
        Assert.DoesNotContain("IGG_NukeButton", screen);
        Assert.Contains("object nuke", screen);
        // A full 640 by 960 white texture makes the flash.
        Assert.Contains("gui DrawTexture 0,0,640,960 whiteTex", screen);
        float size = GameObject.Find("nuke").transform.localScale.x;
        Play.More("wait 1");
        Assert.True(GameObject.Find("nuke").transform.localScale.x > size);
        Assert.Empty(Play.All<enemyController>());
        Assert.True(Play.Cannon.score > 0);
        // 9.5 seconds after the drop, the nuke object is gone.
        screen = Play.More("wait 8.5", "screen");
        Assert.DoesNotContain("object nuke", screen);
    }

    [Fact]
    public void PauseStopsTimeAndResumesRestartsOrExits()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage);
        // The click at 580,40 opens the pause window.
        var screen = Play.More("click 580 40", "wait 1", "screen");
        Assert.Contains("pausedTexture", screen);
        float paused = Time.timeSinceLevelLoad;
        Play.More("wait 3");
        // Three seconds of waiting move `timeSinceLevelLoad` by at most 0.01, so game time is
        // stopped.
        Assert.InRange(Time.timeSinceLevelLoad - paused, 0, 0.01f);
        screen = Play.More("click 320 330", "wait 2", "screen");
        Assert.DoesNotContain("pausedTexture", screen);
        Assert.True(Time.timeSinceLevelLoad > paused + 1);
        // The Menu key opens the pause window too. Its button at 320,470 reloads scene 2 with time
        // back near zero.
        screen = Play.More("key Menu", "wait 1", "click 320 470", "wait 0.1", "screen");
        Assert.StartsWith("level 2 location0stage1", screen);
        Assert.InRange(Time.timeSinceLevelLoad, 0, 0.2f);   // restarted
        // The pause window's button at 320,610 exits to the menu.
        screen = Play.More("click 580 40", "wait 1", "click 320 610", "wait 0.1", "screen");
        Assert.StartsWith("level 0 menu", screen);
    }
}

public class GoalTests
{
    [Fact]
    public void AtTheGoalTheWinWindowUnlocksTheNextStageSavesTheTimeAndFightOnCountsTotalTime()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage);
        var screen = Play.ShootUntil("timeReachedHeader");
        Assert.Contains("\"TIME UNTIL GOAL: \\n\"", screen);
        Assert.Contains("fightOnButton", screen);
        Assert.Contains("nextLevelButton", screen);
        // Reaching the goal sets scene 3's unlock flag to "1" and saves "90" as scene 2's top
        // time.
        Assert.Equal(("1", "90"), (play.Pref("SceneUnlocked_3"), play.Pref("SceneTopTime_2")));
        // The click at 320,370 after three seconds chooses fight on. The clock then shows total
        // time, which begins "01:3".
        screen = Play.More("wait 3", "click 320 370", "wait 2", "screen");
        Assert.DoesNotContain("timeReachedHeader", screen);
        Assert.Contains("\"TOTAL TIME: \\n01:3", screen);
        screen = Play.More("click 580 40", "wait 1", "click 320 610", "wait 1", "screen");
        // Leaving through the pause window after the goal brings up the high-score title.
        Assert.Contains("highScoreTitle", screen);   // exit after the goal goes through the score check
    }
}

public class FailureTests
{
    static void UntilTheCannonIsDestroyed()
    {
        // Waits in 0.03-second steps, up to 6000 steps or 180 seconds of game time, until the
        // cannon is destroyed.
        for (int i = 0; i < 6000 && !Play.Cannon.destroyed; i++) Play.More("wait 0.03");
        Assert.True(Play.Cannon.destroyed);
    }

    [Fact]
    public void ADestroyedCannonExplodesAndThreeSecondsLaterTheFailedWindowOffersRestartAndExit()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage);
        UntilTheCannonIsDestroyed();
        var screen = Play.More("screen");
        // The explosion appears within 30 GUI units of the cannon's point at 320,800.
        Assert.Contains(Play.Positions(screen, "explosion"), p => p.x > 290 && p.x < 350 && p.y > 770 && p.y < 830);
        screen = Play.More("wait 2.4", "screen");
        // 2.4 seconds after the destruction the failed window is not shown yet. Two seconds later
        // it is.
        Assert.DoesNotContain("failedHeader", screen);
        screen = Play.More("wait 2", "screen");
        Assert.Contains("gui DrawTexture 160,160,320,80 failedHeader", screen);
        Assert.Contains("gui DrawTexture 160,240,320,80 cannonDestroyedHeader", screen);
        Assert.Contains("restartButton", screen);
        // The click at 320,530 is the exit button, which leads back to the menu.
        screen = Play.More("wait 3", "click 320 530", "wait 0.1", "screen");
        Assert.StartsWith("level 0 menu", screen);
    }

    [Fact]
    public void DestroyedAfterTheGoalShowsTheTimeItsMedalTheMedalTimesAndSavesTheLongestTime()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage);
        Play.ShootUntil("timeReachedHeader");
        Play.More("wait 3", "click 320 370");
        UntilTheCannonIsDestroyed();
        var screen = Play.More("wait 4.5", "screen");
        // Read right after the dump, this time matches the survival time shown on the screen.
        float time = Time.timeSinceLevelLoad;
        Assert.Contains("cannonDestroyedHeader", screen);
        Assert.Contains("survivalTimeHeader", screen);
        var levels = GameObject.Find("inGameGui").GetComponent<level_classes>();
        Assert.Contains($"\"{levels.FormatTime(time)}\"", screen);
        foreach (var medalTime in new[] { "\"05:30:00\"", "\"04:00:00\"", "\"02:45:00\"" }) Assert.Contains(medalTime, screen);
        Assert.Contains("nextLevelButton", screen);
        Assert.Contains("restartButton", screen);
        // The saved top time is the whole-second part of the survival time.
        Assert.Equal(((int)time).ToString(), play.Pref("SceneTopTime_2"));
        int medal = levels.GiveMedal(0, 0, (int)time);
        // `GiveMedal` returns 0 when no medal is won; otherwise the medal's texture index plus
        // one. The texture is drawn only when a medal was won.
        Assert.Equal(medal > 0, screen.Contains($"gui DrawTexture 160,148,104,104 medalTextures[{medal - 1}]"));
    }
}

public class HighScoreEntryTests
{
    [Fact]
    public void AQualifyingScoreAsksForTheNameAndOkAddsItAnEmptyNameKeptAsASpaceOtherwiseItGoesOnAtOnce()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage);
        Play.ShootUntil("timeReachedHeader");
        // The click at 320,650 on the win window leads to the name entry, with "Player" filled in.
        var screen = Play.More("wait 3", "click 320 650", "wait 1", "screen");
        Assert.Contains("highScoreTitle", screen);
        Assert.Contains("gui TextField 120,410,400,70 \"Player\"", screen);
        int score = Play.Cannon.score;
        // Six backspaces clear the six letters of "Player". The click at 320,550 confirms with an
        // empty name.
        screen = Play.More("click 320 445", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "key Backspace",
            "click 320 550", "wait 0.1", "screen");
        Assert.StartsWith("level 0 menu", screen);   // exit was chosen
        // The empty name is stored as a single space, with the score as the first entry of scene
        // 2's table.
        Assert.Equal((" ", score.ToString()), (play.Pref("Sc2Score0Name"), play.Pref("Sc2Score0")));

        // A full table of ten entries at 999999 each leaves no room for this score.
        using var full = new Play(Enumerable.Range(0, 10).SelectMany(i => new[] { $"Sc2Score{i}\t999999", $"Sc2Score{i}Name\tTop" }).ToArray());
        full.Run(Play.ToFirstStage);
        Play.ShootUntil("timeReachedHeader");
        screen = Play.More("wait 3", "click 320 510", "wait 0.1", "screen");
        // With no qualifying score, the next-level button loads scene 3 at once, without asking
        // for a name.
        Assert.StartsWith("level 3 location0stage2", screen);   // next level at once
    }
}
