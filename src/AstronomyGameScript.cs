/*
 * Runs a short pick-the-planet game on buttons named after each option and feeds the results into
 * a MathGameScript. Start finds that script, wires each named button to CheckAnswer and opens the
 * first round with a random target. A correct pick advances the round. A wrong pick submits the
 * math script's own solution as its answer through its CheckAnswer, and EndGame does this
 * repeatedly before disabling the buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AstronomyGameScript : MonoBehaviour
{
    /// <summary>
    /// Each entry must match a scene GameObject name exactly; GameObject.Find only returns active
    /// objects, so a hidden button is skipped with a warning.
    /// </summary>
    public List<string> options = new List<string> { "Sun", "Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune" };
    private Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    private string correctAnswer;
    public Text textDisplay;
    /// <summary>
    /// Counts rounds opened, starting at 0; NextRound increments it after choosing, so it reads 1
    /// during the first round.
    /// </summary>
    private int round = 0;
    public MathGameScript mathGameScript;

    public AudioSource audioSource;
    public AudioClip correctSound;
    public AudioClip incorrectSound;

    void Start()
    {
        if (mathGameScript == null)
        {
            mathGameScript = Object.FindObjectOfType<MathGameScript>();
            if (mathGameScript == null)
            {
                Debug.LogError("MathGameScript not found in the scene. Please assign it.");
                // Returning here leaves the buttons unwired and no round started.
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
            GameObject buttonObj = GameObject.Find(option);
            if (buttonObj != null)
            {
                Button btn = buttonObj.GetComponent<Button>();
                if (btn != null)
                {
                    // The foreach variable is a fresh copy each iteration, so each listener passes
                    // its own option name.
                    btn.onClick.AddListener(() => CheckAnswer(option));
                    buttons[option] = btn;
                }
                else
                {
                    Debug.LogWarning("Button component missing on GameObject: " + option);
                }
            }
            else
            {
                Debug.LogWarning("Button GameObject not found with name: " + option);
            }
        }
    }

    void NextRound()
    {
        // The fourth call shows "Failed to load" and sets the target to "None", which matches no
        // default option, so from then on every pick takes the wrong-answer path.
        if (round == 3)
        {
            textDisplay.text = "Failed to load";
            correctAnswer = "None";
        }
        else
        {
            // The int overload excludes the upper bound, so the index runs from 0 to options.Count
            // - 1; the same planet can come up in consecutive rounds.
            correctAnswer = options[Random.Range(0, options.Count)];
            textDisplay.text = "Select: " + correctAnswer;
        }

        round++;
    }

    void CheckAnswer(string choice)
    {
        // Below round 3 a wrong pick submits one math answer and leaves the round and target
        // unchanged, so the player can pick again.
        if (choice != correctAnswer)
        {
            audioSource.PlayOneShot(incorrectSound);
            mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
            mathGameScript.CheckAnswer();
        }

        // This runs after the block above, so a wrong pick from round 3 on, "Failed to load"
        // included, submits five times and plays the sound twice.
        if (choice != correctAnswer && round >= 3)
        {
            audioSource.PlayOneShot(incorrectSound);

            for (int i = 0; i < 4; i++)
            {
                mathGameScript.playerAnswer.text = mathGameScript.solution.ToString();
                mathGameScript.CheckAnswer();
            }
            return;
        }

        if (choice == correctAnswer)
        {
            audioSource.PlayOneShot(correctSound);
            if (round < 4)
                NextRound();
            else
            {
                mathGameScript.ExitGame();
                mathGameScript.problem = 4;  // Ensure it’s set to 4 only when the game ends fully
                EndGame();
            }
        }
    }

    /// <summary>
    /// Submits the math solution four times, fills it in a fifth time before ExitGame, then forces
    /// problem to 4 and locks every wired button so no more picks arrive.
    /// </summary>
    void EndGame()
    {
        // Trigger the final math answer automatically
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
        foreach (Button btn in buttons.Values)
        {
            btn.interactable = false;
        }
    }

}
