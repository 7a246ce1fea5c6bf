/*
 * Tests drive the game through Host.Do, with the same text commands as the console, and check
 * positions, label text, colours and saved values. Each test starts from a fresh scene built by
 * Host.Build, after the saved ints, axes, held keys and the static shake time are cleared.
 * Start(n) saves a tower size before reloading, because the size is read when the scene is built.
 * Helpers read results back: heights of active objects by name, the rig's yaw mapped into -180 to
 * 180, and a piece's colour.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//the scripts share the engine's static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//each test drives the scene that host/ builds with the start's own commands
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Input.axes.Clear();
        Input.held.Clear();
        // shakeDuration is static, so without this it would carry over from one test into the
        // next.
        CameraShake.shakeDuration = 0;
        Engine.Load(Host.Build);
    }

    static void Do(params string[] commands)
    {
        foreach (var command in commands) Host.Do(command);
    }

    static Color Colour(int piece) => Object.FindObjectsOfType<TetrisPiece>()[piece].GetComponent<Renderer>().material.color;
    /// <summary>
    /// Example: a yaw of 300 gives (480 % 360) - 180 = -60.
    /// </summary>
    static float Turn() => (Host.rig.transform.rotation.eulerAngles.y + 180) % 360 - 180;
    static float Height() => Host.rig.transform.position.y;

    static void Start(int moduleCount)
    {
        PlayerPrefs.SetInt("moduleCount", moduleCount);
        Engine.Load(Host.Build);
    }

    static float[] Heights(string name) =>
        Engine.Active().Where(g => g.name == name).Select(g => System.MathF.Round(g.transform.position.y, 3)).ToArray();

    [Fact]
    public void Job1_TowerIsBuiltAModuleAFrameWithTheFinishOnTop()
    {
        Start(3);
        // One frame places one module; two more frames give three, 3 apart, and the fourth frame
        // places the Finish.
        Host.Do("run 0.02");
        Assert.Equal(new[] { 1f }, Heights("Module"));
        Assert.Equal("3", Host.level.sliderText.text);
        Assert.Equal(3, Host.level.slider.value);
        Host.Do("run 0.04");
        Assert.Equal(new[] { 1f, 4f, 7f }, Heights("Module"));
        Assert.Empty(Heights("Finish"));
        Host.Do("run 0.02");
        Assert.Equal(new[] { 9f }, Heights("Finish"));
        //turned by multiples of 90 degrees, the pieces stay on the whole-number grid
        foreach (var p in Engine.Active().Where(g => g.name == "Piece").Select(g => g.transform.position))
            Assert.All(new[] { p.x, p.y, p.z }, v => Assert.Equal(System.MathF.Round(v), v, 0.001f));
    }

    [Fact]
    public void Job2_SliderSetsTheSizeOfTheNextRound()
    {
        // With no size saved the tower has one module, and the new size takes effect only after
        // the R restart.
        Do("run 0.1", "slider 3");
        Assert.Equal(3, PlayerPrefs.GetInt("moduleCount"));
        Assert.Equal("3", Host.level.sliderText.text);
        Assert.Single(Heights("Module"));
        Do("press R", "run 0.2");
        Assert.Equal(3, Heights("Module").Length);
    }

    [Fact]
    public void Job3_ClickScoresOnlyOutsideTheCooldown()
    {
        Do("run 0.1");
        var at = Object.FindObjectsOfType<TetrisPiece>()[0].transform.position;
        Do("click 0");
        Assert.Equal("<b>SCORE  </b>10", Host.scoreText.text);
        Assert.Equal(3, Heights("Piece").Length);
        Assert.Equal(at, Host.Find("Spark").transform.position);
        // The second click lands 0.92 s after the first, inside the 1 s cooldown; the third lands
        // at 1.04 s and scores.
        Do("run 0.9", "click 0");
        Assert.Equal(10, GameManager.score);
        Do("run 0.1", "click 0");
        Assert.Equal(20, GameManager.score);
    }

    [Fact]
    public void Job4_HoverTintsWhiteThenRedInTheCooldownAndExitRestores()
    {
        Do("run 0.1");
        var before = Colour(0);
        Do("hover 0");
        Assert.Equal(Color.white, Colour(0));
        // Index 0 is still the same piece, since the clicked piece 1 came after it.
        Do("click 1");
        Assert.Equal(Color.red, Colour(0));
        Do("leave 0");
        Assert.Equal(before, Colour(0));
    }

    [Fact]
    public void Job5_HighscoreOfTheTowerSizeIsRaisedAndSavedUntilTheEnd()
    {
        PlayerPrefs.SetInt("highscore2", 5);
        Start(2);
        Do("run 0.1");
        Assert.Equal("HIGHSCORE  5", Host.highScoreText.text);
        Do("click 0", "run 0.02");
        Assert.Equal("HIGHSCORE  10", Host.highScoreText.text);
        Assert.Equal(10, PlayerPrefs.GetInt("highscore2"));
        // Once the Finish has fallen, the score still climbs to 20, but the saved high score stays
        // at 10.
        Do("fall", "run 1", "click 0", "run 0.02");
        Assert.Equal("<b>SCORE  </b>20", Host.scoreText.text);
        Assert.Equal(10, PlayerPrefs.GetInt("highscore2"));
    }

    [Fact]
    public void Job6_RPressedOrReturnHeldRestarts()
    {
        // The press frame requests the reload; the next frame runs Start on the new scene.
        Do("run 0.1", "click 0", "press R", "run 0.02");
        Assert.Equal("<b>SCORE  </b>0", Host.scoreText.text);
        Assert.Equal(4, Heights("Piece").Length);
        Do("click 0", "hold Return", "run 0.04");
        Assert.Equal("<b>SCORE  </b>0", Host.scoreText.text);
        //the new round goes on while Return stays held
        Do("run 0.1", "click 0", "run 0.02");
        Assert.Equal("<b>SCORE  </b>10", Host.scoreText.text);
    }

    [Fact]
    public void Job7_OnlyTheFirstFinishInTheTriggerEndsTheGame()
    {
        // A falling piece does not end the game; only the Finish does.
        Do("run 0.1", "click 0", "fall 0");
        Assert.False(Host.gameOverUI.activeSelf);
        Do("fall");
        Assert.True(CameraShake.shakeDuration > 0.5f);
        Assert.False(Host.defaultUI.activeSelf);
        Assert.Equal("SCORE 10", Host.gameOverUI.transform.GetChild(1).GetComponent<Text>().text);
        // A second Finish 1.02 s later leaves the shake at 0, so the game does not end a second
        // time.
        Do("run 1", "fall");
        Assert.Equal(0, CameraShake.shakeDuration);
        // The game-over UI is still shown 2.92 s after the Finish fell and gone by 3.02 s.
        Do("run 1.9");
        Assert.True(Host.gameOverUI.activeSelf);
        Do("run 0.1");
        Assert.False(Host.gameOverUI.activeSelf);
    }

    [Fact]
    public void Job8_KeyboardMovesAndTurnsTheRigWithinItsHeights()
    {
        // The test expects 1.5 units a second upward and 60 degrees a second toward negative yaw,
        // with the height held between -0.5 and 200 and a small margin.
        Do("axis Vertical 1", "run 1");
        Assert.Equal(1.5f, Height(), 0.01f);
        Do("axis Vertical 0", "axis Horizontal 1", "run 1");
        Assert.Equal(-60, Turn(), 0.1f);
        Host.rig.transform.position = new Vector3(0, 199.99f, 0);
        Do("axis Vertical 1", "run 1");
        Assert.InRange(Height(), 200, 200.03f);
        Host.rig.transform.position = new Vector3(0, -0.49f, 0);
        Do("axis Vertical -1", "run 1");
        Assert.InRange(Height(), -0.53f, -0.5f);
    }

    //after exit the value keeps rising, never falling back, until it stops
    static void CoastsToAStop(System.Func<float> value)
    {
        var exit = value();
        // 200 frames is 4 seconds; the 0.0001 margin allows for float error.
        for (int frame = 0; frame < 200; frame++)
        {
            var before = value();
            Do("run 0.02");
            Assert.True(value() >= before - 0.0001f);
        }
        var stop = value();
        Do("run 1");
        Assert.Equal(stop, value());
        Assert.True(stop > exit + 1);
    }

    [Fact]
    public void Job9_HoverTurnSpeedsUpToADegreeAFrameAndCoastsToAStop()
    {
        Do("point TurnLeft", "run 2");
        var turn = Turn();
        // After 2 s of hover the turn runs at 1 degree a frame, 50 degrees a second.
        Do("run 0.02");
        Assert.Equal(turn + 1, Turn(), 0.01f);
        Do("unpoint TurnLeft");
        CoastsToAStop(Turn);
        turn = Turn();
        Do("point TurnRight", "run 0.5");
        Assert.True(Turn() < turn);
    }

    [Fact]
    public void Job10_HoverLiftSpeedsUpCoastsAndStopsWithinItsHeights()
    {
        Do("point Up", "run 2.5");
        var height = Height();
        // After 2.5 s of hover the lift runs at 0.1 a frame.
        Do("run 0.02");
        Assert.Equal(height + 0.1f, Height(), 0.001f);
        Do("unpoint Up");
        CoastsToAStop(Height);
        Host.rig.transform.position = new Vector3(0, 199.95f, 0);
        Do("point Up", "run 1");
        Assert.InRange(Height(), 200, 200.1f);
        Do("unpoint Up", "run 3");
        Host.rig.transform.position = new Vector3(0, -0.45f, 0);
        Do("point Down", "run 1");
        Assert.InRange(Height(), -0.6f, -0.5f);
    }

    [Fact]
    public void Job11_ShakeJittersTheCameraThenItRestsAgain()
    {
        var camera = Host.cameraObject.transform;
        var rest = camera.localPosition;
        Do("run 0.1", "click 0");
        // Only x and z are compared, leaving y out.
        Assert.NotEqual((rest.x, rest.z), (camera.localPosition.x, camera.localPosition.z));
        Do("run 0.2");
        Assert.Equal((rest.x, rest.z), (camera.localPosition.x, camera.localPosition.z));
    }

    [Fact]
    public void Job12_CinematicCameraTurnsAndRises()
    {
        var cinematic = Host.Find("CinematicCamera").transform;
        var height = cinematic.position.y;
        Do("run 1");
        // sideSpeed 10 and upSpeed 0.2 give 10 degrees of yaw and 0.2 of height after one second.
        Assert.Equal(10, cinematic.rotation.eulerAngles.y, 0.1f);
        Assert.Equal(height + 0.2f, cinematic.position.y, 0.01f);
    }

    [Fact]
    public void Job13_SparkIsRemovedAfterItsTime()
    {
        // The spark appears in the click frame; 23 frames later (0.46 s) it is still there, and 27
        // frames (0.54 s) pass its 0.5 s destroyTime.
        Do("run 0.1", "click 0", "run 0.46");
        Assert.NotNull(Host.Find("Spark"));
        Do("run 0.08");
        Assert.Null(Host.Find("Spark"));
    }
}
