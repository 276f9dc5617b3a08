/*
 * A five-step colour-sequence puzzle opened by pressing E while the mouse points at the target
 * object. The player picks one colour per row, top to bottom, and Check compares the picks with a
 * randomly generated sequence. A wrong answer closes the GUI and hands the mouse back to the game
 * controller. A right one loads a results scene chosen by the Hardcore and Puss flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CustomGUI : MonoBehaviour
{
    public GameObject targetObject;
    private string[] playerOrder;
    private string[] colors = { "Red", "Yellow", "Green", "Blue", "Pink" };
    /// <summary>
    /// Index of the row that accepts the next click. It runs from 0 to 5, and at 5 every row is
    /// filled.
    /// </summary>
    private int currentLayer;
    private bool showGUI;
    public List<string> correctOrder = new List<string>();
    public int answerIndex;
    public bool Hardcore;
    public bool Puss;

    void Start()
    {
        playerOrder = new string[5];
        RandomizeAnswers();
    }

    void OnGUI()
    {
        if (!showGUI) return;

        GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
        buttonStyle.fontSize = 20;

        GUILayout.BeginArea(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 150, 600, 300));

        for (int i = 0; i < 5; i++)
        {
            GUILayout.BeginHorizontal();
            for (int j = 0; j < 5; j++)
            {
                if (GUILayout.Button(colors[j], buttonStyle, GUILayout.Width(100), GUILayout.Height(50)))
                {
                    // Only clicks in the current row count, so rows fill strictly in order. Once
                    // currentLayer reaches 5, no further colour clicks register until Reset.
                    if (i == currentLayer)
                    {
                        playerOrder[i] = colors[j];
                        currentLayer++;
                    }
                }
            }
            GUILayout.EndHorizontal();
        }

        if (GUILayout.Button("Check", buttonStyle, GUILayout.Width(200), GUILayout.Height(50)))
        {
            CheckAnswers();
        }

        if (GUILayout.Button("Reset", buttonStyle, GUILayout.Width(200), GUILayout.Height(50)))
        {
            ResetGame();
        }

        GUILayout.EndArea();
    }

    void Update()
    {
        // The E key opens the puzzle only while it is closed, and the ray follows the mouse
        // position, not the screen centre.
        if (!showGUI && Input.GetKeyDown(KeyCode.E))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject == targetObject)
                {
                    showGUI = true;
                    PlayerScript playerScript = FindObjectOfType<PlayerScript>();
                    GameControllerScript gameControllerScript = FindObjectOfType<GameControllerScript>();
                    if (gameControllerScript != null)
                    {
                        gameControllerScript.UnlockMouse();
                    }
                    gameControllerScript.Yeah = 1;
                }
            }
        }
    }

    void RandomizeAnswers()
    {
        System.Random random = new System.Random();
        correctOrder.Clear();
        for (int i = 0; i < 5; i++)
        {
            // Next(5) returns 0–4, so a colour may appear several times in the sequence.
            correctOrder.Add(colors[random.Next(colors.Length)]);
        }
    }

    void CheckAnswers()
    {
        for (int i = 0; i < correctOrder.Count; i++)
        {
            // Unfilled rows are still null and never equal a colour, so an incomplete sequence
            // counts as wrong. The picks and currentLayer are kept here; only ResetGame clears
            // them.
            if (playerOrder[i] != correctOrder[i])
            {
                GameControllerScript gameControllerScript = FindObjectOfType<GameControllerScript>();
                gameControllerScript.Yeah = 0;
                gameControllerScript.LockMouse();
                Debug.Log("Wrong answer!");
                showGUI = false;
                return;
            }
        }

        // Hardcore picks between two scenes, and Puss requests a third on top of whichever was
        // chosen.
        if (!Hardcore)
        {
            SceneManager.LoadScene("NormalResults");
        }
        if (Hardcore)
        {
            SceneManager.LoadScene("BigSchoolH");
        }
        if (Puss)
        {
            SceneManager.LoadScene("SciencePussResults");
        }
    }

    void ResetGame()
    {
        currentLayer = 0;
        playerOrder = new string[5];
        RandomizeAnswers();
        showGUI = true;
    }
}
