/*
 * Loads a scene chosen by the collider the player clicks. On each left mouse press it casts a ray
 * from the cursor through the main camera, and the hit object's name picks one of five scene
 * names; any other name only logs a warning. It also writes 1 to the controller's Yeah field every
 * frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonClickHandler : MonoBehaviour
{
    public GameControllerScript gc;


    void Update()
    {
        gc.Yeah = 1f;

        // Check for mouse button press
        if (Input.GetMouseButtonDown(0))
        {
            // Raycast from the mouse position
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Perform the raycast
            if (Physics.Raycast(ray, out hit))
            {
                // Get the clicked object
                GameObject clickedObject = hit.transform.gameObject;

                // Check the name of the object
                switch (clickedObject.name)
                {
                    case "MathEasyButton":
                        SceneManager.LoadScene("EasySchool");
                        break;
                    case "MathNormalButton":
                        SceneManager.LoadScene("School");
                        break;
                    case "MathHardButton":
                        SceneManager.LoadScene("HardSchool");
                        break;
                    case "MathBrainiacButton":
                        SceneManager.LoadScene("BrainiacSchool");
                        break;
                    case "MathPussButton":
                        SceneManager.LoadScene("Trainer");
                        break;
                    // Names match exactly, case included, so a renamed button object lands here.
                    default:
                        Debug.LogWarning("Unknown button clicked: " + clickedObject.name);
                        break;
                }
            }
        }
    }
}
