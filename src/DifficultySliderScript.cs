/*
 * Tracks a difficulty value from a slider, accepting only 4 to 6. It keeps the raw slider value
 * separately as YourAnswer. The change listener and SetDifficulty both apply the same range check.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultySliderScript : MonoBehaviour
{
    public Slider slider;
    public float YourAnswer { get; private set; }
    public float Difficulty { get; private set; }

    void Start()
    {
        if (slider != null)
        {
            slider.onValueChanged.AddListener(OnSliderValueChanged);
            // Running the handler once here syncs both properties with the slider's starting value
            // before any change happens.
            OnSliderValueChanged(slider.value);
        }
        else
        {
            Debug.LogWarning("Slider not assigned!");
        }
    }

    void OnSliderValueChanged(float value)
    {
        YourAnswer = value;

        if (value >= 4 && value <= 6)
        {
            Difficulty = value;
        }
        else
        {
            Debug.LogWarning("Slider value out of expected range (4-6). Setting Difficulty to default.");
            // An out-of-range value falls back to 6, while YourAnswer still holds the raw value; a
            // slider at 3 leaves YourAnswer 3 and Difficulty 6.
            Difficulty = 6;
        }
    }

    public void SetDifficulty(float value)
    {
        if (value >= 4 && value <= 6)
        {
            Difficulty = value;
            YourAnswer = value;
            if (slider != null)
            {
                // If the value differs, setting it fires onValueChanged, which re-applies the same
                // value through the handler.
                slider.value = value;
            }
        }
        else
        {
            // A rejected value changes neither property nor the slider.
            Debug.LogWarning("Attempted to set invalid difficulty value.");
        }
    }
}
