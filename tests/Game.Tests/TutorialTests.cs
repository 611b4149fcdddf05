/*
 * Plays the tutorial's three stages in a row, from the menu back to the menu, then leaves it early
 * through the pause window. `Clear` fires at each target of a stage and returns the screen that
 * follows. Each stage's tip is dismissed with a click before its targets open. The second and
 * third stages first hand out a try-out upgrade, which is collected by shooting it at world (0,
 * -5).
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial, from the menu back to the menu.
public class TutorialTests
{
    /// <summary>
    /// Fires uncharged at each world point in order, then waits 1.5 seconds so the cleared stage
    /// can react before the screen is taken.
    /// </summary>
    static string Clear(params (float x, float z)[] targets)
    {
        foreach (var (x, z) in targets) Play.FireAt(x, z);
        return Play.More("wait 1.5", "screen");
    }

    [Fact]
    public void EachStageShowsItsTipOpensItsTargetsAndClearsWhenAllAreShotThenTheLastReturnsToTheMenu()
    {
        using var play = new Play();
        // The menu button at 320,570 opens the tutorial scene.
        var screen = play.Run("wait 6", "click 320 570", "wait 1.5", "screen");
        Assert.StartsWith("level 1 tutorial", screen);
        Assert.Contains("\"TUTORIAL\"", screen);
        Assert.Contains("gui Box 64,96,512,576 info", screen);
        // Dismissing the tip opens this stage's two targets.
        screen = Play.More("click 320 400", "wait 0.3", "screen");
        Assert.DoesNotContain(" info", screen);
        Assert.Equal(2, Play.Count(screen, "TargetFace"));
        screen = Clear((-25, 3.3f), (8.7f, 9.2f));
        Assert.Equal(0, Play.Count(screen, "TargetFace"));
        Assert.Contains(" info", Play.More("wait 1", "screen"));   // the second stage's tip

        Play.More("click 320 400", "wait 0.6");
        // After the second stage's tip, exactly one upgrade lies on the field.
        Assert.Single(Play.All<upgrade>());
        Play.FireAt(0, -5);
        Play.More("wait 0.5");
        Assert.Equal(1, Play.Cannon.secondaryType);   // the try-out upgrade, given when shot
        screen = Clear((-8.7f, 9.2f), (38.3f, -7.9f));
        Assert.Equal(0, Play.Count(screen, "TargetFace"));

        Play.More("wait 1", "click 320 400", "wait 0.6");
        Play.FireAt(0, -5);
        Play.More("wait 0.5");
        Assert.Equal(1, Play.Cannon.spreadSelect);
        screen = Clear((-38.3f, -7.9f), (25, 3.3f));
        Assert.StartsWith("level 0 menu", screen);
        Assert.Contains("mainTitle", screen);

        // `Run` starts a new game, so this part starts the tutorial afresh and does not depend on
        // the run above.
        screen = play.Run("wait 6", "click 320 570", "wait 1", "click 580 40", "wait 1", "click 320 610", "wait 0.1", "screen");
        Assert.StartsWith("level 0 menu", screen);   // pause and exit
    }
}
