/*
 * Runs a shape-picking minigame tied to a MathGameScript, in which the player must click the
 * button whose name is shown in the text. NextRound picks the target and counts rounds.
 * CheckAnswer plays a sound and then either advances or pushes the math game's solution through
 * its CheckAnswer. EndGame closes the math game and disables the stored buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GeometryScript : MonoBehaviour
{
    //Declaring things
    public List<string> options = new List<string> { "Circle", "Triangle", "Square", "Pentagon", "Hexagon" };
    public Text textDisplay; // Reference to a UI Text component to display the correct name and GameObject

    private Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    private string correctAnswer; // Store the correct answer
    private int round;

    public MathGameScript mathGameScript;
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
                // Returning here skips FindButtons, so no button gets a listener and no round is
                // started.
                return;
            }
        }

        FindButtons();
        NextRound();
    }

    private void FindButtons()
    {
        foreach (string option in options)
        {
            // Find the GameObject by name and get its Button component
            GameObject buttonObject = GameObject.Find(option);
            if (buttonObject != null)
            {
                Button button = buttonObject.GetComponent<Button>();
                if (button != null)
                {
                    // Add a listener for the button click
                    button.onClick.AddListener(() => CheckAnswer(option));
                    // Each iteration's option is captured separately, so each button's listener
                    // passes its own name to CheckAnswer.
                    buttons[option] = button; // Store the button using its name as the key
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

    private void NextRound()
    {
        // round starts at 0, so Start shows the first shape with round becoming 1. After three
        // correct picks round is 3 and the target becomes "None", which matches no default option,
        // so every later click takes the wrong-answer path.
        if(round == 3)
        {
            textDisplay.text = "Failed to load";
            correctAnswer = "None";
        }
        else
        {
            correctAnswer = options[Random.Range(0, options.Count)];
            textDisplay.text = "Select: " + correctAnswer;
        }
        round +=1;
    }

    private void CheckAnswer(string choice)
    {
        // Any wrong pick submits once; from round 3 on, "Failed to load" included, the block below
        // adds four more, five in all.
        if (choice != correctAnswer)
        {
            audioSource.PlayOneShot(incorrectSound);
            // Before each CheckAnswer call the math game's answer field is filled with its own
            // solution.
            mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
            mathGameScript.CheckAnswer();
        }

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
            audioSource.PlayOneShot(correctSound);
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

    private void EndGame()
    {
        // Four solution submissions follow, then the solution is written once more without a check
        // before ExitGame. problem is then set to 4, the same value CheckAnswer sets just before
        // calling here.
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
        // Only buttons found and stored by FindButtons are disabled here.
        foreach (Button button in buttons.Values)
        {
            button.interactable = false; // Disable button interaction after the game ends
        }
    }
}
