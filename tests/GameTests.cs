/*
 * Xunit tests that load the example map through Program.Load, drive Application.Frame with held
 * keys, and then check player transforms, scene contents and GUI.screen text. The constructor runs
 * before each test and resets the platform and the quit flag, then reopens scene 0, because
 * Application, Input and Physics keep their state in static fields.
 */
using UnityEngine;
using Xunit;

// One class, as the engine stand-in is static: its tests run one after another.
public class GameTests
{
    public GameTests()
    {
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.quit = false;
        Program.Load(AppContext.BaseDirectory + "../../../../example/map.png");
    }

    /// <summary>
    /// Holds the same keys on every frame, so a call with no keys releases all of them; GetKeyUp
    /// fires on that first frame without the keys.
    /// </summary>
    static void Run(int frames, params string[] keys)
    {
        while (frames-- > 0) Application.Frame(keys);
    }

    static GameObject Find(string name) => Application.scene.Find(g => g.name == name);
    static Transform Player(int number) => Find("Player " + number).transform;

    [Fact]
    public void TurnKeysTurnAQuarterAndStartNothingMoreWhileTurning()
    {
        // At 1/60 s a frame, 16 frames cover one 0.25 s turn but not two, so each player turns a
        // quarter exactly once: player 1 goes 0 to 270, and player 2 goes 180 to 270.
        Run(16, "left", "d");
        Assert.Equal(270, Player(1).rotation.eulerAngles.y);
        Assert.Equal(270, Player(2).rotation.eulerAngles.y);
    }

    [Fact]
    public void StepsMoveOneCellUnlessAWallOrPlayerIsWithinIt()
    {
        Run(16, "up");
        Assert.Equal(new Vector3(20, 0, 10), Player(1).position);
        Run(32, "down");
        Assert.Equal(new Vector3(10, 0, 10), Player(1).position);
        // One cell along +x from here is (40, 0, 40), where player 2 stands, so the step is
        // refused.
        Player(1).position = new(30, 0, 40);
        Run(16, "up");
        Assert.Equal(new Vector3(30, 0, 40), Player(1).position);
    }

    [Fact]
    public void FinishedMoveFiresAShotThatSparesItsShooterAndDiesOnAWall()
    {
        Run(16, "up");
        var shot = Find("Projectile");
        Assert.Equal(new Vector3(20, 0, 10), shot.transform.position);
        Run(20);
        Assert.Contains(shot, Application.scene);
        Run(10);
        Assert.DoesNotContain(shot, Application.scene);
    }

    [Fact]
    public void ShotOnTheEnemyPrintsHitAndLoadsItsDefeatScreen()
    {
        var console = Console.Out;
        var log = new StringWriter();
        // print goes through Debug.Log to Console, so a StringWriter catches "Hit!". The old
        // writer is restored before the asserts run.
        Console.SetOut(log);
        Run(48, "up");
        Run(16, "left");
        Run(40);
        Console.SetOut(console);
        Assert.Contains("Hit!", log.ToString());
        Assert.Equal("player 1", Find("Dead").GetComponent<Dead>().victor);
    }

    [Fact]
    public void VictoryScreenNamesTheWinnerAndReleasedSpaceRestarts()
    {
        // Scene 1 is "Player 1 lost", which is built by Dead("player 2").
        Application.Open(1);
        Run(1, "space");
        Assert.Equal("player 2 has won!\n\npress SPACE to restart", GUI.screen.Single());
        Assert.Null(Find("Player 1"));
        // Releasing space counts as a key-up, and the level it loads opens at the end of this same
        // frame.
        Run(1);
        Assert.NotNull(Find("Player 1"));
    }

    [Fact]
    public void InstructionsShowBothKeysAndEscapeQuitsOnlyOnWindowsOrMac()
    {
        Run(1, "escape");
        // Escape only counts on the frame after the press, when it is released.
        Run(1);
        Assert.Equal(new[] { "up\nleft, down, right", "w\na, s, d" }, GUI.screen.Take(2));
        Assert.False(Application.quit);
        Application.platform = RuntimePlatform.WindowsPlayer;
        Run(1, "escape");
        Run(1);
        Assert.True(Application.quit);
    }

    [Fact]
    public void MapGivesABlockerPerBlackPixelAndASolidOnePerRedPixelOnce()
    {
        Run(2);
        Assert.Equal(20, Application.scene.Count(g => g.name == "Blocker"));
        Assert.Equal(new[] { new Vector3(30, 0, 20), new Vector3(20, 0, 30) }, Application.scene.Where(g => g.name == "Solid Blocker").Select(g => g.transform.position));
    }

    [Fact]
    public void GizmoRaysStartAtThePlayersAlongTheirFacing()
    {
        Run(1);
        // Skip(2) passes the two instruction labels. Player 2's 180-degree turn maps the ray (10,
        // 0, 0) to (-10, 0, 0).
        Assert.Equal(new[] { "ray (10, 0, 10) (10, 0, 0)", "ray (40, 0, 40) (-10, 0, 0)" }, GUI.screen.Skip(2));
    }
}
