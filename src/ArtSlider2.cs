/*
 * On each slider change, and only while the first art slider's Correct is above zero, a match with
 * ANum2 marks this slider and sets that Correct to 3. The next change after a match clears both,
 * for example ANum2 = 4: moving to 4 marks it and moving to 5 clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtSlider2 : MonoBehaviour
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

            if (Checked == 0f) {
                if (YourAnswer == player.ANum2){
                art2.Correct = 3f;
                Correct = 1f;
                Checked = 1f;}
            } else {Correct = 0f;art2.Correct = 1f;Checked = 0f;}
        }
    }
}
