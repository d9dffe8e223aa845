/*
 * xUnit tests drive the game through Program.Open and Play and check the status line that Play
 * returns, or objects in SceneManager.objects. Each test calls Open first, and LoadScene empties
 * the scene list, so every test starts from a newly built round.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;
using static UnityEngine.SceneManagement.SceneManager;

public class JobTests
{
    /// <summary>
    /// Takes the index-th live object tagged Moth, in scene order, moves it, and returns its
    /// Rigidbody so the test can set or read its velocity.
    /// </summary>
    static Rigidbody PlaceMoth(int index, float x, float y, float z)
    {
        GameObject moth = objects.Where(o => o.tag == "Moth").ElementAt(index);
        moth.transform.position = new(x, y, z);
        return moth.GetComponent<Rigidbody>();
    }

    [Fact]
    public void RoundOpensWithMothsOutsideTheBand()
    {
        Open();
        Assert.Equal("[Start] | player x 0.00 z 0.00, moths left 1000", Play("0"));
        Assert.All(objects.Where(o => o.tag == "Moth"), o => Assert.InRange(Math.Abs(o.transform.position.z), 6, 30));
    }

    [Fact]
    public void StartShowsTextsAndTimeCountsDown()
    {
        Open();
        Assert.StartsWith("Moths saved: 0/1000 | Time left: 100 seconds | ", Play("start"));
        // "start" takes one step, and 100 more steps are 2 seconds at 0.02 s each, so 100 seconds
        // drops to 98.
        Assert.Contains("Time left: 98 seconds", Play("100"));
    }

    [Fact]
    public void KeysMoveThePlayerOnlyOnceStartedAtMostSix()
    {
        Open();
        // Before "start", held keys leave the player at 0,0.
        Assert.Contains("x 0.00 z 0.00", Play("D UpArrow 50"));
        Play("start");
        Assert.Contains("x 3.38 z 3.38", Play("D UpArrow 50"));
    }

    [Fact]
    public void MothChasesWithinSevenAndOverOneElseWandersAtMostFour()
    {
        Open();
        player.transform.position = new(20, 0.5f, 20);
        // The player is at 20,20. The chaser is 5 away and the other moth is 0.5 away.
        Rigidbody chaser = PlaceMoth(0, 25, 0.5f, 20), onPlayer = PlaceMoth(1, 20.5f, 0.5f, 20);
        chaser.velocity = new(-10, 0, 0);
        Play("1");
        Assert.True(chaser.velocity.z == 0 && onPlayer.velocity.z != 0);
        Assert.Equal(-4, chaser.velocity.x, 3);
    }

    [Fact]
    public void MothNearTheCenterAtItsHeightIsSaved()
    {
        Open();
        Play("start");
        // The placed moth is 1.2 from the center in x, at height 5.
        PlaceMoth(0, 1.2f, 5, 0);
        Assert.Matches("^Moths saved: 1/1000 .* moths left 999$", Play("2"));
    }

    [Fact]
    public void ObstacleSolidOneSecondThenGoneThreeKillsMothsNotPlayer()
    {
        Open();
        // Only the obstacles have a MeshRenderer, and the one at x -8 is built first.
        MeshRenderer shown = objects.Select(o => o.GetComponent<MeshRenderer>()).First(r => r != null);
        player.transform.position = new(-8, 0.5f, 0);
        // The player stands at the center of the -8 box, and the moth at -7,1 lies inside it too
        // (|dx| 1 ≤ 2, |dz| 1 ≤ 2).
        GameObject moth = PlaceMoth(0, -7, 0.5f, 1).gameObject;
        // Open took step 1, so this reaches step 50, then step 200, then step 201.
        Play("49");
        Assert.True(shown.enabled && !objects.Contains(moth) && objects.Contains(player.gameObject));
        moth = PlaceMoth(0, -7, 0.5f, 1).gameObject;
        Play("150");
        Assert.True(!shown.enabled && objects.Contains(moth));
        Play("1");
        Assert.True(shown.enabled);
    }

    [Fact]
    public void TimeUpShowsOneFinalScoreAndStopsTheKeys()
    {
        Open();
        Play("start");
        // 5000 steps are 100 seconds.
        string end = Play("5000");
        Assert.StartsWith("[Play again] [Exit] You saved ", end);
        // The text up to the first comma must stay the same after 1000 more steps with D held.
        Assert.StartsWith(end.Split(',')[0], Play("D 1000"));
    }

    [Fact]
    public void PlayAgainReloadsTheRound()
    {
        Open();
        Play("start");
        Play("5000");
        Assert.Equal("[Start] | player x 0.00 z 0.00, moths left 1000", Play("again"));
        Assert.StartsWith("Moths saved: 0/1000 ", Play("start"));
    }

    [Fact]
    public void ExitOnlyAtTheEndEndsTheProgram()
    {
        // The first "exit" comes while the end panel is hidden, so it only fails to parse and runs
        // no step. "5000" ends the round, and the second "exit" quits, which leaves "100" unread
        // for the assertion.
        Console.SetIn(new StringReader("start\nexit\n5000\nexit\n100\n"));
        Main();
        Assert.Equal("100", Console.ReadLine());
    }
}
