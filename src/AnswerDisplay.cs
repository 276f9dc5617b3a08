using System.Collections;
using UnityEngine;

/// <summary>
/// Reveals the next answer from customGUI.correctOrder when E is pressed while the mouse ray hits
/// targetObject.
/// </summary>
public class AnswerDisplay : MonoBehaviour
{
    public CustomGUI customGUI; // Reference to the CustomGUI script
    public UnityEngine.UI.Text answerText; // Reference to the Text component for displaying answers
    public GameObject targetObject; // The GameObject with the CanvasGroup component
    private CanvasGroup canvasGroup; // Reference to the CanvasGroup component
    public GameControllerScript gc;

    public bool off;

    public GameObject Shuama;

    void Start()
    {
        targetObject.SetActive(true);
        // Get the CanvasGroup component attached to the target GameObject
        canvasGroup = targetObject.GetComponent<CanvasGroup>();

        // Ensure the CanvasGroup component exists
        if (canvasGroup == null)
        {
            // If not, add a CanvasGroup component to the target GameObject
            canvasGroup = targetObject.AddComponent<CanvasGroup>();
        }

        // Set initial alpha to fully transparent
        canvasGroup.alpha = 0f;
    }
    void Update()
    {
        // off makes activation above 19 notebooks happen once, but the check below 10 still hides
        // the object on every frame it holds.
        if (gc.notebooks > 19 && !off) {targetObject.SetActive(true);off=true;}
        // Shuama is only switched on in this script, never off.
        if (gc.notebooks > 0) {Shuama.SetActive(true);}
        if (gc.notebooks < 10) {targetObject.SetActive(false);}
        // Check for an E key press while pointing at the target object
        if (Input.GetKeyDown(KeyCode.E))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.collider.gameObject == targetObject)
                {
                    ShowAnswer();
                    StartCoroutine(FadeOutAndMove()); // Start coroutine to fade out and move
                }
            }
        }
    }

    void ShowAnswer()
    {
        // Display the next correct answer in the text placeholder if available
        if (customGUI.answerIndex < customGUI.correctOrder.Count)
        {
            answerText.text = customGUI.correctOrder[customGUI.answerIndex];
            // answerIndex advances on each reveal; once it reaches Count, further presses show no
            // new answer.
            customGUI.answerIndex++;

            // Start the fade-in effect for the CanvasGroup
            StartCoroutine(FadeIn());
        }
    }

    IEnumerator FadeIn()
    {
        float duration = 2f;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            // At 1 s elapsed of the 2 s fade, alpha is 0.5.
            canvasGroup.alpha = Mathf.Lerp(0f, 1f, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop exits before elapsed reaches duration, so full opacity is set here.
        canvasGroup.alpha = 1f;
    }

    IEnumerator FadeOutAndMove()
    {
        float duration = 0.1f;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            canvasGroup.alpha = Mathf.Lerp(1f, 0f, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Alpha is set to exactly 0 because the loop stops short of the end value.
        canvasGroup.alpha = 0f;

        // Wait for a short delay
        yield return new WaitForSeconds(0.1f);

        // Move the target object to the origin after the delay
        targetObject.transform.position = new Vector3(0f, 0f, 0f);
    }
}
