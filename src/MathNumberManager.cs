/*
 * Opens a number-entry panel when the player presses E within activationRange of it, but only at
 * 20 notebooks. Opening fetches a number from the MathProblemGames component on the "MathProblems"
 * object, shows it, frees the cursor and sets two PlayerScript flags. A correct answer switches
 * cameras through CameraSwitch and closes the panel, relocking the cursor and clearing the flags.
 * A wrong or unparsable answer leaves the panel open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MathNumberManager : MonoBehaviour
{
    public GameObject panel;
    public Camera mainCamera;
    public Transform player;
    public InputField playerAnswer;
    public Button checkButton;
    public Text displayNumberText;
    public PlayerScript ps;
    public GameControllerScript gc;
    public float activationRange = 10f;

    private MathProblemGames mathProblemGames;
    private int correctNumber;
    private bool isGuiVisible = false;

    void Start()
    {
        // Replaces any controller set in the Inspector. If none is found, Start returns before
        // hiding the panel or wiring the button.
        gc = FindObjectOfType<GameControllerScript>();
        if (gc == null)
        {
            Debug.LogError("GameControllerScript not found!");
            return;
        }

        if (panel != null)
        {
            panel.SetActive(false);
        }

        if (checkButton != null)
        {
            checkButton.onClick.AddListener(CheckAnswer);
        }
    }

    void Update()
    {
        float distanceToPanel = Vector3.Distance(player.position, panel.transform.position);
        bool isInRange = distanceToPanel <= activationRange;

        // Needs both range and 20 notebooks. Pressing E again while the panel is open reruns
        // ActivateGui and reads the number again.
        if (gc.notebooks == 20 && isInRange && Input.GetKeyDown(KeyCode.E))
        {
            ActivateGui();
        }
    }

    void ActivateGui()
    {
        ForceFindMathProblemGames();

        if (mathProblemGames != null)
        {
            correctNumber = mathProblemGames.GetGeneratedNumber();
            displayNumberText.text = $"Enter the number: {correctNumber}";
        }

        if (panel != null)
        {
            panel.SetActive(true);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            isGuiVisible = true;
            ps.NumberPad = 1;
            ps.YCTP = 1;
        }
    }

    void ForceFindMathProblemGames()
    {
        // The lookup runs only while no component is cached. If none is found, the panel still
        // opens, and correctNumber keeps its previous value, zero at first.
        if (gc.notebooks == 20 && mathProblemGames == null)
        {
            GameObject mathProblemObject = GameObject.Find("MathProblems");
            if (mathProblemObject != null)
            {
                mathProblemGames = mathProblemObject.GetComponent<MathProblemGames>();
                if (mathProblemGames != null)
                {
                    Debug.Log("MathProblemGames component successfully found!");
                }
                else
                {
                    Debug.LogWarning("MathProblems GameObject found, but MathProblemGames component is missing!");
                }
            }
        }
    }

    void CheckAnswer()
    {
        // Empty or non-integer text, such as "4a", is ignored without any message.
        if (playerAnswer != null && !string.IsNullOrEmpty(playerAnswer.text) && int.TryParse(playerAnswer.text, out int guessedNumber))
        {
            if (guessedNumber == correctNumber)
            {
                Debug.Log("Correct answer! Triggering the ending...");
                TriggerEnding();
                CloseGui();
            }
            else
            {
                Debug.Log("Incorrect answer. Try again!");
            }
        }
    }

    void TriggerEnding()
    {
        CameraSwitch cameraSwitchScript = Object.FindObjectOfType<CameraSwitch>();
        if (cameraSwitchScript != null)
        {
            cameraSwitchScript.SwitchCamera();
        }
        else
        {
            Debug.LogError("CameraSwitch script not found!");
        }
    }

    void CloseGui()
    {
        if (panel != null)
        {
            panel.SetActive(false);
        }

        // Undoes what ActivateGui set: the cursor is locked and hidden again, and both
        // PlayerScript flags go back to 0.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        isGuiVisible = false;
        ps.NumberPad = 0;
        ps.YCTP = 0;
    }
}
