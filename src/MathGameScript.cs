using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A notebook's learning game of three problems. The quizzes submit answers through CheckAnswer;
/// past the third problem it closes through ExitGame.
/// </summary>
public class MathGameScript : MonoBehaviour
{
    public int problem;
    public int solution;
    public int LangWrong;
    public InputField playerAnswer;

    private GameControllerScript gc;

    void OnEnable()
    {
        gc = FindObjectOfType<GameControllerScript>();
        problem = 1;
        NewProblem();
        gc.learningActive = true;
        gc.UnlockMouse();
    }

    void NewProblem()
    {
        solution = Random.Range(0, 10);
    }

    public void CheckAnswer()
    {
        if (problem <= 3)
        {
            playerAnswer.text = string.Empty;
            problem++;
            NewProblem();
        }
        else
        {
            ExitGame();
        }
    }

    public void ExitGame()
    {
        gc.learningActive = false;
        gc.LockMouse();
        gameObject.SetActive(false);
    }
}
