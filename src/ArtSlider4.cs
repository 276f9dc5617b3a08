/*
 * On each slider change, while the first art slider's Correct is above zero, a match with ANum4
 * marks this slider and sets that Correct to 3. Any later change clears the mark and puts that
 * Correct back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtSlider4 : MonoBehaviour
{
    public Slider slider;
    public PlayerScript player;
    public float minValue;
    public float maxValue = 10f;
    public float YourAnswer;
    public float Correct;
    public ArtSlider art2;
    public float Checked;

    void Start()
    {
        slider.onValueChanged.AddListener(CheckSliderValue);
    }
    void CheckSliderValue(float value)
    {
        if (art2.Correct > 0)
        {
            YourAnswer = value;

            if (Checked == 0f) {if (YourAnswer == player.ANum4){Correct = 1f;art2.Correct = 3f;Checked = 1f;}} 
            else {Correct = 0f;art2.Correct = 1f;Checked = 0f;}
        }
    }
}
