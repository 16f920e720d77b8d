using System;
using System.Collections.Generic;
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
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (var line in lines)
        {
            output.WriteLine(Scene.Run(line));
        }
        return output.ToString();
    }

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
        var spawned = new HashSet<float>();
        for (int i = 0; i < 300; i++)
        {
            Scene.Run("cheese");
            spawned.Add(cheese.position.x);
        }
        Assert.Equal(12, spawned.Count);
    }

    [Fact]
    public void CatStopsTheRatAndSavesAndPostsABeatenHighScore()
    {
        Assert.Matches("dead\n.*dead = True\n.*Shake = True\nVibrate\n.*: 3\nScore posted\n \\| cheese X1 \\|  \\| final Score: 3 \\| Instruction \\|.*5.30",
            Run("play", "wait 1", "cheese", "cat", "wait 1.9"));
        Assert.Equal(1, PlayerPrefs.GetInt("CheeseCount"));
        Assert.Contains("HighScore :0 | final Score: 3 | Instruction ReplayPanel | boost 1.050 ready | rat (0.00, 0.00, 5.30)", Run("wait 0.1"));
    }

    [Fact]
    public void AdShowsOnceInSixCatchesOnlyWhenMoreThanTenAreSaved()
    {
        PlayerPrefs.SetInt("Ads", 5);
        var sixCatches = Enumerable.Repeat("cat", 6).ToArray();
        Assert.DoesNotContain("Ad shown", Run(sixCatches.Prepend("replay").ToArray()));
        Assert.Single(Run(sixCatches).Split("Ad shown").Skip(1));
    }

    [Fact]
    public void RewardedAdGivesTenCheeseOnlyWhenWatched()
    {
        Assert.Contains("cheese 10 |", Run("ad"));
        Advertisement.result = ShowResult.Skipped;
        Assert.Contains("cheese 10 |", Run("ad"));
    }

    [Fact]
    public void WallShowsReplayWithFinalScore() => Assert.Contains("final Score: 1 | MenuPanel ReplayPanel", Run("wall"));

    [Fact]
    public void ReplayShowsSavedValuesAndALowerScoreNeitherSavesNorPosts()
    {
        Assert.Contains("cheese 1 | HighScore :2 | final  | MenuPanel", Run("wait 0.5", "cheese", "cat", "replay"));
        Assert.DoesNotContain("posted", Run("cat"));
        Assert.Equal(2, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void CameraStaysInTheMenuThenFollowsTheRat()
    {
        Assert.Contains("camera (0.00, 5.00, -6.00)", Run("wait 1"));
        Assert.Matches(@"rat \((.*), 0.00, (.*)\) heading -90 \| camera \(\1, 5.00, .*\)", Run("play", "left 1"));
    }
}
