/*
 * Checks this slider against ANum5 on each change, with the same mark-then-clear handling as the
 * second to fourth art sliders. It loads the "Results Art" scene when that match arrives while
 * those three sliders are already marked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ArtSlider5 : MonoBehaviour
{
    public Slider slider;
    public PlayerScript player;
    public float minValue;
    public float maxValue = 10f;
    public float YourAnswer;
    public float Correct;
    public ArtSlider art2;
    public float Checked;
    public ArtSlider2 art02;
    public ArtSlider3 art03;
    public ArtSlider4 art04;

    void Start()
    {
        // Ensure the slider listens for changes
        slider.onValueChanged.AddListener(CheckSliderValue);
        
        // Log the initial value
        Debug.Log("Slider initial value: " + slider.value);
    }

    void CheckSliderValue(float value)
    {
        Debug.Log("Slider value changed to: " + value);
        
        if (art2.Correct > 0)
        {
            YourAnswer = value;
            
            if (Checked == 0f) {
                if (YourAnswer == player.ANum5) {
                    Correct = 1f;
                    // The scene loads only from this handler, so the fifth slider must be matched
                    // last; matching it first and the others later loads nothing.
                    if (art02.Correct > 0 && art03.Correct > 0 && art04.Correct > 0 && Correct > 0) {
                        SceneManager.LoadScene("Results Art");
                    }
                    art2.Correct = 3f;
                    Checked = 1f;
                } 
            } else {
                Correct = 0f;
                art2.Correct = 1f;
                Checked = 0f;
            }
        }
    }
}
