using System.Linq;
using UnityEngine;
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
        CameraShake.shakeDuration = 0;
    }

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
}
