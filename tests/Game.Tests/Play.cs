// Test helpers: a fresh start of the player fed typed commands, as `dotnet run --project player` is.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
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

    public string Pref(string key) =>
        File.ReadAllLines(Prefs).Where(l => l.StartsWith(key + "\t")).Select(l => l.Substring(key.Length + 1)).FirstOrDefault();

    public void Dispose() => File.Delete(Prefs);

    // From the menu's start to stage 1 of location 0 (scene 2): Start, first location, stage 1.
    public static readonly string[] ToFirstStage = { "wait 6", "click 320 430", "wait 1", "click 320 190", "wait 1", "click 320 370", "wait 1" };
}
