using UnityEngine;
using UnityEngine.UI;

public class SpecialEndingAnimationScript : MonoBehaviour
{
    public float rotationSpeed = 40f;
    public bool changeTextColor; 
    public Text textComponent; 
    public float Minus;
    
    private float currentAngle;
    private bool rotatingForward = true;
    private Color[] colors = { Color.white, Color.red, Color.green, }; 
    private float colorChangeTimer;
    private int currentColorIndex;

    void Start()
    {
        
    }

    void Update()
    {
        
        // Degrees per second scaled by frame time: at the default 40 and 60 fps, about 0.67
        // degrees per frame.
        float rotationStep = rotationSpeed * Time.deltaTime;

        
        if (rotatingForward)
        {
            currentAngle += rotationStep;
            // With Minus at 0 the angle swings between -10 and 10, one 20 degree sweep every 0.5 s
            // at speed 40. A nonzero Minus shifts both turn points down; Minus 2 snaps to 8 and
            // -12.
            if (currentAngle >= 10)
            {
                currentAngle = 10 - Minus;
                rotatingForward = false;
            }
        }
        else
        {
            currentAngle -= rotationStep;
            if (currentAngle <= -10)
            {
                currentAngle = -10 - Minus;
                rotatingForward = true;
            }
        }

        // Apply the rotation to the object
        transform.rotation = Quaternion.Euler(currentAngle, currentAngle, 0f);

        // Check for text color change
        if (changeTextColor && textComponent != null)
        {
            // Update the color change timer
            colorChangeTimer += Time.deltaTime;

            // Check if it's time to change the color
            if (colorChangeTimer >= 0.1f)
            {
                // Reset the color change timer
                colorChangeTimer = 0f;

                // Move to the next color in the array
                currentColorIndex = (currentColorIndex + 1) % colors.Length;

                // Set the text color
                textComponent.color = colors[currentColorIndex];
            }
        }
    }
}
