// The start: loads scene 0, then reads commands, one a line, and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // A path counts only when it follows "--prefs": {"--prefs","a.txt"} gives i = 0 and 1 < 2,
        // so "a.txt"; a trailing "--prefs" with nothing after it falls back to "playerprefs.txt".
        int i = Array.IndexOf(args, "--prefs");
        Run(Console.In, Console.Out, i >= 0 && i + 1 < args.Length ? args[i + 1] : "playerprefs.txt");
        return 0;
    }

    /// <summary>The command loop, until end of input, quit or Application.Quit().</summary>
    public static void Run(TextReader input, TextWriter output, string prefsPath)
    {
        Engine.Start(Scenes.BuildList(), prefsPath);
        Execute(input, output);
    }

    /// <summary>Runs commands on the game as it stands.</summary>
    public static void Execute(TextReader input, TextWriter output)
    {
        string line;
        // The quit flag is tested before each read, so a quit raised during a command's frames
        // stops the loop without consuming further input.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            // Runs of spaces collapse, and a blank or all-space line gives no words and is
            // skipped.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Numbers always use a dot, whatever the machine's culture; a missing or unparsable
            // argument throws out of Execute.
            float Number(int k) => float.Parse(words[k], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                // Seconds become whole frames at 30 per second: "wait 2" runs 60 frames.
                case "wait": Frames((int)Math.Round(Number(1) / Engine.FrameTime)); break;
                // Down and up fall in separate frames, so scripts see the touch held for one frame
                // and then its release.
                case "click": Input.SetTouch(true, Number(1), Number(2)); Frames(1); Input.SetTouch(false); Frames(1); break;
                case "press": Input.SetTouch(true, Number(1), Number(2)); Frames(1); break;
                case "release": Input.SetTouch(false); Frames(1); break;
                // Keeps everything after the word "type", inner spaces included, so "type a b"
                // sends "a b".
                case "type": Input.Type(line.Trim().Substring(4).TrimStart()); Frames(1); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1])); Frames(1); break;
                // axis and tilt only set input and run no frame, so their effect shows in the next
                // command that advances time.
                case "axis": Input.SetAxis(words[1], Number(2)); break;
                case "tilt": Input.acceleration = new Vector3(Number(1), Number(2), Number(3)); break;
                case "screen": Print(output); break;
                case "quit": return;
                default: output.WriteLine("unknown command: " + line); break;
            }
        }
    }

    static void Frames(int count)
    {
        // Stops early once a frame requests quit.
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// <summary>
    /// Whole numbers only; Math.Round rounds halves to even, so 2.5 prints 2.
    /// </summary>
    static string N(float f) => Math.Round(f).ToString(CultureInfo.InvariantCulture);

    static void Print(TextWriter output)
    {
        output.WriteLine($"level {Application.loadedLevel} {Engine.Levels[Application.loadedLevel].name} time {Time.time.ToString("0.00", CultureInfo.InvariantCulture)}");
        foreach (var (kind, r, what) in GUI.Drawn)
            output.WriteLine($"gui {kind} {N(r.x)},{N(r.y)},{N(r.width)},{N(r.height)} {what}");
        var camera = Camera.main;
        // Inactive objects are left out; objects are listed only when there is a main camera and
        // their renderer is enabled.
        var live = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        if (camera != null)
            foreach (var o in live.Where(o => o.renderer != null && o.renderer.enabled))
            {
                var p = camera.WorldToScreenPoint(o.transform.position);
                // Flips y so it counts down from the top of the screen, as the gui rectangles do.
                output.WriteLine($"object {o.name} {N(p.x)},{N(Screen.height - p.y)}");
            }
        // Only sources that are playing and not muted are listed.
        foreach (var a in live.Select(o => o.audio).Where(a => a != null && a.isPlaying && !a.mute))
            output.WriteLine("audio " + (a.clip == null ? "none" : a.clip.name));
        output.WriteLine("volume " + AudioListener.volume.ToString(CultureInfo.InvariantCulture));
    }
}
