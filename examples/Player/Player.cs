// The start: does the engine's part for the game's scripts with the engine stand-in of stubs/. It builds each scene
// and prefab in code, with the objects, components and serialized fields their behaviours use, loads the start scene,
// then reads commands from standard input, one a line: show, click NAME, type NAME TEXT, wait SECONDS, scene N.
using System;
using System.Globalization;
using GuessCard;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Start must run first so that the scenes and prefabs exist. Commands are then read until
    /// ReadLine returns null at the end of input.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// Registers the scenes, in the order of GameConstants.Scene and then the test scene, and the prefabs, and loads
    /// the start scene.
    /// </summary>
    public static void Start()
    {
        // Clearing first keeps a second Start from appending a second set of scenes. Engine.Load
        // takes an index into this list, so the order must match GameConstants.Scene; the test
        // scene's index is 6.
        Engine.Scenes.Clear();
        Engine.Scenes.AddRange(new Action[] { StartScene, HelpScene, ArtScene, SoundScene, ScoreScene, LeaderboardScene, TestScene });
        // CardSmall needs a name, so it is wrapped in a lambda with a fixed one. The other prefab
        // builders already take no arguments.
        Engine.Prefabs[Prefab.CardSmall] = () => CardSmall("CardSmall");
        Engine.Prefabs[Prefab.TopScore] = TopScore;
        Engine.Prefabs[Prefab.Button] = Button2;
        Engine.Prefabs[Prefab.Score] = Score;
        // The scene is loaded only after every scene and prefab is registered.
        Engine.Load(GameConstants.Scene.start);
    }

    public static void Run(string line)
    {
        // At most three parts are made, so TEXT keeps its inner spaces. For example, "type
        // UserName Ann Lee" gives "type", "UserName" and "Ann Lee". A blank line gives no words.
        var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "show":
                Engine.Out.Write(Engine.Screen());
                break;
            case "click":
                if (!Engine.Click(words[1])) Engine.Out.WriteLine("nothing to click: " + words[1]);
                break;
            case "type":
                var target = GameObject.Find(words[1]);
                var field = target == null ? null : target.GetComponent<InputField>();
                if (field == null) { Engine.Out.WriteLine("nothing to type into: " + words[1]); break; }
                // "type NAME" with no text empties the field.
                field.text = words.Length > 2 ? words[2] : "";
                break;
            case "wait":
                // InvariantCulture makes "0.5" parse the same whatever the machine's locale.
                Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "scene":
                // N is an index into the list registered in Start. For example, "scene 0" loads
                // StartScene and "scene 6" loads TestScene.
                Engine.Load(int.Parse(words[1]));
                break;
            default:
                Engine.Out.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// The object is created at the top level unless a parent is given.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null)
    {
        var obj = new GameObject(name);
        if (parent != null) obj.transform.parent = parent.transform;
        return obj;
    }

    /// <summary>
    /// Returns the new component rather than the object, so callers reach the object through
    /// gameObject.
    /// </summary>
    static T Obj<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static void MainCamera()
    {
        var camera = Obj("Main Camera");
        // MainCamera is the tag Camera.main looks for, and UnityUtl.cameraWidth reads Camera.main.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static Button NewButton(string name, GameObject parent = null)
    {
        var button = Obj<Button>(name, parent);
        // The label on the button's own object carries the button's name.
        button.gameObject.AddComponent<Text>().text = name;
        return button;
    }

    static void StartScene()
    {
        MainCamera();
        // Each child built here is assigned to the StartBeh field of the same name.
        var start = Obj<StartBeh>("Start");
        start.ArtSpeed = NewButton("ArtSpeed", start.gameObject);
        start.SoundSpeed = NewButton("SoundSpeed", start.gameObject);
        start.Android = NewButton("Android", start.gameObject);
        start.ArtRank = Obj<SpriteRenderer>("ArtRank", start.gameObject);
        start.SoundRank = Obj<SpriteRenderer>("SoundRank", start.gameObject);
        start.Version = Obj<TextMesh>("Version", start.gameObject);
    }

    static void HelpScene()
    {
        MainCamera();
        var help = Obj<HelpBeh>("Help");
        help.Start = NewButton("Start", help.gameObject);
        help.Text = Obj<TextMesh>("Text", help.gameObject);
    }

    static void ArtScene()
    {
        MainCamera();
        Obj<BackgroundBeh>("Background");
        Obj<MainBeh>("Main");

        var card = Obj("Card");
        var cardRect = card.AddComponent<RectTransform>();
        card.AddComponent<Image>();
        var cardBeh = card.AddComponent<CardBeh>();
        // The Mask holds the Face child, and the Border sits beside it under Card.
        cardBeh.Mask = Obj<RectTransform>("Mask", card);
        Obj("Face", cardBeh.Mask.gameObject);
        cardBeh.Border = Obj<RectTransform>("Border", card);

        var zoom = Obj<TextMesh>("Zoom");
        zoom.text = "Click when you know the card";
        var answers = Obj("Answers");
        // One small card is made per speed-mode answer, each named card0, card1 and so on, and
        // each is moved under Answers.
        for (var i = 0; i < GameConstants.answerCountSpeed; i++)
            CardSmall("card" + i).transform.parent = answers.transform;
        // Zoom is assigned only after the cards exist, so every answer card is already under
        // Answers.
        answers.AddComponent<AnswerListBeh>().Zoom = zoom.gameObject;

        var play = Obj("Play");
        play.AddComponent<Collider2D>();
        play.AddComponent<MainClickBeh>();

        var timer = Obj("Timer");
        // The timer's RectTransform is given a size of 10 by 0.3, and Bar is its only child.
        timer.AddComponent<RectTransform>().sizeDelta = new Vector2(10f, 0.3f);
        Obj("Bar", timer);
        timer.AddComponent<TimerBeh>();

        var score = Obj<TextMesh>("Score");
        // The ScoreBeh is pointed at the TextMesh on its own object.
        score.gameObject.AddComponent<ScoreBeh>().Score = score;

        var menu = NewButton("Menu");
        menu.gameObject.AddComponent<MenuButtonBeh>();
    }

    static void SoundScene()
    {
        // The sound scene is the whole art scene plus one SoundMode object.
        ArtScene();
        Obj<SoundModeBeh>("SoundMode");
    }

    static void ScoreScene()
    {
        MainCamera();
        Obj<ScoresBeh>("Scores");
    }

    static void LeaderboardScene()
    {
        MainCamera();
        var board = Obj("Leaderboard");
        var namePanel = Obj("UserNamePanel", board);
        Obj<InputField>("UserName", namePanel);
        NewButton("Submit", namePanel);
        var scoresPanel = Obj("ScoresPanel", board);
        var beh = board.AddComponent<LeaderboardBeh>();
        beh.UserNamePanel = namePanel;
        beh.ScoresPanel = scoresPanel;
        // ScoresControl and Loading are children of ScoresPanel, so they sit under the same panel
        // the behaviour is given.
        beh.ScoresControl = Obj("ScoresControl", scoresPanel);
        beh.Loading = Obj<TextMesh>("Loading", scoresPanel).gameObject;
        beh.Loading.GetComponent<TextMesh>().text = "Loading";
        // Unlike the art scene's Menu, this button gets no MenuButtonBeh here.
        NewButton("Menu");
    }

    /// <summary>
    /// The scripts' own test scene, which no screen links to.
    /// </summary>
    static void TestScene()
    {
        MainCamera();
        Obj<SpriteRenderer>("Picture").gameObject.AddComponent<TestController>();
    }

    /// <summary>
    /// Used both for the answer cards of the art scene and for the CardSmall prefab.
    /// </summary>
    static GameObject CardSmall(string name)
    {
        var card = Obj<CardSmallBeh>(name);
        card.gameObject.AddComponent<Collider2D>();
        card.Image = Obj<SpriteRenderer>("Image", card.gameObject);
        card.Name = Obj<TextMesh>("Name", card.gameObject);
        card.Cost = Obj<TextMesh>("Cost", card.gameObject);
        return card.gameObject;
    }

    static GameObject TopScore()
    {
        var top = Obj<TopScoreBeh>("TopScore");
        top.Rank = Obj<SpriteRenderer>("Rank", top.gameObject);
        top.Score = Obj<TextMesh>("Score", top.gameObject);
        return top.gameObject;
    }

    static GameObject Button2()
    {
        return NewButton("Button2").gameObject;
    }

    static GameObject Score()
    {
        var score = Obj<GlobalScoreBeh>("Score");
        // The score row uses UI Text components, not TextMesh.
        score.Rank = Obj<Text>("Rank", score.gameObject);
        score.Name = Obj<Text>("Name", score.gameObject);
        score.Score = Obj<Text>("Score", score.gameObject);
        return score.gameObject;
    }
}
