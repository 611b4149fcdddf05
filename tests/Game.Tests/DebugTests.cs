using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class DebugTests
{
    readonly ITestOutputHelper log;
    public DebugTests(ITestOutputHelper log) { this.log = log; }

    [Fact]
    public void Trace()
    {
        using var play = new Play();
        play.Run(Play.ToFirstStage.Append("wait 1").ToArray());
        var cannon = Play.Cannon;
        Play.Drop(0, -10, projectileType: 1);
        Play.More("wait 1", "press " + Play.At(0, -10), "release", "wait 1");
        Play.Drop(0, -10, projectileType: 2);
        log.WriteLine(Play.More("wait 1", "press " + Play.At(0, -10), "release", "wait 0.2", "screen", "wait 0.8", "screen"));
    }
}
