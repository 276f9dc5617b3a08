using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class LearningTests
{
    static MathProblemGames Quiz(float difficulty)
    {
        MathProblemGames quiz = null;
        Start(() =>
        {
            Controller(difficulty);
            var answer = Ui<InputField>("AnswerField");
            Add<MathGameScript>("MathGame").playerAnswer = answer;
            quiz = Add<MathProblemGames>("MathProblems");
            quiz.questionText = Ui<Text>("Question");
            quiz.playerAnswer = answer;
            quiz.checkButton = Ui<Button>("CheckButton");
            quiz.resultList = Ui<Text>("Results");
            quiz.EndingText = Ui<Text>("Ending");
        });
        Host.Step();
        return quiz;
    }

    // The shown question's answer: "a + b =" or "a - b =".
    static int Solve(MathProblemGames quiz)
    {
        var p = quiz.questionText.text.TrimEnd('=', ' ').Split(' ');
        return p.Length == 1 ? int.Parse(p[0]) : p[1] == "+" ? int.Parse(p[0]) + int.Parse(p[2]) : int.Parse(p[0]) - int.Parse(p[2]);
    }

    static void Answer(string text)
    {
        Host.Type("AnswerField", text);
        Assert.True(Host.Click("CheckButton"));
    }

    [Fact]
    public void L1_MathQuiz()
    {
        var quiz = Quiz(1);
        var gc = Object.FindObjectOfType<GameControllerScript>();
        Assert.True(gc.learningActive);
        Answer(Solve(quiz).ToString());
        Assert.EndsWith("(Correct)\n", quiz.resultList.text);
        Assert.Equal("LOADING", quiz.questionText.text);
        Host.Run(0.5f);
        Assert.EndsWith(" =", quiz.questionText.text);
        Answer((Solve(quiz) + 1).ToString());
        Assert.EndsWith("(Wrong)\n", quiz.resultList.text);
        Host.Run(0.5f);
        Answer("abc");
        Assert.EndsWith("Invalid Input (Wrong)\n", quiz.resultList.text);
        Assert.False(gc.spoopMode);
        for (int i = 0; i < 2; i++) { Host.Run(0.5f); Answer("0"); }
        Assert.Equal(5, quiz.currentProblem);
        Host.Run(1.5f);
        Assert.False(GameObject.Find("MathGame"));
        Assert.False(gc.learningActive);
        gc.notebooks = 20;
        Host.Step();
        Assert.Equal(" " + quiz.randomNumber, quiz.EndingText.text);
    }

    [Fact]
    public void L1_WrongAnswerByDifficulty()
    {
        var quiz = Quiz(-1);
        string question = quiz.questionText.text;
        Answer((Solve(quiz) + 1).ToString());
        Host.Run(0.5f);
        Assert.Equal(question, quiz.questionText.text);
        Assert.Equal(0, quiz.currentProblem);
        foreach (var d in new[] { 0f, 2f, 3f })
        {
            quiz = Quiz(d);
            Answer("999");
            Assert.True(Object.FindObjectOfType<GameControllerScript>().spoopMode);
        }
    }

    [Fact]
    public void L2_SubjectQuizzes()
    {
        foreach (var type in new[] { typeof(AstronomyGameScript), typeof(GeometryScript), typeof(ICTScript) })
        {
            MathGameScript mgs = null; Text prompt = null; List<string> options = null;
            var wrong = Clip("wrong");
            Start(() =>
            {
                Controller();
                mgs = Add<MathGameScript>("MathGame");
                mgs.playerAnswer = Ui<InputField>("AnswerField");
                dynamic quiz = Obj("Quiz").AddComponent(type);
                options = quiz.options;
                foreach (var o in options) Ui<Button>(o);
                quiz.textDisplay = prompt = Ui<Text>("Prompt");
                quiz.audioSource = Add<AudioSource>("Sound");
                quiz.correctSound = Clip("right");
                quiz.incorrectSound = wrong;
            });
            Host.Step();
            string shown() => prompt.text.Substring("Select: ".Length);
            Assert.True(Host.Click(options.First(o => o != shown())));
            Assert.True(Host.PlayedClip(wrong));
            Assert.Equal(2, mgs.problem);
            for (int i = 0; i < 3; i++) Assert.True(Host.Click(shown()));
            Assert.Equal("Failed to load", prompt.text);
            Host.Click(options[0]);
            Host.Click(options[0]);
            Assert.Equal(4, mgs.problem);
            Assert.True(mgs.gameObject.activeSelf);
            Host.Click(options[0]);
            Assert.False(mgs.gameObject.activeSelf);
            Assert.False(Object.FindObjectOfType<GameControllerScript>().learningActive);
        }
    }

    [Fact]
    public void L3_LanguagePad()
    {
        LanguagePadScript pad = null; MathGameScript mgs = null; BaldiScript baldi = null;
        const string line = " THE CAT SAT ";
        Start(() =>
        {
            Controller(1).notebooks = 8;
            mgs = Add<MathGameScript>("MathGame");
            mgs.playerAnswer = Ui<InputField>("AnswerField");
            baldi = Add<BaldiScript>("Baldi");
            baldi.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
            pad = Add<LanguagePadScript>("LanguagePad");
            pad.sentences = new List<string> { line };
            pad.checkButton = Ui<Button>("LangCheck");
        });
        Host.Run(5.5f);
        Assert.Equal(10, Host.Gui.Where(g => g.kind != "texture").Select(g => g.rect.y).Distinct().Count());
        var blanks = Host.Gui.Where(g => g.kind == "textfield").ToList();
        Assert.Equal(9 * 3, blanks.Count);
        for (int n = 1; n < blanks.Count; n++) Host.SetGUI("textfield", n, line[(int)(blanks[n].rect.x - 10) / 40].ToString().ToLower());
        Host.Step();
        Assert.True(Host.Click("LangCheck"));
        var colors = (List<Color>)typeof(LanguagePadScript).GetField("inputColors", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(pad);
        var blankColors = Enumerable.Range(0, colors.Count).Where(i => colors[i] != Color.green).Select(i => colors[i]).ToList();
        Assert.Equal(Color.red, blankColors[0]);
        Assert.All(blankColors.Skip(1), c => Assert.Equal(Color.cyan, c));
        Assert.Equal(2, mgs.LangWrong);
        Assert.False(pad.AllCorrect);
        Host.SetGUI("textfield", 0, line[(int)(blanks[0].rect.x - 10) / 40].ToString());
        Host.Step();
        Assert.True(Host.Click("LangCheck"));
        Assert.True(pad.AllCorrect);
        Assert.Equal(Color.cyan, colors.First(c => c != Color.green));
        Assert.Equal(2, baldi.baldiAnger);
    }

    static (CustomGUI, Text, CanvasGroup) Colours(bool hardcore)
    {
        CustomGUI gui = null; Text hint = null; GameObject shown = null;
        Start(() =>
        {
            Controller().notebooks = 10;
            MainCamera();
            gui = Add<CustomGUI>("ColourPuzzle");
            gui.targetObject = Box("Puzzle", new Vector3(0, 0, 10), Vector3.one).gameObject;
            gui.Hardcore = hardcore;
            var d = Add<AnswerDisplay>("AnswerDisplay");
            d.customGUI = gui;
            d.gc = Object.FindObjectOfType<GameControllerScript>();
            d.answerText = hint = Ui<Text>("Hint");
            d.targetObject = shown = Box("HintBoard", new Vector3(0, 0, 5), Vector3.one).gameObject;
            d.Shuama = Obj("Shuama");
        });
        Host.Register("NormalResults", () => { });
        Host.Register("BigSchoolH", () => { });
        Host.Step();
        Host.Tap(KeyCode.E);
        return (gui, hint, shown.GetComponent<CanvasGroup>());
    }

    static void Pick(List<string> order)
    {
        for (int i = 0; i < 5; i++) Assert.True(Host.ClickGUI(order[i], i));
        Host.ClickGUI("Check");
    }

    [Fact]
    public void L4_ColourOrder()
    {
        var (gui, hint, fade) = Colours(false);
        Assert.Equal(gui.correctOrder[0], hint.text);
        Host.Run(0.5f);
        Assert.InRange(fade.alpha, 0.01f, 0.99f);
        Host.Run(2f);
        Assert.Equal(1f, fade.alpha);
        Assert.False(Host.ClickGUI("Check"));
        Host.Tap(KeyCode.E);
        Assert.Equal(1f, Object.FindObjectOfType<GameControllerScript>().Yeah);
        var colours = new List<string> { "Red", "Yellow", "Green", "Blue", "Pink" };
        var wrong = gui.correctOrder.ToList();
        wrong[2] = colours[(colours.IndexOf(wrong[2]) + 1) % 5];
        Pick(wrong);
        Assert.True(Host.Logged(LogType.Log, "Wrong answer!"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Host.ClickGUI("Check"));
        Host.Tap(KeyCode.E);
        Assert.True(Host.ClickGUI("Reset"));
        Pick(gui.correctOrder);
        Host.Step();
        Assert.Equal("NormalResults", Host.Scene);
        (gui, _, _) = Colours(true);
        Host.Run(0.5f);
        Host.Tap(KeyCode.E);
        Pick(gui.correctOrder);
        Host.Step();
        Assert.Equal("BigSchoolH", Host.Scene);
    }

    [Fact]
    public void L5_NumberPad()
    {
        MathProblemGames quiz = null; GameObject panel = null; Camera view = null, ending = null; Text shown = null;
        Start(() =>
        {
            var gc = Controller();
            gc.notebooks = 19;
            quiz = Add<MathProblemGames>("MathProblems");
            var ps = Player();
            view = MainCamera();
            ending = Add<Camera>("EndingCamera");
            ending.enabled = false;
            var cs = Add<CameraSwitch>("CameraSwitch");
            cs.playerCamera = view;
            cs.endingCamera = ending;
            panel = Obj("NumberPad", position: new Vector3(0, 0, 5));
            panel.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            var pad = Add<MathNumberManager>("PadManager");
            pad.panel = panel;
            pad.player = ps.transform;
            pad.ps = ps;
            pad.playerAnswer = Ui<InputField>("PadAnswer");
            pad.checkButton = Ui<Button>("PadCheck");
            pad.displayNumberText = shown = Ui<Text>("PadText");
            foreach (var c in new Component[] { pad.playerAnswer, pad.checkButton, shown }) c.transform.SetParent(panel.transform);
        });
        Host.Step();
        Host.Tap(KeyCode.E);
        Assert.False(panel.activeSelf);
        Object.FindObjectOfType<GameControllerScript>().notebooks = 20;
        Host.Tap(KeyCode.E);
        Assert.True(panel.activeSelf);
        Assert.Equal("Enter the number: " + quiz.randomNumber, shown.text);
        foreach (var wrong in new[] { (quiz.randomNumber + 1).ToString(), "", "abc" })
        {
            Host.Type("PadAnswer", wrong);
            Assert.True(Host.Click("PadCheck"));
            Assert.True(view.enabled);
            Assert.False(ending.enabled);
        }
        Host.Type("PadAnswer", quiz.randomNumber.ToString());
        Host.Click("PadCheck");
        Assert.False(view.enabled);
        Assert.True(ending.enabled);
    }

    [Fact]
    public void L6_CodePanel()
    {
        NumControllerScript code = null; RandomNumberController rnc = null; AudioSource music = null; BaldiScript baldi = null;
        var success = Clip("success");
        Start(() =>
        {
            var gc = Controller();
            gc.notebooks = 20;
            var ps = Player();
            rnc = Add<RandomNumberController>("RandomNumbers");
            music = Add<AudioSource>("FCMusic");
            Add<Animator>("Silinda");
            baldi = Add<BaldiScript>("Baldi");
            baldi.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
            Add<UnityEngine.AI.NavMeshAgent>("Sweep");
            code = Add<NumControllerScript>("CodeController");
            code.panel = Box("CodePanel", new Vector3(0, 0, 5), Vector3.one).gameObject;
            code.mainCamera = MainCamera();
            code.player = ps.transform;
            code.ps = ps;
            code.gc = gc;
            code.audioSource = Add<AudioSource>("PanelSound");
            code.successSound = success;
        });
        Host.Step();
        Host.Tap(KeyCode.E);
        Assert.Equal(20, Host.Gui.Count(g => g.kind == "slider"));
        Host.SetGUI("slider", 3, (rnc.randomNumbers[3] + 1) % 11);
        for (int i = 0; i < 20; i++) if (i != 3) Host.SetGUI("slider", i, rnc.randomNumbers[i]);
        Assert.True(Host.ClickGUI("Check Values"));
        Assert.True(Host.Logged(LogType.Log, "Values do not match!"));
        Host.Step();
        Assert.Empty(Host.Gui);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Host.Tap(KeyCode.E);
        Host.SetGUI("slider", 3, rnc.randomNumbers[3]);
        Assert.True(Host.ClickGUI("Check Values"));
        Host.Step();
        Assert.Empty(Host.Gui);
        Assert.True(Host.PlayedClip(success));
        Assert.Equal(0f, music.volume);
        Assert.Empty(Object.FindObjectsOfType<UnityEngine.AI.NavMeshAgent>());
        Assert.NotNull(GameObject.Find("HappySilinda"));
        Assert.False(baldi.enabled);
    }
}
