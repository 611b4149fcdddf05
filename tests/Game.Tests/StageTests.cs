using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 10-18: playing a stage, through the player's command loop.
public class StageTests
{
    [Fact]
    public void HoldingAimsChargesAndTurnsReleasingFiresDeadZonesAreIgnoredAndCooldownHolds()
    {
        using var play = new Play();
        var screens = play.Run(Play.ToFirstStage.Concat(new[] { "wait 2", "press 160 600", "wait 0.3", "screen", "release", "screen",
            "press 480 600", "release", "screen", "wait 0.5", "screen" }).ToArray()).Split("level ");
        Assert.Contains("object targeter 160,600", screens[1]);
        Assert.Contains("object chargingFlames", screens[1]);
        Assert.Contains("audio chargingFlames", screens[1]);
        Assert.Equal(1, Play.Count(screens[2], "regularShot"));
        Assert.Contains("audio regularSound", screens[2]);
        Assert.Equal(1, Play.Count(screens[3], "regularShot"));   // cooldown holds the second shot
        Assert.Contains(Play.Positions(screens[4], "regularShot"), p => p.x > 320);
        Assert.InRange(Play.Cannon.transform.eulerAngles.y, 20, 60);   // turned toward the right-hand target

        var screen = play.Run(Play.ToFirstStage.Concat(new[] { "press 320 930", "wait 0.3", "release", "wait 0.1", "screen" }).ToArray());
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
        Play.Drop(0, -30, projectileType: 1).GiveUpgrade();
        var screen = Play.More("wait 0.1", "screen", "press 144 440", "release", "wait 0.9", "screen");
        Assert.Contains("gui Button 4,899,58,58 explosiveButton", screen);
        Assert.Contains("object blast", screen);   // the explosive shot burst on the obstacle
        Assert.Equal(14, cannon.secondaryAmmo);
        Play.More("click 33 928");
        Assert.Equal(0, cannon.projSelect);
        Play.More("click 33 928");
        Assert.Equal(1, cannon.projSelect);

        Play.Drop(0, -30, projectileType: 2).GiveUpgrade();
        screen = Play.More("press 464 384", "release", "screen");
        var beam = GameObject.Find("piercingShot").GetComponent<piercingShot>();
        Assert.InRange(beam.length, 45, 56);   // stretched to the obstacle ahead
        Play.More("wait 0.1");
        Assert.True(GameObject.Find("cameraPivot").GetComponent<cameraMovement>().shake > 0);

        Play.Drop(0, -30, projectileType: 3).GiveUpgrade();
        float ammo = cannon.secondaryAmmo;
        screen = Play.More("wait 0.5", "press 320 600", "wait 0.5", "screen", "release");
        Assert.True(Play.Count(screen, "rapidShot") >= 2);   // fires while held
        Assert.True(cannon.secondaryAmmo < ammo - 0.5f);

        Play.Drop(0, -30, projectileType: 4).GiveUpgrade();
        cannon.secondaryAmmo = 1;
        screen = Play.More("wait 0.5", "press 320 560", "release", "wait 0.7", "screen");
        var blast = Play.Positions(screen, "blast").Single();
        Assert.InRange(blast.y, 500, 600);   // lobbed to about the targeter's distance
        Assert.Equal((0, 0), (cannon.secondaryType, cannon.projSelect));   // out of ammo: back to regular

        Play.Drop(0, -30, multiType: 1).GiveUpgrade();
        screen = Play.More("wait 0.5", "screen", "press 320 600", "release", "screen");
        Assert.Equal("blastWide", cannon.animation.clip);
        Assert.Equal(3, Play.Count(screen.Split("level ")[2], "regularShot"));
        Assert.Contains("gui Button 578,899,58,58 wideShotButton", screen);
        Play.More("click 607 928", "wait 0.1");
        Assert.Equal(("closeWide", 0), (cannon.animation.clip, cannon.spreadSelect));

        Play.Drop(0, -30, multiType: 2).GiveUpgrade();
        screen = Play.More("wait 0.5", "press 320 500", "wait 0.2", "screen", "release");
        Assert.Equal(2, Play.Count(screen, "sideTarget"));
    }
}
