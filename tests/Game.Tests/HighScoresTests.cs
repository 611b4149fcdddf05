/*
 * Calls HighScores directly for stage 5 after a quit run opens the prefs file. Eleven scores from
 * 100 to 1100, plus a nameless 650, leave ten entries from 1100 down to 300. The 650 sits at index
 * 5 under the name " ", and index 10 is empty.
 */
using UnityEngine;
using Xunit;

public class HighScoresTests
{
    [Fact]
    public void AddScoreKeepsTenHighToLowAndIsScoreHighSaysWhatWouldEnter()
    {
        using var play = new Play();
        play.Run("quit");   // opens the prefs file as the start does
        for (int i = 1; i <= 11; i++) HighScores.AddScore(5, "p" + i, i * 100);
        HighScores.AddScore(5, "", 650);
        Assert.Equal(1100, HighScores.GetScore(5, 0));
        Assert.Equal(" ", HighScores.GetScoreName(5, 5));
        Assert.Equal(650, HighScores.GetScore(5, 5));
        Assert.Equal(300, HighScores.GetScore(5, 9));
        Assert.Equal("", HighScores.GetScoreName(5, 10));
        Assert.False(HighScores.IsScoreHigh(5, 300));
        Assert.True(HighScores.IsScoreHigh(5, 301));
        Assert.True(HighScores.IsScoreHigh(6, 0));
        Assert.StartsWith("1 - p11: 1100\n2 - p10: 1000\n", HighScores.ScoresToString(5));
    }
}
