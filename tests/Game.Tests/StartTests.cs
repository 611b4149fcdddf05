using UnityEngine;
using Xunit;

// The start: the main window first, the first stage from the menu, and every scene of the build list.
public class StartTests
{
    [Fact]
    public void TheStartShowsTheMainWindowThenTheFirstStageAndEverySceneLoadsAndRuns()
    {
        using var play = new Play();
        var screen = play.Run("wait 6", "screen");
        foreach (var shown in new[] { "mainTitle", "startButton", "TextField 120,240,400,80 \"Player\"", "sEffectsOnButton", "musicOnButton" })
            Assert.Contains(shown, screen);
        screen = Play.More("click 320 430", "wait 1", "click 320 190", "wait 1", "click 320 370", "wait 2", "screen");
        Assert.StartsWith("level 2 location0stage1", screen);
        Assert.Contains("\"SCORE \\n0\"", screen);
        Assert.Contains("\"TIME UNTIL GOAL: \\n01:2", screen);
        Assert.Contains("object cannon 320,800", screen);
        for (int scene = 1; scene <= 11; scene++)
        {
            globals.LoadLevel(scene);
            Assert.StartsWith($"level {scene} ", Play.More("wait 3", "screen"));   // Play.More fails on any exception
        }
    }
}
