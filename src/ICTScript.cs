/*
 * Runs a button-picking minigame tied to the math game: each round names one option and the player
 * must click the button of that name. Start finds the math game, binds every option to a
 * same-named scene button and opens round one. CheckAnswer advances rounds on correct picks; on
 * wrong ones it writes the math game's solution into its answer field and submits it through
 * MathGameScript.CheckAnswer. EndGame repeats that submission, exits the math game and locks the
 * buttons.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ICTScript : MonoBehaviour
    {
    /// <summary>
    /// Each entry is both a prompt and the exact name of a scene GameObject expected to carry a
    /// Button.
    /// </summary>
    public List<string> options = new List<string>
    {
        "Windows 11", "Windows 10", "Windows 7", "IOS",
        "Google", "Microsoft", "Linux", "YouTube", "Android"
    };

    public Text textDisplay; // Assign in Inspector

    private Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    private string correctAnswer; // Stores the correct button choice
    /// <summary>
    /// Counts prompts shown; the NextRound call in Start makes it 1, and each NextRound adds one
    /// after choosing its prompt.
    /// </summary>
    private int round = 0;

    public MathGameScript mathGameScript; // Reference to the MathGameScript

    public AudioSource audioSource;
    public AudioClip correctSound;
    public AudioClip incorrectSound;

    void Start()
    {
        if (mathGameScript == null)
        {
            mathGameScript = FindObjectOfType<MathGameScript>();
            if (mathGameScript == null)
            {
                Debug.LogError("MathGameScript not found in the scene. Please assign it.");
                return;
            }
        }

        FindButtons();
        NextRound();
    }

    void FindButtons()
    {
        foreach (string option in options)
        {
            GameObject buttonObject = GameObject.Find(option);
            if (buttonObject != null)
            {
                Button button = buttonObject.GetComponent<Button>();
                if (button != null)
                {
                    // Since C# 5 the foreach variable is fresh per iteration, so each listener
                    // passes its own option name.
                    button.onClick.AddListener(() => CheckAnswer(option));
                    buttons[option] = button;
                }
                else
                {
                    Debug.LogWarning($"Button component missing on GameObject: {option}");
                }
            }
            else
            {
                Debug.LogWarning($"Button GameObject not found with name: {option}");
            }
        }
    }

    void NextRound()
    {
        // The third correct pick lands here: Start leaves round at 1 and each correct pick's
        // NextRound adds one, so at 3 the prompt becomes "Failed to load" with answer "None",
        // which no default option matches.
        if (round == 3)
        {
            textDisplay.text = "Failed to load";
            correctAnswer = "None"; // Reset correct answer
        }
        else
        {
            correctAnswer = options[Random.Range(0, options.Count)];
            textDisplay.text = $"Select: {correctAnswer}";
        }
        round++;
    }

    void CheckAnswer(string choice)
    {
        if (choice != correctAnswer)
        {
            audioSource.PlayOneShot(incorrectSound);
            mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
            mathGameScript.CheckAnswer();
        }
        // From round 3 on, "Failed to load" included, a wrong pick also plays the incorrect sound
        // again and repeats that call four more times, which ends the math game.
        if (choice != correctAnswer && round >= 3)
        {
            audioSource.PlayOneShot(incorrectSound);
            for (int i = 0; i < 4; i++)
            {
                mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
                mathGameScript.CheckAnswer();
            }
        }
        else if (choice == correctAnswer)
        {
            audioSource.PlayOneShot(correctSound); // Play correct sound
            // The else branch needs a correct pick at round 4 or later, when the stored answer is
            // "None".
            if (round < 4)
            {
                NextRound();
            }
            else
            {
                mathGameScript.ExitGame();
                mathGameScript.problem = 4;
                EndGame();
            }
        }
    }

    /// <summary>
    /// Called only from CheckAnswer, right after it has already exited the math game and set
    /// problem to 4.
    /// </summary>
    void EndGame()
    {
        mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
        mathGameScript.CheckAnswer();
        mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
        mathGameScript.CheckAnswer();
        mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
        mathGameScript.CheckAnswer();
        mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
        mathGameScript.CheckAnswer();
        mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
        mathGameScript.ExitGame();
        mathGameScript.problem = 4;
        textDisplay.text = "Game Over";
        // Only buttons stored by FindButtons are locked; options whose buttons weren't found are
        // untouched.
        foreach (var button in buttons.Values)
        {
            button.interactable = false;
        }
    }
}
