/*
 * Plays the game through Program.Boot, Step and Screen and through Engine.Frame, checking the
 * switch from the menu, platform spawning and movement, the speed keys, gravity flips, the score,
 * the pause, game over and the return to the menu. The constructor's Boot resets the time scale,
 * queues the menu and builds it, so every test starts in the menu. StartGame presses Space for one
 * frame, and the game scene is built at that frame's end. Tests then play whole steps of five 0.02
 * s frames, or single frames where timing matters, and read transforms, components and the screen
 * line.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One test a job of shared/JOBS.md, through the scenes the start registers and the stand-in's frames.
// The engine's state is static, so the tests of this one class run one at a time.
public class JobsTests
{
    /// <summary>
    /// Camera size 5 times aspect 16/9 gives a half-width of about 8.89, so the left screen edge
    /// lies at x ≈ -8.89.
    /// </summary>
    const float LeftEdge = -16f / 9 * 5;

    public JobsTests() => Program.Boot();

    // Space in the menu: returns with the game scene built but not started, its screen boundaries
    // kept or taken out (so that the player can't fall out).
    static void StartGame(bool boundaries)
    {
        Engine.Frame(0.02f, KeyCode.Space);
        // The two boundaries are the only trigger colliders the game scene is built with.
        foreach (var trigger in Object.FindObjectsOfType<Collider2D>().Where(c => c.isTrigger))
            trigger.gameObject.SetActive(boundaries);
    }

    static void Play(int steps)
    {
        for (int i = 0; i < steps; i++) Program.Step("");
    }

    static PlatformMover[] Platforms() => Object.FindObjectsOfType<PlatformMover>();

    static void PlayUntilGameOver()
    {
        var panel = Object.FindObjectOfType<PlayerController>().gameOverPanel;
        // 60 steps give 6 seconds, so a game that never ends fails the assert instead of looping
        // forever.
        for (int i = 0; i < 60 && !panel.activeSelf; i++) Program.Step("");
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void SpaceInTheMenuLoadsTheGame()
    {
        Assert.Equal("Game", Object.FindObjectOfType<SceneSwitcher>().SecondScene);
        Program.Step("Space");
        Assert.Null(Object.FindObjectOfType<SceneSwitcher>());
        Assert.NotNull(Object.FindObjectOfType<PlayerController>());
    }

    [Fact]
    public void PairsSpawnEverySpawnIntervalInsideTheEdgesOneGapBeyondTheLastPair()
    {
        StartGame(false);
        Object.FindObjectOfType<PlatformSpawner>().spawnInterval = 0.5f; // the last pair is still on screen
        Engine.Frame(0.02f); // the first pair, not moved yet
        var first = Platforms();
        AssertPair(first, LeftEdge);
        Play(5);
        var second = Platforms().Except(first).ToArray();
        // Five steps are 0.5 s, one spawn interval, so each Play(5) brings exactly one new pair.
        Play(5); // the third pair lies one gap beyond where the second is now
        AssertPair(Platforms().Except(first).Except(second).ToArray(), Edge(second));
    }

    /// <summary>
    /// Right edge = centre x plus half the width.
    /// </summary>
    static float Edge(PlatformMover[] pair) => pair.Max(p => p.transform.position.x + p.transform.localScale.x / 2);

    static void AssertPair(PlatformMover[] pair, float lastEdge)
    {
        // The top platform comes first and the bottom one second, at exactly 3.5 and -3.5.
        Assert.Equal(new[] { 3.5f, -3.5f }, pair.Select(p => p.transform.position.y));
        foreach (var p in pair)
        {
            Assert.InRange(p.transform.localScale.x, 4, 8);
            // The left edge lies 1 to 2 past the last pair's right edge, give or take 0.001 of
            // float rounding. For the first pair, whose last edge is the screen's left edge at
            // -8.89, that gives a left edge between -7.89 and -6.89.
            Assert.InRange(p.transform.position.x - p.transform.localScale.x / 2 - lastEdge, 0.999f, 2.001f);
        }
        // Both platforms of a pair start at the same left edge, to three decimals.
        Assert.Equal(pair[0].transform.position.x - pair[0].transform.localScale.x / 2, pair[1].transform.position.x - pair[1].transform.localScale.x / 2, 3);
    }

    [Fact]
    public void PlatformsMoveLeftAndLeaveOnceFullyPastTheLeftEdge()
    {
        StartGame(false);
        Program.Step("");
        var mover = Platforms()[0];
        float x = mover.transform.position.x;
        Program.Step("");
        // One 0.1 s step moves the platform 0.5, that is, 5 units a second.
        Assert.Equal(x - 0.5f, mover.transform.position.x, 3);
        float right = 0;
        for (int i = 0; i < 60 && Engine.objects.Contains(mover.gameObject); i++)
        {
            right = mover.transform.position.x + mover.transform.localScale.x / 2;
            Program.Step("");
        }
        Assert.DoesNotContain(mover.gameObject, Engine.objects);
        // The right edge recorded on the last step before removal was still at or right of the
        // screen edge, and one more step of 0.5 carried it past.
        Assert.InRange(right, LeftEdge, LeftEdge + 0.5f);
    }

    [Fact]
    public void SpeedKeysSetEveryPlatformSpawnedAndToCome()
    {
        StartGame(false);
        Object.FindObjectOfType<PlatformSpawner>().spawnInterval = 0.5f; // new pairs come on screen
        Program.Step("Alpha1");
        var first = Platforms();
        Play(20);
        Assert.NotEmpty(Platforms().Except(first));
        Assert.All(Platforms(), p => Assert.Equal(9, p.speed));
        Program.Step("Alpha2");
        Assert.All(Platforms(), p => Assert.Equal(5, p.speed));
        // With both keys in the same frame, the test expects the faster speed of 9 to win.
        Program.Step("Alpha1 Alpha2");
        Assert.All(Platforms(), p => Assert.Equal(9, p.speed));
    }

    [Fact]
    public void AClickOnAPlatformFlipsGravityAndAClickInTheAirDoesNot()
    {
        StartGame(true);
        Object.FindObjectOfType<PlatformSpawner>().minPlatformWidth = 8; // the ceiling stays above
        Program.Step("");
        var body = Object.FindObjectOfType<Rigidbody2D>();
        Program.Step("Mouse0");
        // The player has fallen onto the bottom platform, so the click counts.
        Assert.Equal(-4, body.gravityScale);
        Program.Step("Mouse0");
        Assert.Equal(-4, body.gravityScale);
        // Resting under the top platform at 3.5, the player's centre is 0.5 + 0.25 lower, at 2.75,
        // so reaching 2.7 means touching it.
        for (int i = 0; i < 20 && body.transform.position.y < 2.7f; i++) Program.Step("");
        Program.Step("Mouse0");
        Assert.Equal(4, body.gravityScale);
    }

    [Fact]
    public void ScoreCountsOneASecondAndResets()
    {
        StartGame(false);
        // 31 steps after the starting frame are just over 3.1 s, clear of the change to 4.
        Play(31);
        Assert.StartsWith("Your Score: 3 |", Program.Screen());
        Object.FindObjectOfType<ScoreManager>().ResetScore();
        Assert.StartsWith("Your Score: 0 |", Program.Screen());
    }

    [Fact]
    public void EscapePausesEverythingAndResumes()
    {
        StartGame(false);
        // 1.1 s of play gives a score of 1.
        Play(11);
        Program.Step("Escape");
        Assert.Equal(0, Time.timeScale);
        string paused = Program.Screen();
        Assert.StartsWith("Your Score: 1 |", paused);
        Assert.Contains("PausePanel", paused);
        Play(20);
        // An unchanged screen means that neither the score nor any position moved while paused.
        Assert.Equal(paused, Program.Screen());
        Program.Step("Escape");
        // Another 1.1 s after resuming brings the score to 2.
        Play(11);
        Assert.Equal(1, Time.timeScale);
        Assert.StartsWith("Your Score: 2 |", Program.Screen());
        Assert.DoesNotContain("PausePanel", Program.Screen());
    }

    [Fact]
    public void FallingOutEndsTheGameOnce()
    {
        var log = new StringWriter();
        // Debug.Log writes to Console here, so the captured output counts the "Game Over" lines.
        Console.SetOut(log);
        StartGame(true);
        PlayUntilGameOver();
        var platforms = Platforms().Select(p => (p, p.transform.position.x)).ToArray();
        string score = Program.Screen().Split(" | ")[0];
        Program.Step("Escape");
        Program.Step("Escape"); // a pause and resume after game over don't restart the score
        Play(20);
        Assert.All(platforms, p => Assert.Equal(p.x, p.p.transform.position.x));
        Assert.StartsWith(score + " |", Program.Screen());
        Assert.Single(log.ToString().Split(Environment.NewLine), line => line == "Game Over");
    }

    [Fact]
    public void MOnAPanelGoesBackToTheMenuAndANewGameRuns()
    {
        StartGame(true);
        PlayUntilGameOver();
        Program.Step("M");
        Assert.NotNull(Object.FindObjectOfType<SceneSwitcher>());

        StartGame(false);
        // With no panel showing, M does nothing and the game goes on.
        Program.Step("M");
        Assert.NotNull(Object.FindObjectOfType<PlayerController>());
        Program.Step("Escape");
        Program.Step("M");
        Assert.NotNull(Object.FindObjectOfType<SceneSwitcher>());
        // A score of 1 after 1.1 s shows that the new game starts from 0 and that leaving through
        // the pause panel leaves time running.
        StartGame(false);
        Play(11);
        Assert.StartsWith("Your Score: 1 |", Program.Screen());
    }
}
