/*
 * Each frame shows the slider value and the five numbers ANum1 to ANum5 joined by "&". It sets
 * Correct and Checked when the value equals ANum1 and clears both when it does not. The other art
 * sliders read this Correct to gate their own checks and overwrite it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtSlider : MonoBehaviour
{
    public Slider slider;
    public PlayerScript player;
    public float minValue;
    public float maxValue = 10f;
    public Text NumberText;
    public Text RightAnswer;
    public float YourAnswer;
    public float Correct;
    public float Checked;
    
    void Start()
    {
        CheckSliderValue(slider.value);
    }

    
    
    void Update()
    {
        CheckSliderValue(slider.value);
    }

    void CheckSliderValue(float value)
    {
        YourAnswer = value;
        NumberText.text = value.ToString();
        RightAnswer.text = player.ANum1.ToString()+ "&" +player.ANum2.ToString()+ "&" +player.ANum3.ToString()+ "&" +player.ANum4.ToString()+ "&" +player.ANum5.ToString();

        if (YourAnswer == player.ANum1){if (Checked == 0f) {Correct = 1f; Checked = 1f;}} 
        else {Correct = 0f;Checked = 0f;}
    }
}
