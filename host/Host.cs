// The start: does the engine's part for the game's scripts. It builds scene 0 in code, joining the
// real scripts as a scene would, runs frames and turns typed commands, one a line, into the input,
// mouse, UI and trigger events the engine would deliver, printing the state after each.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public const float frameTime = 0.02f;
    /// <summary>
    /// Build assigns these on every load, so after a restart they point at the new scene's objects.
    /// </summary>
    public static LevelGeneration level;
    public static GameObject rig, cameraObject, defaultUI, gameOverUI, endTrigger;
    public static Text scoreText, highScoreText;

    const string help = "commands: run SECONDS, press|hold|release KEY, axis Vertical|Horizontal VALUE, hover|click|leave PIECE,\n" +
        "  point|unpoint TurnLeft|TurnRight|Up|Down, slider VALUE, fall [PIECE], show";

    static void Main()
    {
        // Load keeps Build as the scene builder and calls it again whenever a script asks for a
        // scene load, at the end of that frame.
        Engine.Load(Build);
        System.Console.WriteLine(help);
        string line;
        // Reading stops at end of input, where ReadLine gives null; the reply to each line is
        // printed.
        while ((line = System.Console.ReadLine()) != null)
            System.Console.WriteLine(Do(line));
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name, parent);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    //kept out of play, as a prefab is
    static GameObject Prefab(string name)
    {
        var g = Make(name);
        // Removing it from roots keeps it out of Active(), so its scripts never get Start or
        // Update; AddComponent has still called their Awake and OnEnable.
        Engine.roots.Remove(g);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Make(name, parent.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    //scene 0
    public static void Build()
    {
        var spark = Prefab("Spark");
        spark.AddComponent<DestroySelf>().destroyTime = 0.5f;
        var module = Prefab("Module");
        // The four local positions make a T of pieces one unit apart inside the module.
        foreach (var (x, y) in new[] { (0, 0), (1, 0), (2, 0), (1, 1) })
        {
            var piece = Make("Piece", module.transform, x, y);
            piece.AddComponent<TetrisPiece>().particleS = spark;
            piece.AddComponent<Renderer>().material.color = new Color(0, 0, 1, 1);
            piece.AddComponent<Collider>();
        }
        var finish = Prefab("Finish");
        // The End tag is how "fall" with no piece finds a Finish in play.
        finish.tag = "End";
        finish.AddComponent<Collider>();

        rig = Make("CameraRig");
        rig.AddComponent<CameraMovement>();
        // As a child of the rig, the camera sits 2 up and 12 back from it and follows the rig's
        // turns and lifts.
        cameraObject = Make("Camera", rig.transform, 0, 2, -12);
        cameraObject.AddComponent<CameraShake>();
        var cinematic = Make("CinematicCamera", null, 20, 5, 0).AddComponent<CinematicCamera>();
        cinematic.sideSpeed = 10;
        cinematic.upSpeed = 0.2f;

        defaultUI = Make("DefaultUI");
        level = Make("Level").AddComponent<LevelGeneration>();
        level.topOffset = 1;
        level.offset = 3;
        level.modules = new[] { module };
        level.top = finish;
        level.slider = Make("Slider", defaultUI.transform).AddComponent<Slider>();
        level.sliderText = Label("SliderText", defaultUI);
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.levelGeneration = level;
        manager.clickCoolDownTime = 1;
        // The chained assignments also keep both labels in Host's fields for the status line that
        // Do prints.
        manager.scoreText = scoreText = Label("ScoreText", defaultUI);
        manager.highScore = highScoreText = Label("HighScoreText", defaultUI);
        // The first pass makes TurnLeft and Down, the second TurnRight and Up, all moving the same
        // rig.
        foreach (var left in new[] { true, false })
        {
            var turn = Make(left ? "TurnLeft" : "TurnRight", defaultUI.transform).AddComponent<CameraRotation>();
            turn.left = left;
            turn.rotationCenter = rig;
            var upDown = Make(left ? "Down" : "Up", defaultUI.transform).AddComponent<CameraUpDown>();
            upDown.down = left;
            upDown.motionCenter = rig;
        }

        gameOverUI = Make("GameOverUI");
        Label("Title", gameOverUI, "GAME OVER");
        // Do reads the final score from this label as child 1 of the game-over UI, after Title at
        // 0, so the order of these two lines matters.
        Label("Score", gameOverUI);
        gameOverUI.SetActive(false);
        // With no physics, nothing falls into this trigger; "fall" sends OnTriggerEnter to it
        // directly.
        endTrigger = Make("EndTrigger", null, 0, -5, 0);
        endTrigger.AddComponent<Collider>();
        var end = endTrigger.AddComponent<EndGame>();
        end.defaultUI = defaultUI;
        end.gameOverUI = gameOverUI;
    }

    static void Frames(float seconds)
    {
        // Seconds become whole frames, rounded to even: "run 0.1" gives 5 frames, "run 0.01" (0.5
        // frames) gives none, and negative values give none.
        for (int i = (int)System.MathF.Round(seconds / frameTime); i > 0; i--)
            Engine.Frame(frameTime);
    }

    /// <summary>
    /// Case is ignored, so "press r" works; a name that is not a KeyCode throws.
    /// </summary>
    static KeyCode Key(string name) => System.Enum.Parse<KeyCode>(name, true);
    /// <summary>
    /// N indexes the active pieces in scene order, so later indices shift down once a piece is
    /// removed; prefab pieces are never counted.
    /// </summary>
    static GameObject Piece(string n) => Object.FindObjectsOfType<TetrisPiece>()[int.Parse(n)].gameObject;
    public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
    static int Count(string name) => Engine.Active().Count(g => g.name == name);

    //delivers an event to an object in the next frame, before Update, as the engine does
    static void Send(GameObject target, string message, object value = null) =>
        Engine.Frame(frameTime, () => target.SendMessage(message, value));

    public static string Do(string line)
    {
        // Repeated spaces are dropped; arg is empty when the command has no argument.
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        var arg = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case "run": Frames(float.Parse(arg)); break;
            case "press":
                // The key reads as just pressed for this one frame only, since Frame clears
                // Input.down at its end.
                Input.down.Add(Key(arg));
                Engine.Frame(frameTime);
                break;
            // No frame runs here; the down entry lasts through the next frame so it sees the
            // press, while held stays until "release".
            case "hold": Input.held.Add(Key(arg)); Input.down.Add(Key(arg)); break;
            case "release": Input.held.Remove(Key(arg)); break;
            // No frame runs, and the value stays until set again; a command with no value throws.
            case "axis": Input.axes[arg] = float.Parse(words[2]); break;
            case "hover": Send(Piece(arg), "OnMouseEnter"); break;
            case "click": Send(Piece(arg), "OnMouseDown"); break;
            case "leave": Send(Piece(arg), "OnMouseExit"); break;
            case "point": Send(Find(arg), "OnPointerEnter", new PointerEventData()); break;
            case "unpoint": Send(Find(arg), "OnPointerExit", new PointerEventData()); break;
            case "slider":
                // Setting the value alone does nothing, so SetModuleSize is called after it in the
                // same frame, before Update.
                Engine.Frame(frameTime, () =>
                {
                    level.slider.value = float.Parse(arg);
                    level.SetModuleSize();
                });
                break;
            case "fall":
                // With no piece this takes the first active collider tagged End, and throws if
                // none is in play.
                var falling = arg == "" ? Object.FindObjectsOfType<Collider>().First(c => c.tag == "End") : Piece(arg).GetComponent<Collider>();
                Send(endTrigger, "OnTriggerEnter", falling);
                break;
            case "show": return string.Join("\n", Engine.Active().Select(Describe));
            // An unknown or empty command runs no frame and only returns the help.
            default: return help;
        }
        // Example reply: "1.04s | score text | high score text | modules 1, pieces 3 | rig ...",
        // with the game-over score added while that UI is active.
        return $"{Time.time:F2}s | {scoreText.text} | {highScoreText.text} | modules {Count("Module")}, pieces {Count("Piece")}" +
            $" | rig {Describe(rig)}" + (gameOverUI.activeSelf ? " | GAME OVER, " + gameOverUI.transform.GetChild(1).GetComponent<Text>().text : "");
    }

    //name, position, turn, text, colour
    static string Describe(GameObject g) =>
        $"{g.name} at {g.transform.position} turned {g.transform.rotation.eulerAngles}" + (g.GetComponent<Text>() is Text t ? $" \"{t.text}\"" : "") +
        (g.GetComponent<Renderer>() is Renderer r ? $" {r.material.color}" : "");
}
