/*
 * Shows this slider's value and both target numbers, and tells ns2 through OtherSlider whether
 * this slider matches player.RandomNumber, which NumberSlider2 needs before it can finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberSlider : MonoBehaviour
{
    public Slider slider;
    public float minValue = 100f;
    public float maxValue = 150f;
    public PlayerScript player;
    public Text NumberText;
    public Text RightAnswer;
    public float YourAnswer;
    public NumberSlider2 ns2;

    void Start()
    {
        slider.onValueChanged.AddListener(CheckSliderValue);
    }

    void CheckSliderValue(float value)
    {
        YourAnswer = value;
        NumberText.text = value.ToString();
        RightAnswer.text = player.RandomNumber.ToString() + "&" + player.RandomNumber2.ToString();
        // Exact float equality, so the slider must land exactly on the number, not just near it.
        if (YourAnswer == player.RandomNumber)
        {
            ns2.OtherSlider = 1;
        }
        else
        {
            ns2.OtherSlider = 0;
        }
    }
}
