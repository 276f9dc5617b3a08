/*
 * Second slider of the pair: it loads Results2 when its value equals player.RandomNumber2 while
 * the first slider has set OtherSlider to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NumberSlider2 : MonoBehaviour
{
    public Slider slider;
    public float minValue = 100f;
    public float maxValue = 150f;
    public PlayerScript player;
    public Text NumberText;
    public float YourAnswer;
    public float OtherSlider;

    void Start()
    {
        slider.onValueChanged.AddListener(CheckSliderValue);
    }

    void CheckSliderValue(float value)
    {
        YourAnswer = value;
        NumberText.text = value.ToString();
        // Checked only when this slider changes, so if the first slider becomes correct
        // afterwards, nothing loads until this one moves again.
        if (YourAnswer == player.RandomNumber2 && OtherSlider == 1)
        {
            SceneManager.LoadScene("Results2");
        }
    }
}
