using UnityEngine;
using UnityEngine.UI;

public class WindingPhontyNewScript : MonoBehaviour
{
    public Slider slider; // Reference to the slider
    private GameControllerScript gameController; // This will store the reference to the script

    void Start()
    {
        // Find the GameControllerScript automatically
        gameController = FindObjectOfType<GameControllerScript>();

        // Setup the slider values
        slider.minValue = 0; // Slider's minimum value
        slider.maxValue = 120.5f; // Slider's maximum value
        // Needs a GameControllerScript in the scene; without one gameController is null and this
        // line throws.
        slider.value = gameController.PhontyTimer; // Initialize the slider with gameController's value

        // Add listener to handle slider value changes
        slider.onValueChanged.AddListener(OnSliderValueChanged);
    }

    void OnSliderValueChanged(float value)
    {
        // The slider only writes to the timer while the timer is below 119.9.
        if(gameController.PhontyTimer < 119.9f) 
        {
           gameController.PhontyTimer = value;  // Set the value of PhontyTimer in GameControllerScript
        }
        if(gameController.PhontyTimer > 119.9f) 
        {
            // The slider clamps to maxValue, so a timer of 120 sets 600, which becomes 120.5, and
            // the listener runs again.
            slider.value = gameController.PhontyTimer * 5;
        }
    }

    // Update the slider value to match GameControllerScript PhontyTimer
    void Update()
    {
        // Overwritten every frame from the timer, which also fires the listener when the value
        // changes.
        slider.value = gameController.PhontyTimer;
    }
}
