// Test helpers: a fresh start of the player fed typed commands, as `dotnet run --project player` is.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly string Prefs = Path.GetTempFileName();
    public Play(params string[] prefs) => File.WriteAllLines(Prefs, prefs);

    /// <summary>Starts the player afresh (a new process would start with the game's statics unset) and runs the commands.</summary>
    public string Run(params string[] commands)
    {
        globals.nextLevel = 0;
        globals.nukeUnlocked = globals.infiniteAmmoUnlocked = globals.infiniteAmmoEnabled = false;
        globals.soundEffects = globals.music = true;
        var output = new StringWriter();
        Program.Run(new StringReader(string.Join("\n", commands)), output, Prefs);
        Assert.Empty(Engine.Errors);
        return output.ToString();
    }

    /// <summary>Runs more commands on the game as it stands.</summary>
    public static string More(params string[] commands)
    {
        var output = new StringWriter();
        Program.Execute(new StringReader(string.Join("\n", commands)), output);
        Assert.Empty(Engine.Errors);
        return output.ToString();
    }

    public string Pref(string key) =>
        File.ReadAllLines(Prefs).Where(l => l.StartsWith(key + "\t")).Select(l => l.Substring(key.Length + 1)).FirstOrDefault();

    public void Dispose() => File.Delete(Prefs);

    public static cannon Cannon => GameObject.Find("cannon").GetComponent<cannon>();
    public static T[] All<T>() where T : Component => Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    public static int Count(string screen, string name) => Positions(screen, name).Length;
    public static (int x, int y)[] Positions(string screen, string name) => screen.Split('\n')
        .Where(l => l.StartsWith("object " + name + " ")).Select(l => l.Split(' ')[2].Split(','))
        .Select(p => (int.Parse(p[0]), int.Parse(p[1]))).ToArray();

    /// <summary>An upgrade dropped on the field at world x, z, as the cannon drops them at combo kills.</summary>
    public static upgrade Drop(float x, float z, int projectileType = 0, int multiType = 0)
    {
        var u = ((Transform)Object.Instantiate(Cannon.upgradePrefab, new Vector3(x, 2, z), Quaternion.identity)).GetComponent<upgrade>();
        u.projectileType = projectileType;
        u.multiType = multiType;
        return u;
    }

    /// <summary>Fires straight ahead every 0.6 s until a screen shows what is awaited; returns that screen.</summary>
    public static string ShootUntil(string awaited, int tries = 200)
    {
        for (int i = 0; i < tries; i++)
        {
            var screen = More("press 320 600", "release", "wait 0.5", "screen");
            if (screen.Contains(awaited)) return screen;
        }
        throw new Xunit.Sdk.XunitException("never saw " + awaited);
    }

    /// <summary>A copy of a spawner's enemy at world x, z, facing the way of the yaw given.</summary>
    public static enemyController Spawn(float x, float z, float yaw = 180, int spawner = 0) =>
        ((Transform)Object.Instantiate(All<enemySpawner>()[spawner].enemyPrefab, new Vector3(x, 1.6f, z), Quaternion.Euler(0, yaw, 0))).GetComponent<enemyController>();

    /// <summary>Fires at world x, z after holding the touch for the seconds given (a longer hold charges the shot).</summary>
    public static string FireAt(float x, float z, float hold = 0) => More("press " + At(x, z), "wait " + hold, "release", "wait 0.1");

    /// <summary>The GUI point over world x, z (the camera looks straight down on the field).</summary>
    public static string At(float x, float z) => $"{320 + 8 * x} {480 - 8 * z}";

    // From the menu's start to stage 1 of location 0 (scene 2): Start, first location, stage 1.
    /// <summary>Prefs with every stage unlocked, and the way from the menu's start to stage 1 of a location.</summary>
    public static readonly string[] AllUnlocked = Enumerable.Range(2, 10).Select(s => $"SceneUnlocked_{s}\t1").Append("LevelsUnlocked\t10").ToArray();
    public static string[] ToStage(int location) => new[] { "wait 6", "click 320 430", "wait 1", $"click 320 {190 + 140 * location}", "wait 1", "click 320 370", "wait 1" };

    public static readonly string[] ToFirstStage = { "wait 6", "click 320 430", "wait 1", "click 320 190", "wait 1", "click 320 370", "wait 1" };
}
