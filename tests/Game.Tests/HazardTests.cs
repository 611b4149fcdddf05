/*
 * Plays stages through Play's commands to check hazards, evacuation missions and the camera. The
 * hazards are obstacles, the back wall, the boulder and the crane. The missions are trucks that
 * leave or are destroyed and a ship that crashes or escapes. The camera checks cover tilt, roll,
 * shake and scrolling effects. Tests read game state straight from components, and from the text a
 * "screen" command returns, looping on short waits with caps on iterations or level time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests
{
    [Fact]
    public void ObstaclesTakeShotsAndBlastsAndExplodeAndTheBackWallTakesDamageShakesAndExplodes()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage);
        var obstacles = Play.All<obstacle>();
        // Two aimed shots, 0.6 s apart and re-aimed each time at the obstacle's current position,
        // are expected to destroy the first obstacle.
        for (int i = 0; i < 2; i++)
        {
            var at = obstacles[0].transform.position;
            Play.FireAt(at.x, at.z);
            Play.More("wait 0.6");
        }
        Play.More("wait 0.1");
        Assert.True(obstacles[0] == null);
        // Projectile type 1 is the explosive shot (see the camera test), so a held shot blasts the
        // second obstacle.
        Play.Drop(0, -30, projectileType: 1).GiveUpgrade();
        Play.FireAt(obstacles[1].transform.position.x, obstacles[1].transform.position.z, hold: 1);
        Play.More("wait 1.2");
        Assert.True(obstacles[1] == null);

        var wall = GameObject.Find("backwall").GetComponent<barrier>();
        var camera = GameObject.Find("cameraPivot").GetComponent<cameraMovement>();
        Play.Spawn(20, -52);
        Play.More("wait 0.5");
        // One kamikaze at x 20, z -52 must bring the wall's life to 900 and shake the camera.
        Assert.Equal(900, wall.life);
        Assert.True(camera.shake > 0);
        // Kamikazes keep coming at x -20, every 0.5 s, up to 20 times, until the wall is
        // destroyed.
        for (int i = 0; i < 20 && wall != null; i++)
        {
            Play.Spawn(-20, -52);
            Play.More("wait 0.5");
        }
        Assert.True(wall == null);
    }

    [Fact]
    public void TheBoulderRollsTurnsAtTheExitCrushesEnemiesAndTheCannon()
    {
        using var play = new Play(Play.AllUnlocked);
        play.Run(Play.ToStage(2));
        var boulder = Play.All<boulder>().Single();
        var mesh = boulder.transform.Find("Mesh");
        var roll = mesh.localRotation;
        Play.More("wait 1");
        Assert.NotEqual(roll, mesh.localRotation);
        while (boulder.transform.position.z > 5) Play.More("wait 0.5");
        Assert.InRange(boulder.transform.eulerAngles.y, 120, 170);   // turned toward the cannon
        // Takes a point 8 units ahead of the boulder along its heading. The enemy placed there
        // faces the opposite way, yaw + 180, so it meets the boulder head on.
        var at = boulder.transform.position + boulder.transform.forward * 8;
        var crushed = Play.Spawn(at.x, at.z, boulder.transform.eulerAngles.y + 180);
        Play.More("wait 0.5");
        Assert.True(crushed == null);
        var cannon = Play.Cannon;
        while (!cannon.destroyed && Time.timeSinceLevelLoad < 90) Play.More("wait 0.5");
        Assert.True(Vector3.Distance(boulder.transform.position, cannon.transform.position) < 12);
        Assert.True(cannon.destroyed);
    }

    [Fact]
    public void TheBoulderShotDownBreaksIntoPiecesAndOpensTheElbow()
    {
        using var play = new Play(Play.AllUnlocked);
        play.Run(Play.ToStage(2));
        var boulder = Play.All<boulder>().Single();
        // Up to ten volleys, each held for 3 and re-aimed at the boulder's current position, 0.4 s
        // apart.
        for (int i = 0; i < 10 && boulder != null; i++)
        {
            var at = boulder.transform.position;
            Play.FireAt(at.x, at.z, hold: 3);
            Play.More("wait 0.4");
        }
        Assert.True(boulder == null);
        // The broken boulder must leave exactly three pieces.
        Assert.Equal(3, Play.All<destroyBoulderPiece>().Length);
        Assert.True(GameObject.Find("boulderElbow").collider.enabled);
    }

    [Fact]
    public void TheCraneSpinsWhenShotAndItsClawHurtsEnemies()
    {
        using var play = new Play(Play.AllUnlocked);
        play.Run(Play.ToStage(3));
        var crane = Play.All<crane>().Single();
        var claw = crane.transform.Find("Claw");
        Assert.False(claw.collider.enabled);
        float yaw = crane.transform.eulerAngles.y;
        // A held shot at x 22, z 0 is where this test expects to hit the crane. Afterwards the
        // crane's yaw must change and its claw collider must switch on.
        Play.FireAt(22, 0, hold: 2);
        Play.More("wait 0.3");
        Assert.NotEqual(yaw, crane.transform.eulerAngles.y);
        Assert.True(claw.collider.enabled);
        var enemy = Play.Spawn(claw.position.x, claw.position.z, spawner: 1);
        float life = enemy.life;
        Play.More("wait 0.1");
        // Either outcome passes: the enemy is killed outright, or it is only hurt.
        Assert.True(enemy == null || enemy.life < life);
    }
}

public class MissionTests
{
    [Fact]
    public void TrucksLeaveInTurnAlongTheirCoursesAndADestroyedTruckFailsTheStage()
    {
        using var play = new Play(Play.AllUnlocked);
        play.Run(Play.ToStage(1));
        var status = GameObject.Find("levelStatus").GetComponent<levelStatus>();
        var trucks = Play.All<evacTruck>();
        Assert.Equal(trucks[0].transform, status.GetActiveTarget());
        // After 10 s the first truck must be on its way.
        Play.More("wait 10");
        Assert.True(trucks[0].IsEvacuating());
        // More returns the screen text, which must include the truck's sound.
        var screen = Play.More("wait 1", "screen");
        Assert.Contains("audio evacTruck", screen);
        // Allows up to 100 waits of 0.2 s, which is 20 s, for the truck to finish its course.
        for (int i = 0; i < 100 && trucks[0] != null; i++) Play.More("wait 0.2");
        Assert.True(trucks[0] == null);   // arrived past its last checkpoint
        Assert.Equal(trucks[1].transform, status.GetActiveTarget());

        for (int i = 0; i < 20 && trucks[1] != null; i++)
        {
            Play.Spawn(4, -42);   // a kamikaze onto the trailer
            Play.More("wait 0.5");
        }
        Assert.True(trucks[1] == null);
        // The failure header is looked for 4 s after the truck's loss.
        screen = Play.More("wait 4", "screen");
        Assert.Contains("truckDestroyedHeader", screen);
    }

    [Fact]
    public void UndefendedTheShipIsDestroyedCrashesAndFailsTheStageTwelveSecondsLaterDefendedItLeavesAtItsTime()
    {
        using var play = new Play(Play.AllUnlocked);
        play.Run(Play.ToStage(4));
        var ship = Play.All<evacShip>().Single();
        var status = GameObject.Find("levelStatus").GetComponent<levelStatus>();
        Assert.Equal(ship.transform, status.GetActiveTarget());
        for (int i = 0; i < 200 && ship.life > 0; i++) Play.More("wait 0.5");   // no input: the beetles go for the ship
        Assert.True(ship.life <= 0);
        // Records the ship's height at destruction so the next check can see it fall.
        float height = ship.transform.position.y;
        var screen = Play.More("wait 1", "screen");
        Assert.True(ship.transform.position.y < height);   // crashing
        // Timeline from destruction: absent at 1 s, still absent at 11 s, and present by 13 s.
        // This matches the twelve seconds in the test's name.
        Assert.DoesNotContain("shipDestroyedHeader", screen);
        screen = Play.More("wait 10", "screen");
        Assert.DoesNotContain("shipDestroyedHeader", screen);
        screen = Play.More("wait 2", "screen");
        Assert.Contains("shipDestroyedHeader", screen);

        // A second Run restarts stage 4. The ship and status are fetched again because the earlier
        // references belong to the old scene.
        play.Run(Play.ToStage(4));
        ship = Play.All<evacShip>().Single();
        status = GameObject.Find("levelStatus").GetComponent<levelStatus>();
        bool fightOn = false;
        while (ship != null && Time.timeSinceLevelLoad < 140)
        {
            // Defended: the beetle nearest the ship is shot, with the lead its speed needs.
            var e = Play.All<enemyController>().OrderBy(x => Vector3.Distance(x.transform.position, ship.transform.position)).FirstOrDefault();
            if (e == null) screen = Play.More("wait 0.1", "screen");
            else
            {
                // Leads the target by its velocity times the flight time at 150 units per second.
                // For example, a beetle 75 units from the cannon is aimed at half a second ahead.
                var p = e.transform.position + e.rigidbody.velocity * (Vector3.Distance(e.transform.position, Play.Cannon.transform.position) / 150);
                screen = Play.FireAt(p.x, p.z) + Play.More("screen");
            }
            // Checked every pass: the ship evacuates exactly when level time is past 120 s.
            Assert.Equal(Time.timeSinceLevelLoad > 120, ship.IsEvacuating());
            if (ship != null && ship.IsEvacuating()) Assert.Equal(ship.transform, status.GetActiveTarget());   // still defended as it goes
            // The fight-on button is pressed only once, 3 s after it first shows, by a click at
            // 320, 370.
            if (!fightOn && screen.Contains("fightOnButton"))
            {
                Play.More("wait 3", "click 320 370");
                fightOn = true;
            }
        }
        Assert.True(fightOn);
        Assert.True(ship == null);   // away along its course
        // Once the ship is gone, the cannon becomes the active target again.
        Assert.Equal(Play.Cannon.transform, status.GetActiveTarget());
    }
}

public class CameraTests
{
    [Fact]
    public void TiltAndArrowsTurnTheViewSpaceRecentresShakeDiesAwayAndEffectsMove()
    {
        using var play = new Play();
        var screen = play.Run(Play.ToFirstStage.Append("screen").ToArray());
        // The objective image is 512 wide, centred on the 640-pixel screen: (640 - 512) / 2 = 64.
        Assert.Contains("gui DrawTexture 64,224,512,512 image", screen);   // the objective
        // A click at 320, 600 dismisses the objective, so no image line remains.
        screen = Play.More("click 320 600", "wait 0.1", "screen");
        Assert.DoesNotContain(" image", screen);

        var pivot = GameObject.Find("cameraPivot").transform;
        // Positions reads the cannon's on-screen position from the screen text. The tilt that
        // follows must move it.
        var cannonAt = Play.Positions(Play.More("screen"), "cannon").Single();
        Play.More("tilt 0.2 0 -1", "wait 1");
        Assert.NotEqual(cannonAt, Play.Positions(Play.More("screen"), "cannon").Single());
        Play.More("tilt 0 0 -1", "axis Horizontal 1", "wait 1", "axis Horizontal 0");
        Assert.InRange(pivot.eulerAngles.z, 300, 330);   // rolled by the arrows
        // Space recentres the roll. The precision argument 1 compares the angle to zero at one
        // decimal place.
        Play.More("key Space", "wait 0.5");
        Assert.Equal(0, pivot.eulerAngles.z, 1);

        var camera = pivot.GetComponent<cameraMovement>();
        // A shake of 1 must move the camera off its resting height of 115 within 0.1 s, and must
        // die away to 0 within 1 s more.
        camera.shake = 1;
        Play.More("wait 0.1");
        Assert.NotEqual(115, pivot.Find("Main Camera").localPosition.y);
        Play.More("wait 1");
        Assert.Equal(0, camera.shake);

        var light = GameObject.Find("levelStatus").GetComponent<levelStatus>().fireMaterial;
        var ground = GameObject.Find("ground").renderer.material;
        var zone = GameObject.Find("dangerzone").renderer.material;
        // Saves the three texture offsets, fire, ground and danger zone, so each can be shown to
        // scroll over the next 0.5 s.
        var before = (light.mainTextureOffset.y, ground.mainTextureOffset.y, zone.mainTextureOffset.y);
        Play.More("wait 0.5");
        Assert.NotEqual(before.Item1, light.mainTextureOffset.y);
        Assert.NotEqual(before.Item2, ground.mainTextureOffset.y);
        Assert.NotEqual(before.Item3, zone.mainTextureOffset.y);

        Play.Drop(0, -30, projectileType: 3).GiveUpgrade();
        Play.More("press 320 300", "wait 0.5");
        var rapid = GameObject.Find("rapidShot").renderer.material;
        // A horizontal scale of 0.25 shows a quarter of the texture at a time. Holding the shot
        // 0.2 s longer must move the offset.
        Assert.Equal(0.25f, rapid.mainTextureScale.x);
        var frame = rapid.mainTextureOffset.x;
        Play.More("wait 0.2", "release");
        Assert.NotEqual(frame, rapid.mainTextureOffset.x);
        Play.Drop(0, -30, projectileType: 1).GiveUpgrade();
        // A press and release fires one explosive shot, whose rotation must change within 0.1 s.
        Play.More("wait 0.5", "press 320 300", "release", "wait 0.1");
        var bomb = GameObject.Find("explosiveShot").transform;
        var spun = bomb.rotation;
        Play.More("wait 0.1");
        Assert.NotEqual(spun, bomb.rotation);
    }
}
