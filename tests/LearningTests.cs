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
}
