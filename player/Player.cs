// The Unity player's part: builds each scene's objects as its scene file would, runs the frames and
// takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Maps a button or input field object to the behaviour and method name that a click or typed
    /// text calls. The scene builders fill it and nothing clears it; entries from earlier scenes
    /// stay but cannot be reached, because Find returns only objects of the loaded scene.
    /// </summary>
    static Dictionary<GameObject, (MonoBehaviour target, string method)> handlers = new Dictionary<GameObject, (MonoBehaviour, string)>();

    /// <summary>
    /// Registration order is the scene index for Application.LoadLevel(int): GameMenu 0,
    /// ChooseLevel 1, GamePlay 2, LeaderBoard 3.
    /// </summary>
    static Player()
    {
        Engine.scenes.Add("GameMenu", GameMenu);
        Engine.scenes.Add("ChooseLevel", ChooseLevel);
        Engine.scenes.Add("GamePlay", GamePlay);
        Engine.scenes.Add("LeaderBoard", LeaderBoard);
    }

    public static void Main(string[] args)
    {
        // The first scene goes through Run, so like any load it is followed by one frame in which
        // Start runs, and an unknown scene name is only printed.
        Run("load " + (args.Length > 0 ? args[0] : "GameMenu"));
        string line;
        // Stops on the quit command, at end of input, or once Application.Quit has set
        // Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null && line != "quit")
            Run(line);
    }

    public static void Run(string line)
    {
        // At most three parts, so the text of type keeps its spaces: "type inputLevel 1 2" gives
        // the text "1 2". A missing NAME makes word[1] throw, and the catch below prints it.
        string[] word = line.Split(' ', 3);
        try
        {
            switch (word[0])
            {
                case "load":
                    Engine.Load(word[1]);
                    break;
                case "wait":
                    // One 0.02 s frame per step, so wait 1 runs 50 frames. The 0.001 margin
                    // absorbs rounding, so wait 0.1 runs 5 frames and not a sixth on a tiny
                    // remainder. Returning skips the extra frame below, and quitting cuts the wait
                    // short.
                    for (double t = double.Parse(word[1], CultureInfo.InvariantCulture); t > 0.001 && !Engine.quit; t -= 0.02)
                        Engine.Frame();
                    return;
                case "click":
                    GameObject clicked = Find(word[1]);
                    (MonoBehaviour target, string method) handler;
                    // A registered button runs its handler directly; any other object gets
                    // OnMouseDown on each of its MonoBehaviours.
                    if (handlers.TryGetValue(clicked, out handler))
                        Engine.Call(handler.target, handler.method);
                    else
                        Engine.Send(clicked, "OnMouseDown");
                    break;
                case "type":
                    GameObject field = Find(word[1]);
                    // Without TEXT the field is emptied. The handler runs after the text is set,
                    // so it reads the new value; a field with no handler throws
                    // KeyNotFoundException, which is printed below.
                    field.GetComponent<InputField>().text = word.Length > 2 ? word[2] : "";
                    Engine.Call(handlers[field].target, handlers[field].method);
                    break;
                case "key":
                    // Case is ignored, so "key escape" matches KeyCode.Escape. Frame clears
                    // Input.held, so the key counts as held only during the frame run below.
                    Input.held = Enum.Parse<KeyCode>(word[1], true);
                    break;
                case "show":
                    // Lists active objects that show text, preferring Text when an object has
                    // both, and runs no frame.
                    foreach (GameObject g in Engine.Objects())
                    {
                        Text text = g.GetComponent<Text>();
                        InputField input = g.GetComponent<InputField>();
                        if (g.activeInHierarchy && (text != null || input != null))
                            Console.WriteLine(g.name + ": " + (text != null ? text.text : input.text));
                    }
                    return;
                default:
                    Console.WriteLine("Commands: load SCENE, wait SECONDS, click NAME, type NAME TEXT, key escape, show, quit");
                    return;
            }
            // Load, click, type and key each end with one frame, so Start, Update and due
            // coroutines see the change at once.
            Engine.Frame();
        }
        catch (Exception e)
        {
            // Unknown scenes or objects, bad numbers and missing words end the command here with
            // only the message. Exceptions inside called behaviours are printed by Engine.Call
            // instead and never reach this point.
            Console.WriteLine(e.Message);
        }
    }

    static GameObject Find(string name)
    {
        // GameObject.Find gives null for an inactive object as well as a missing one, so both
        // cases fail here.
        GameObject g = GameObject.Find(name);
        if (g == null)
            throw new ArgumentException("No active object " + name);
        return g;
    }

    static T Add<T>(string name) where T : Component, new()
    {
        // The new object is a root of the current scene, because the GameObject constructor adds
        // it to Engine.roots.
        return new GameObject(name).AddComponent<T>();
    }

    static T Art<T>(string name) where T : UnityEngine.Object, new()
    {
        // An asset that carries only a name; AudioSource.PlayClipAtPoint prints that name.
        return new T { name = name };
    }

    static Text Label(string name, string text = "")
    {
        Text label = Add<Text>(name);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A click reaches it only through the handlers table; otherwise it gets OnMouseDown, which
    /// neither Image nor Animator receives, since Send reaches MonoBehaviours only.
    /// </summary>
    static GameObject Button(string name)
    {
        GameObject button = new GameObject(name);
        button.AddComponent<Image>();
        button.AddComponent<Animator>();
        return button;
    }

    static void Analytics()
    {
        GameObject google = new GameObject("GoogleAnalytics");
        // GoogleAnalyticsV3 sets its static instance in its constructor, so each scene's new
        // component takes that place.
        google.AddComponent<ScriptsControllerGoogle>().googleAnalytics = google.AddComponent<GoogleAnalyticsV3>();
    }

    static void GameMenu()
    {
        Add<Image>("BackGround");
        Add<SpriteRenderer>("BackGroundBlack");
        Add<ScriptsChangeBackGround>("ChangeBackGround").sprites = new[] { Art<Sprite>("background1"), Art<Sprite>("background2"), Art<Sprite>("background3") };
        Analytics();
    }

    static void ChooseLevel()
    {
        ScriptsChooseLevel chooser = Add<ScriptsChooseLevel>("ChooseLevel");
        chooser.txtMaxLevel = Label("txtMaxLevel");
        chooser.txtBetweenLevel = Label("txtBetweenLevel");
        chooser.inputLevel = Add<InputField>("inputLevel");
        // Typing into inputLevel calls DeSelect, and each button calls the chooser method of the
        // given name.
        handlers[chooser.inputLevel.gameObject] = (chooser, "DeSelect");
        handlers[Button("btnChooseLevel")] = (chooser, "btnChooseLevelPlay");
        handlers[Button("btnBack")] = (chooser, "btnBack");
        Analytics();
    }

    static GameObject Circle(string tag, string birdTag, float y)
    {
        GameObject circle = new GameObject(tag);
        circle.tag = tag;
        circle.transform.position = new Vector3(0, y);
        circle.AddComponent<ScriptsCircle>();
        GameObject bird = new GameObject("bird");
        bird.tag = birdTag;
        bird.transform.parent = circle.transform;
        // The bird sits 1.5 below the circle's centre: for circleBig at y 2 that is world y 0.5,
        // for circleSmall at y 0 it is -1.5.
        bird.transform.localPosition = new Vector3(0, -1.5f);
        bird.AddComponent<CircleCollider2D>().radius = 0.2f;
        bird.AddComponent<ScriptsPlayer>();
        // Out of the roots, the circle and its bird are skipped by Find, frames and contacts; a
        // copy made with Instantiate is added as a root and so takes part.
        Engine.roots.Remove(circle);
        return circle;
    }

    static void GamePlay()
    {
        new GameObject("SpawnCircle").transform.position = new Vector3(0, 2);
        SpawnShootingBalls spawn = Add<SpawnShootingBalls>("SpawnBird");
        spawn.transform.position = new Vector3(0, -1);
        spawn.circleBig = Circle("circleBig", "RotatingBird", 2);
        spawn.circleSmall = Circle("circleSmall", "ShootingBird", 0);
        spawn.NextScene = Label("NextScene", "Level complete").gameObject;
        spawn.RetryScene = Label("RetryScene", "Game over").gameObject;
        spawn.BackGroundBlack = Add<SpriteRenderer>("BackGroundBlack").gameObject;
        spawn.longChim = new GameObject("longChim");
        spawn.txtLevel = Label("txtLevel");
        spawn.txtShowCount = Label("txtShowCount");
        spawn.txtTimeLimit = Label("txtTimeLimit");
        spawn.ImageTime = Add<Button>("ImageTime");
        new GameObject("imageShow");
        new GameObject("ImageHide");
        Add<GameController>("GameController")._spawnShootingBalls = spawn.gameObject;
        ScriptsMusic music = Add<ScriptsMusic>("ScriptsMusic");
        music.shoot = Art<AudioClip>("shoot");
        music.fail = Art<AudioClip>("fail");
        GameObject btnSound = Button("btnSound");
        ScriptsSoundController sound = btnSound.AddComponent<ScriptsSoundController>();
        sound.soundOn = Art<Sprite>("soundOn");
        sound.soundOff = Art<Sprite>("soundOff");
        sound.spritePause = Art<Sprite>("pause");
        sound.spritePlay = Art<Sprite>("play");
        sound._btnPause = Button("btnPause");
        handlers[btnSound] = (sound, "btnSound");
        // Both buttons call methods of the one ScriptsSoundController, which sits on btnSound.
        handlers[sound._btnPause] = (sound, "btnPause");
        Add<admobcontroller>("admobcontroller");
        Analytics();
    }

    static void LeaderBoard()
    {
        ScriptGetdata board = Add<ScriptGetdata>("LeaderBoard");
        board.btnFaceBook = Label("btnFaceBook", "Log in with Facebook").gameObject;
        // The row and its rank, name and score labels form a template that leaves the scene once
        // it is removed from the roots below.
        board.imageChild = Add<Image>("row");
        foreach (string name in new[] { "rank", "name", "score" })
            Label(name).transform.parent = board.imageChild.transform;
        Engine.roots.Remove(board.imageChild.gameObject);
        board.content = new GameObject("content");
        // AddComponent puts the RectTransform in place of the plain Transform, so
        // content.transform is a RectTransform.
        board.content.AddComponent<RectTransform>();
        board.txtTopScore = Label("txtTopScore", "Top scores");
        board.loading = Label("loading", "Loading...").gameObject;
        board.text = Label("text", "Log in to see the scores");
        Analytics();
    }
}
