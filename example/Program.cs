/*
 * Builds a game scene in code and drives it with console commands. Build creates and wires every
 * object the scripts read, then runs one frame so Awake and Start happen before any command. Run
 * turns a command into input or a direct call, steps the engine for the given seconds, clears
 * input and returns State's one-line snapshot.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Scene
{
    static GameObject Make(string name, bool shown = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.SetActive(shown);
        return g;
    }

    static T Ui<T>(string name, bool shown = true) where T : Component, new() => Make(name, shown).AddComponent<T>();

    public static void Build()
    {
        // Ignores the index: LoadScene clears every object and timer, and this rebuilds the same
        // layout.
        SceneManager.loader = index => Build();
        var cam = Make("Camera", tag: "MainCamera");
        cam.transform.position = new Vector3(0, 5, -6);
        cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        // Disabled, so Start and LateUpdate skip it and the camera stays put until it is enabled.
        cam.AddComponent<CameraFollow>().enabled = false;
        Ui<GameManager>("GameManager").Instruction = Make("Instruction", false);
        var p = Ui<PlayerController>("Player");
        p.gameObject.AddComponent<Animator>();
        p.gameObject.AddComponent<AudioSource>();
        p.speed = 5;
        p.angle = 90;
        p.Score = Ui<Text>("Score", false);
        p.finalscore = Ui<Text>("FinalScore");
        p.HighScore = Ui<Text>("HighScore");
        p.CheeseCount = Ui<Text>("CheeseCount");
        p.Boost = Ui<Image>("Boost");
        p.BoostButton = Ui<Button>("BoostButt", false);
        p.BoostButt = p.BoostButton.gameObject;
        p.MenuPanel = Make("MenuPanel");
        p.StartAnim = Make("StartAnim");
        p.ReplayPanel = Make("ReplayPanel", false);
        p.Rat = Make("Rat", false);
        p.Cats = Make("Cats", false);
        p.deadclip = new AudioClip { name = "dead" };
        p.cheeseClip = new AudioClip { name = "cheese" };
        // Twelve spawn points, each at a different x from 0 to 11.
        for (int i = 0; i < 12; i++)
        {
            p.cheesePos[i] = Make("CheesePos").transform;
            p.cheesePos[i].position = new Vector3(i, 0, 20);
        }
        // Run finds these by name, so the names must match the command words.
        Make("cheese", tag: "Cheese").AddComponent<Collider>();
        Make("cat", tag: "Enemy").AddComponent<Collider>();
        Make("wall", tag: "walls").AddComponent<Collider>();
        Engine.Frame();
    }

    public static string Run(string line)
    {
        // Padding supplies two arguments: "wait 1" gives [wait, 1, 0, 0] and a bare "play" gets a
        // duration of 0.
        var a = (line + " 0 0").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var p = PlayerController.instance;
        switch (a[0])
        {
            case "play": p.Buttons(1); break;
            case "wait": break;
            case "left": Input.keys.Add(KeyCode.LeftArrow); break;
            case "right": Input.keys.Add(KeyCode.RightArrow); break;
            case "touch":
                Input.mouse = true;
                Input.mousePosition = new Vector3(float.Parse(a[1]), 0, 0);
                // Touch takes X then seconds, so the seconds move into a[1] for the frame loop.
                a[1] = a[2];
                break;
            case "boost": if (p.BoostButton.interactable) p.BoostSpeed(); break;
            case "cheese": case "cat": case "wall":
                p.gameObject.SendMessage("OnTriggerEnter", GameObject.all.First(g => g.name == a[0]).GetComponent<Collider>());
                break;
            case "ad": p.ShowRewardedAd(); break;
            case "replay": p.loadgame(); break;
            default: return "Commands: play, wait S, left S, right S, touch X S, boost, cheese, cat, wall, ad, replay";
        }
        // Each frame is 0.02 s: "wait 1" runs 50 frames, and each recognised command runs at least
        // one.
        for (int i = 0; i < Math.Max(1, Math.Round(float.Parse(a[1]) / Time.deltaTime)); i++)
        {
            Engine.Frame();
        }
        // Input is held for every frame of the command, then released before the next one.
        Input.mouse = false;
        Input.keys.Clear();
        return State();
    }

    static string State()
    {
        var p = PlayerController.instance;
        // Lists only active objects, each followed by a space.
        string Shown(GameObject g) => g.activeSelf ? g.name + " " : "";
        return $"{p.Score.text} | cheese {p.CheeseCount.text} | {(p.HighScore.gameObject.activeSelf ? p.HighScore.text : "")} | final {p.finalscore.text} | "
            + $"{Shown(p.MenuPanel)}{Shown(GameManager.instance.Instruction)}{Shown(p.ReplayPanel)}| boost {p.Boost.fillAmount:0.000}{(p.BoostButton.interactable ? " ready" : "")} | "
            + $"rat {p.transform.position} heading {p.transform.heading:0.#} | camera {Camera.main.transform.position}";
    }

    public static void Main()
    {
        Build();
        Console.WriteLine(State());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
    }
}
