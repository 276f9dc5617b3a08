// The start: does the engine's part for the school scene, as its scene file would, then runs frames on typed input.
// A key name (E, Return, Q, ...) presses that key for a frame; "type TEXT" types into the answer field;
// "click NAME" clicks a button or an IMGUI label; "wait SECONDS" lets time run. It prints what changes on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

static class Play
{
    static GameObject Make(string name, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static void School()
    {
        var canvas = Make("Canvas").AddComponent<Canvas>().transform;
        var gc = Make("Game Controller").AddComponent<GameControllerScript>();
        gc.difficulty = 1;
        gc.itemTextures = Enumerable.Range(0, 50).Select(i => (Texture)new Texture2D(4, 4) { name = "Item" + i }).ToArray();
        gc.itemSlot = Enumerable.Range(0, 3).Select(i => Make("Slot" + i, parent: canvas).AddComponent<RawImage>()).ToArray();
        gc.Hand = Make("Hand", parent: canvas).AddComponent<RawImage>();

        var floor = Make("Floor").AddComponent<BoxCollider>();
        floor.transform.position = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(100, 1, 100);

        var player = Make("Player", "Player");
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>();
        player.AddComponent<Rigidbody>().isKinematic = true;
        var ps = player.AddComponent<PlayerScript>();
        player.AddComponent<PlayerPhysicsScript>();

        var baldi = Make("Baldi");
        baldi.transform.position = new Vector3(0, 1, 40);
        baldi.AddComponent<NavMeshAgent>();
        var bs = baldi.AddComponent<BaldiScript>();
        bs.speed = 5;
        bs.FOOD = baldi.AddComponent<AudioSource>();
        gc.baldiScrpt = bs;

        var cam = Make("Main Camera", "MainCamera");
        cam.transform.position = new Vector3(0, 2, 0);
        cam.AddComponent<Camera>();
        var cs = cam.AddComponent<CameraScript>();
        cs.player = player; cs.ps = ps; cs.baldi = baldi.transform;

        // Notebooks ahead of the player, in the camera's view.
        for (int i = 1; i <= 2; i++)
        {
            var notebook = Make("Notebook", "Notebook").AddComponent<BoxCollider>();
            notebook.transform.position = new Vector3(0, 2, 3 * i);
        }

        // The learning game, held as a prefab outside the live scene, with the quiz and its UI under it.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var game = Make("MathGame", parent: prefabs.transform);
        game.AddComponent<Canvas>();
        var answer = Make("AnswerField", parent: game.transform).AddComponent<InputField>();
        game.AddComponent<MathGameScript>().playerAnswer = answer;
        var quiz = Make("MathProblems", parent: game.transform).AddComponent<MathProblemGames>();
        quiz.questionText = Make("Question", parent: game.transform).AddComponent<Text>();
        quiz.resultList = Make("Results", parent: game.transform).AddComponent<Text>();
        quiz.playerAnswer = answer;
        quiz.checkButton = Make("CheckButton", parent: game.transform).AddComponent<Button>();
        gc.learningGame = game;

        var pause = Make("PauseMenu").AddComponent<PauseMenu>();
        pause.pauseSound = pause.gameObject.AddComponent<AudioSource>();
        pause.selectedAudioSource = pause.pauseSound;
    }

    static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
    static Text[] seen = new Text[0];

    // Prints each text, IMGUI label and the scene whose content changed since the last look; a text that left the
    // screen says what it last said before it goes.
    static void Show()
    {
        var now = new Dictionary<string, string> { ["scene"] = Host.Scene };
        var texts = UnityEngine.Object.FindObjectsOfType<Text>();
        foreach (var t in texts) now["text " + t.name] = t.text;
        now["gui"] = string.Join(" | ", Host.Gui.Where(g => g.text != "").Select(g => g.text));
        foreach (var kv in now)
            if (!shown.TryGetValue(kv.Key, out var old) || old != kv.Value)
                Console.WriteLine($"{kv.Key}: {kv.Value.Replace("\n", " / ").Trim()}");
        foreach (var k in shown.Keys.Except(now.Keys).ToList())
        {
            var last = seen.FirstOrDefault(t => t != null && "text " + t.name == k && t.text != shown[k]);
            if (last != null) Console.WriteLine($"{k}: {last.text.Replace("\n", " / ").Trim()}");
            Console.WriteLine($"{k}: (gone)");
        }
        seen = texts;
        shown.Clear();
        foreach (var kv in now) shown[kv.Key] = kv.Value;
        foreach (var e in Host.Log.Where(e => e.type != LogType.Log)) Console.WriteLine(e);
        Host.ClearLog();
    }

    static void Main()
    {
        Debug.echo = false;
        Host.Reset(System.IO.Path.Combine(AppContext.BaseDirectory, "SaveData"));
        Host.Register("School", School);
        Host.Load("School");
        // The first half second, before a player's first input: the camera settles its start yaw (CameraScript).
        Host.Run(0.5f);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line == "quit") { if (line == "quit") break; continue; }
            string arg = line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1) : "";
            if (line.StartsWith("type ")) Host.Type("AnswerField", arg);
            else if (line.StartsWith("click ")) { if (!Host.Click(arg) && !Host.ClickGUI(arg)) Console.WriteLine($"no button '{arg}'"); }
            else if (line.StartsWith("wait ")) Host.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
            else if (Enum.TryParse(line, true, out KeyCode key)) Host.Tap(key);
            else { Console.WriteLine($"unknown input '{line}'"); continue; }
            Host.Step();
            Show();
        }
    }
}
