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
}
