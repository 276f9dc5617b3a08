using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Compares each slider, rounded to an int, with the entry at the same index in
/// randomNumberController.randomNumbers, and loads Results2 once all match. sliderValues and
/// randomNumbers need at least sliders.Length entries.
/// </summary>
public class SliderController : MonoBehaviour
{
    public Slider[] sliders = new Slider[11];
    public Text[] sliderValues = new Text[11];

    public RandomNumberController randomNumberController; // Reference to your RandomNumberController script
    public Text incorrectSlidersText;
    public Text allCorrectText;

    void Start()
    {
        // Ensure the components are assigned in the Inspector
        if (incorrectSlidersText == null || allCorrectText == null)
        {
            Debug.LogError("Please assign the 'Incorrect Sliders Text' and 'All Correct Text' UI elements in the Inspector!");
            // Returning here also skips listener registration, so the sliders never update their
            // text or run the check.
            enabled = false;
            return;
        }

        // Add event listener for each slider's value change
        for (int i = 0; i < sliders.Length; i++)
        {
            int index = i; // Store the index to be used inside the lambda expression
            sliders[i].onValueChanged.AddListener((value) => OnSliderValueChanged(index, value));
        }

        // Initially hide the "All Correct" text
        allCorrectText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs only when a value changes, so sliders that already match at start do nothing until one
    /// moves.
    /// </summary>
    void OnSliderValueChanged(int index, float value)
    {
        // Update the corresponding slider value text
        sliderValues[index].text = Mathf.RoundToInt(value).ToString();

        // Check if there are any incorrect sliders and update the text
        UpdateIncorrectSlidersText();

        // Check if all sliders are correct
        if (AllSlidersCorrect())
        {
            // Display a message when all sliders are correct
            allCorrectText.text = "All Correct!";
            allCorrectText.gameObject.SetActive(true);

            // Load the "results2" scene
            SceneManager.LoadScene("Results2");
        }
        else
        {
            // Hide the "All Correct" text
            allCorrectText.gameObject.SetActive(false);
            
            // Show the "Incorrect Sliders" text regardless
            incorrectSlidersText.gameObject.SetActive(true);
        }
    }

    void UpdateIncorrectSlidersText()
    {
        string incorrectSlidersMessage = "";

        for (int i = 0; i < sliders.Length; i++)
        {
            // RoundToInt rounds halves to the even integer: 2.5 gives 2 and 3.5 gives 4.
            int sliderValue = Mathf.RoundToInt(sliders[i].value);
            int expectedValue = randomNumberController.randomNumbers[i];

            // Check if the slider value is incorrect
            if (sliderValue != expectedValue)
            {
                // Position is 1-based, then the current value, then the expected one. Index 2 at 7
                // expecting 5 gives "3 (7) [5], ".
                incorrectSlidersMessage += $"{i + 1} ({sliderValue}) [{expectedValue}], ";
            }
        }

        // Remove the trailing comma and space
        if (incorrectSlidersMessage.Length > 0)
        {
            incorrectSlidersMessage = incorrectSlidersMessage.Substring(0, incorrectSlidersMessage.Length - 2);
            incorrectSlidersText.text = $"Incorrect Sliders: {incorrectSlidersMessage}";
        }
        else
        {
            incorrectSlidersText.text = "";
        }
    }

    bool AllSlidersCorrect()
    {
        // Check if all sliders have the same values as the random numbers
        for (int i = 0; i < sliders.Length; i++)
        {
            if (Mathf.RoundToInt(sliders[i].value) != randomNumberController.randomNumbers[i])
            {
                return false;
            }
        }

        return true;
    }
}
