/*
 * Subscribes a listener to the slider's value changes at Start. The listener assigns
 * gc.PhontyTimer only to its own local parameter.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhontyTimer : MonoBehaviour
{
    public Slider slider;
    public PlayerScript player;
    public float minValue;
    public float maxValue = 120f;
    public Text NumberText;
    public Text RightAnswer;
    public float YourAnswer;
    public NumberSlider2 ns2;
    public GameControllerScript gc;
    void Start()
    {
        slider.onValueChanged.AddListener(CheckSliderValue);
    }

    void CheckSliderValue(float value)
    {
    value = gc.PhontyTimer;
    }
}
