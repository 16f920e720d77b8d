/*
 * Tests drive the built scene through Scene.Run and match captured console text, checking log
 * lines and state snapshots in order. The constructor deletes the saved prefs file, resets the ad
 * result and rebuilds the scene, so no saved values carry between tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class Tests
{
    PlayerController p => PlayerController.instance;

    public Tests()
    {
        File.Delete("PlayerPrefs.txt");
        Advertisement.result = ShowResult.Finished;
        Engine.Clear();
        Scene.Build();
    }

    static string Run(params string[] lines)
    {
        // Debug.Log lines from each command's frames land before that command's state line in the
        // same writer.
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (var line in lines)
        {
            output.WriteLine(Scene.Run(line));
        }
        return output.ToString();
    }

    /// <summary>
    /// 5.10 is 51 frames (Build's one plus fifty for "wait 1") of 0.02 s at speed 5.
    /// </summary>
    [Fact]
    public void LaunchShowsNothingSavedThenScoresAndRuns() =>
        Assert.Contains("Score: 3 | cheese 0 | HighScore :0 | final  | MenuPanel | boost 0.350 | rat (0.00, 0.00, 5.10)", Run("wait 1"));

    [Fact]
    public void PlayShowsTheGameAndTheInstructionOnTheFirstPlayOnly()
    {
        Assert.Contains("|  | final  | Instruction |", Run("play", "wait 3.4"));
        Assert.True(p.Rat.activeSelf && p.Cats.activeSelf && p.BoostButt.activeSelf);
        Assert.Contains("| final  | | boost", Run("wait 0.1"));
        Assert.Contains("| final  | | boost", Run("replay", "play"));
    }

    /// <summary>
    /// Width is 800: touch 600 is the right half, 200 the left and 400 the centre, which turns
    /// nothing; "-?0" allows negative zero.
    /// </summary>
    [Fact]
    public void SteerTurnsByScreenHalfOrArrowKeyButNotAtTheCentre() =>
        Assert.Matches("(?s)heading -90 .*?heading -?0 .*?heading 90 .*?heading -?0 .*?heading -?0 ", Run("left 1", "touch 600 1", "right 1", "touch 200 1", "touch 400 1"));

    [Fact]
    public void BoostChargesThenAddsSpeedForThreeSeconds()
    {
        Assert.DoesNotContain("ready", Run("wait 2.8", "boost"));
        Assert.Matches(@"boost 0.000 \|.*\n.*, 39.30\)", Run("wait 0.2", "boost", "wait 3"));
    }

    [Fact]
    public void CheeseCountsPlaysAndMovesToEverySpawnPoint()
    {
        Assert.Matches("Sound: cheese\n.*cheese X1 ", Run("cheese"));
        var cheese = GameObject.all.First(g => g.tag == "Cheese").transform;
        // Spawn x values run from 0 to 11, so twelve distinct x values mean every point was used.
        Assert.Equal(12, Enumerable.Range(0, 300).Select(i => { Scene.Run("cheese"); return cheese.position.x; }).Distinct().Count());
    }

    [Fact]
    public void CatStopsTheRatAndSavesAndPostsABeatenHighScore()
    {
        // 5.30 is 53 moving frames: Build, play, fifty waiting and the cheese frame; the test
        // expects the rat to stay still from the cat on.
        Assert.Matches("dead\n.*dead = True\n.*Shake = True\nVibrate\n.*: 3\nScore posted\n \\| cheese X1 \\|  \\| final Score: 3 \\| Instruction \\|.*5.30",
            Run("play", "wait 1", "cheese", "cat", "wait 1.9"));
        Assert.Contains("HighScore :3 | final Score: 3 | Instruction ReplayPanel | boost 1.050 ready | rat (0.00, 0.00, 5.30)", Run("wait 0.1"));
    }

    [Fact]
    public void AdShowsOnceInSixCatchesOnlyWhenMoreThanTenAreSaved()
    {
        PlayerPrefs.SetInt("Ads", 5);
        // With the count seeded at 5, the first six catches expect no ad and the next six exactly
        // one.
        var sixCatches = Enumerable.Repeat(new[] { "replay", "cat" }, 6).SelectMany(c => c).ToArray();
        Assert.DoesNotContain("Ad shown", Run(sixCatches));
        Assert.Single(Run(sixCatches).Split("Ad shown").Skip(1));
    }

    [Fact]
    public void RewardedAdGivesTenCheeseOnlyWhenWatched()
    {
        // A finished ad's ten cheese survive the replay; a skipped ad adds none, so the count
        // stays at 10.
        Assert.DoesNotContain("cheese 0 ", Run("ad", "replay"));
        Advertisement.result = ShowResult.Skipped;
        Assert.Contains("cheese 10 |", Run("ad"));
    }

    [Fact]
    public void WallStopsTheRatShowsReplayAndSaves()
    {
        // The \1 backreference requires the rat's position a second after the wall to equal its
        // position at the wall.
        Assert.Matches(@"final Score: 2 \| MenuPanel ReplayPanel \|.* rat (.*) heading.*\n.*rat \1", Run("wait 0.5", "cheese", "wall", "wait 1"));
        Assert.Contains("cheese 1 | HighScore :2", Run("replay"));
    }

    [Fact]
    public void ReplayShowsSavedValuesAndALowerScoreNeitherSavesNorPosts()
    {
        Assert.Contains("cheese 1 | HighScore :2 | final  | MenuPanel", Run("wait 0.5", "cheese", "cat", "replay"));
        Assert.DoesNotContain("posted", Run("cat"));
    }

    [Fact]
    public void CameraStaysInTheMenuThenFollowsTheRat()
    {
        Assert.Contains("camera (0.00, 5.00, -6.00)", Run("wait 1"));
        Assert.Matches(@"rat \((.*), 0.00, (.*)\) heading -90 \| camera \(\1, 5.00, .*\)", Run("play", "left 1"));
    }
}
