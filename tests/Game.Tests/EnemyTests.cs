/*
 * Drives whole stages through Play's scripted commands and checks enemy behaviour as the game's
 * components report it: wave strength against difficulty, the danger-zone warning, kamikaze damage
 * to the cannon, the boss's missiles, the wasp's theft and the bomb beetle's shield. Each test
 * builds a Play in a using block, runs it to a stage, then loops on short waits. After each wait
 * it samples state into flags that stay true once set. An iteration or level-time cap ends a run
 * that never meets its condition.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies, hazards, missions and the camera, through the player's command loop.
public class EnemyTests
{
    [Fact]
    public void WavesSpawnStepUpWarnInTheDangerZoneDamageTheCannonWhichFlashesRedAndEnemiesFallOutWithoutPoints()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage);
        var status = GameObject.Find("levelStatus").GetComponent<levelStatus>();
        var cannon = Play.Cannon;
        float toughest = 0;
        bool warned = false, red = false;
        // The loop ends at the cannon's destruction or at 100 s of level time, whichever comes
        // first.
        while (!cannon.destroyed && Time.timeSinceLevelLoad < 100)
        {
            Play.More("wait 0.1");
            toughest = Math.Max(toughest, Play.All<enemyController>().Select(e => e.life).DefaultIfEmpty(0).Max());
            // A warning counts only when it sits within 0.1 of an enemy whose z is within 12 of
            // -25, that is, between -37 and -13.
            warned |= Play.All<enemyController>().Any(e => GameObject.Find("warning") is GameObject w && Vector3.Distance(w.transform.position, e.transform.position) < 0.1f && Math.Abs(e.transform.position.z + 25) <= 12);
            // The cannon counts as flashing red when its material's green channel reads zero.
            red |= cannon.renderer.sharedMaterial.color.g == 0;
        }
        Assert.True(cannon.destroyed);   // kamikazes took its life
        // Difficulty must be at least the whole tens of seconds elapsed. For example, ending at 47
        // s gives 1 + 4 - 1 = 4.
        Assert.True(status.difficulty >= 1 + (int)(Time.timeSinceLevelLoad / 10) - 1);
        Assert.True(toughest > 100);   // life raised by difficulty
        Assert.True(warned);
        Assert.True(red);

        int score = cannon.score;
        // An enemy placed at x 56, off the field, must be gone within 0.2 s without changing the
        // score.
        var straying = Play.Spawn(56, 0, 90);
        Play.More("wait 0.2");
        Assert.True(straying == null);
        Assert.Equal(score, cannon.score);
    }

    [Fact]
    public void AHigherDifficultyRollGivesMoreLife()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage);
        GameObject.Find("levelStatus").GetComponent<levelStatus>().difficulty = 30;   // four rolls in five reach 6
        var lives = new System.Collections.Generic.Dictionary<enemyController, float>();
        while (lives.Count < 10)
        {
            Play.More("wait 0.1");
            // TryAdd keeps the life each enemy had when first seen, so damage taken later does not
            // move it between the 200 and 300 counts.
            foreach (var e in Play.All<enemyController>()) lives.TryAdd(e, e.life);
        }
        Assert.True(lives.Values.Count(l => l == 300) > lives.Values.Count(l => l == 200));   // 3 life above 2 life
    }

    [Fact]
    public void TheBossHaltsAndFiresMissilesWhoseHitShakesTakesAmmoResetsSpreadAndDamagesAndBombBeetlesShowShields()
    {
        using var play = new Play(Play.AllUnlocked);
        play.Run(Play.ToStage(3));
        var cannon = Play.Cannon;
        // The two upgrades give the cannon 15 secondary ammo and a spread, so a missile hit has
        // both to take away.
        Play.Drop(0, -30, projectileType: 1).GiveUpgrade();
        Play.Drop(0, -30, multiType: 1).GiveUpgrade();
        bool halted = false, burst = false, shield = false;
        // The loop stops at the first change to the 15 ammo, which is the first missile hit, or
        // after 300 waits of 0.1 s.
        for (int i = 0; i < 300 && cannon.secondaryAmmo == 15; i++)
        {
            Play.More("wait 0.1");
            halted |= Play.All<bossBeetle>().Any(b => b.GetComponent<enemyController>().IsHalted());
            var missiles = Play.All<enemyMissile>();   // a burst: one boss's missiles in flight together
            burst |= missiles.Any(a => missiles.Any(b => a != b && Vector3.Distance(a.transform.position, b.transform.position) < 10));
            shield |= Play.All<bombBeetleArmour>().Any(a => a.renderer.material.name == "materialShield");
        }
        Assert.True(halted && burst && shield);
        Assert.Equal(5, cannon.secondaryAmmo);   // a missile hit: 10 ammo, the spread, 20 life and a shake
        Assert.Equal((0, 0), (cannon.spreadType, cannon.spreadSelect));
        // The expected life is no longer a whole hundred, because the 20-point missile damage
        // lands on it.
        Assert.NotEqual(0, cannon.life % 100);
        Assert.True(GameObject.Find("cameraPivot").GetComponent<cameraMovement>().shake > 1);

        var bomb = Play.Spawn(0, 40, spawner: 1);
        Play.More("wait 0.1");
        var armour = bomb.transform.Find("Mesh/Armour");
        Assert.Equal("materialShield", armour.renderer.material.name);
        // 60 damage must take the shield away, which the armour shows by switching to
        // materialNoShield.
        bomb.Hurt(60);
        Play.More("wait 0.1");
        Assert.Equal("materialNoShield", armour.renderer.material.name);
    }

    [Fact]
    public void TheWaspStealsAmmoAndTypeFleesToTheExitAndKilledWhileCarryingDropsItsBooty()
    {
        using var play = new Play(Play.AllUnlocked);
        play.Run(Play.ToStage(2));
        var cannon = Play.Cannon;
        Play.Drop(0, -30, projectileType: 2).GiveUpgrade();
        bool halted = false;
        for (int i = 0; i < 400 && cannon.secondaryAmmo == 15; i++)
        {
            Play.More("wait 0.1");
            halted |= Play.All<waspScript>().Any(w => w.GetComponent<enemyController>().IsHalted());
        }
        Assert.True(halted);
        Assert.Equal(5, cannon.secondaryAmmo);
        // Exactly one wasp must show its booty, meaning the one that took the ammo.
        var thief = Play.All<waspScript>().Single(w => w.transform.Find("booty").renderer.enabled);
        float farthest = 0;   // the exit lies along x = 42..48
        for (int i = 0; i < 300 && thief != null; i++)
        {
            farthest = Math.Max(farthest, thief.transform.position.x);
            Play.More("wait 0.1");
        }
        Assert.True(thief == null);   // fled to the exit and left
        Assert.True(farthest > 40);

        // The enemy from spawner 1, placed beside the cannon, is expected to take both the
        // remaining type and ammo.
        var carrier = Play.Spawn(0, -33, spawner: 1);
        Play.More("wait 0.5");
        Assert.Equal((0, 0f), (cannon.secondaryType, cannon.secondaryAmmo));
        carrier.Hurt(1000);
        Play.More("wait 0.1");
        // Exactly one upgrade must appear. It carries the stolen projectile type 2 and the 5
        // rounds.
        var booty = Play.All<upgrade>().Single();
        Assert.Equal((2, 5f), (booty.projectileType, booty.ammo));
    }
}
