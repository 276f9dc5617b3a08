using System;
using UnityEngine;
using UnityEngine.UI;

// Builds test scenes as a scene file would hold them (objects, their scripts and field values), then
// starts them through the stand-in's host.
static class TestScene
{
    // A fresh engine with one scene, "Test", built by build and started.
    public static void Start(Action build, string name = "Test")
    {
        Host.Reset();
        Host.Register(name, build);
        Host.Load(name);
    }

    public static GameObject Obj(string name, string tag = "Untagged", Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        go.transform.SetParent(parent);
        return go;
    }

    public static T Add<T>(string name, string tag = "Untagged", Vector3 position = default) where T : Component =>
        Obj(name, tag, position).AddComponent<T>();

    // A UI part under the scene's canvas.
    public static T Ui<T>(string name) where T : Component
    {
        var canvas = GameObject.Find("Canvas") ?? Obj("Canvas");
        if (canvas.GetComponent<Canvas>() == null) canvas.AddComponent<Canvas>();
        return Obj(name, parent: canvas.transform).AddComponent<T>();
    }

    public static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    public static Texture2D Tex(string name) => new Texture2D(4, 4) { name = name };

    // "Game Controller" with three item slots, the hand, and a texture for each item id.
    public static GameControllerScript Controller(float difficulty = 1f)
    {
        var gc = Add<GameControllerScript>("Game Controller");
        gc.difficulty = difficulty;
        gc.itemTextures = new Texture[50];
        for (int i = 0; i < gc.itemTextures.Length; i++) gc.itemTextures[i] = Tex("item" + i);
        gc.itemSlot = new[] { Ui<RawImage>("Slot0"), Ui<RawImage>("Slot1"), Ui<RawImage>("Slot2") };
        gc.Hand = Ui<RawImage>("Hand");
        return gc;
    }

    // "Player" tagged Player, with its controller, a kinematic body and its state.
    public static PlayerScript Player(Vector3 position = default)
    {
        var go = Obj("Player", "Player", position);
        go.AddComponent<CharacterController>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        var ps = go.AddComponent<PlayerScript>();
        ps.walkSpeed = 10f; ps.runSpeed = 16f;
        return ps;
    }

    // The level's learning game, held as a prefab under an inactive holder and set on the controller: "MathGame"
    // with "MathProblems" and its question, answer field, check button and results. A notebook opens a copy.
    public static MathProblemGames MathQuiz(GameControllerScript gc)
    {
        var holder = Obj("Prefabs");
        holder.SetActive(false);
        var game = gc.learningGame = Obj("MathGame", parent: holder.transform);
        T Part<T>(string name) where T : Component => Obj(name, parent: game.transform).AddComponent<T>();
        var answer = Part<InputField>("AnswerField");
        game.AddComponent<MathGameScript>().playerAnswer = answer;
        var quiz = Part<MathProblemGames>("MathProblems");
        quiz.questionText = Part<Text>("Question");
        quiz.playerAnswer = answer;
        quiz.checkButton = Part<Button>("CheckButton");
        quiz.resultList = Part<Text>("Results");
        return quiz;
    }

    // E on the notebook in view: the learning game that it opens.
    public static MathProblemGames OpenQuiz()
    {
        Host.Tap(KeyCode.E);
        return UnityEngine.Object.FindObjectOfType<MathProblemGames>();
    }

    // "Main Camera" tagged MainCamera, looking along the z axis.
    public static Camera MainCamera(Vector3 position = default) => Add<Camera>("Main Camera", "MainCamera", position);

    // A solid box of the given size.
    public static BoxCollider Box(string name, Vector3 position, Vector3 size, string tag = "Untagged")
    {
        var box = Add<BoxCollider>(name, tag, position);
        box.size = size;
        return box;
    }
}
