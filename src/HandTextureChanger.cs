using UnityEngine;
using System.Collections;

/// <summary>
/// While item 17 is selected, this swaps the hand image for a custom sprite and plays a frame
/// animation on right click.
/// </summary>
public class HandTextureChanger : MonoBehaviour
{
    // Assign your new hand texture in the Unity Editor
    public Sprite newHandTexture;

    // Assign your animation textures in the Unity Editor
    public Sprite[] animationTextures;

    private GameControllerScript gc;
    private bool isAnimating = false;
    private int animationFrameIndex = 0;
    private Coroutine animationRoutine;

    private void Start()
    {
        // Find the GameControllerScript in the scene
        gc = FindObjectOfType<GameControllerScript>();
        if (gc == null)
        {
            Debug.LogWarning("GameControllerScript not found.");
        }
    }

    private void LateUpdate()
    {
        // Ensure the GameControllerScript is initialized
        if (gc == null || gc.Hand == null || gc.item == null || gc.item.Length <= gc.itemSelected)
            return;

        // Keep playing the animation if it is active
        if (isAnimating)
        {
            // Runs in LateUpdate, after every Update, so the layout and current frame are
            // reapplied over any changes made to the hand earlier in the frame.
            MaintainAnimationState();

            // A right click restarts the animation only once the frame index reaches 19. At 0.035
            // s per frame that is after about 0.67 s.
            if (Input.GetMouseButtonDown(1) && animationFrameIndex >= 19)
            {
                if (animationRoutine != null)
                {
                    StopCoroutine(animationRoutine);
                }
                animationRoutine = StartCoroutine(PlayAnimation());
                return;
            }
        }
        else
        {
            // Check if the selected item is the one we want to change
            if (gc.item[gc.itemSelected] == 17)
            {
                if (Input.GetMouseButtonDown(1))
                {
                    animationRoutine = StartCoroutine(PlayAnimation());
                    return;
                }

                // Reapplied every frame while item 17 is held and no animation runs, overriding
                // whatever layout the hand had.
                ApplyCustomTextureAndProperties();
            }
        }
    }

    private void ApplyCustomTextureAndProperties()
    {
        // Get the RawImage component of the Hand
        UnityEngine.UI.RawImage rawImage = gc.Hand.GetComponent<UnityEngine.UI.RawImage>();
        if (rawImage != null)
        {
            // Change the texture
            rawImage.texture = newHandTexture.texture;

            // Manually set the RawImage properties
            gc.Hand.transform.localPosition = new Vector3(0f, 0f, 0f); // Replace with your desired Position values
            gc.Hand.rectTransform.sizeDelta = new Vector2(200f, 100f); // Replace with your desired Size values

            // Set potential default scale issues
            gc.Hand.transform.localScale = new Vector3(4f, 4f, 0f); // Override scale
        }
    }

    private void MaintainAnimationState()
    {
        // Ensure the RawImage properties remain unchanged during the animation
        UnityEngine.UI.RawImage rawImage = gc.Hand.GetComponent<UnityEngine.UI.RawImage>();
        if (rawImage != null)
        {
            gc.Hand.transform.localPosition = new Vector3(0f, 0f, 0f); // Replace with your desired Position values
            gc.Hand.rectTransform.sizeDelta = new Vector2(200f, 100f); // Replace with your desired Size values

            // Set potential default scale issues
            gc.Hand.transform.localScale = new Vector3(4f, 4f, 0f); // Override scale

            // Play the animation frame
            if (animationFrameIndex < animationTextures.Length)
            {
                rawImage.texture = animationTextures[animationFrameIndex].texture;
            }
        }
    }

    private IEnumerator PlayAnimation()
    {
        isAnimating = true;

        // With no RawImage or no frames, isAnimating drops back to false at once and nothing
        // changes.
        UnityEngine.UI.RawImage rawImage = gc.Hand.GetComponent<UnityEngine.UI.RawImage>();
        if (rawImage != null && animationTextures.Length > 0)
        {
            animationFrameIndex = 0;

            // Loop through each texture in the list
            while (animationFrameIndex < animationTextures.Length)
            {
                // Replace with your desired Position values
                gc.Hand.transform.localPosition = new Vector3(0f, 0f, 0f);

                // Each frame lasts 0.035 s of scaled time; 20 frames take 0.7 s.
                yield return new WaitForSeconds(0.035f);
                animationFrameIndex++;
            }

            // Set the final texture
            rawImage.texture = newHandTexture.texture;

            // Keep the final texture and manually set RawImage properties
            gc.Hand.transform.localPosition = new Vector3(0f, 0f, 0f); // Replace with your desired Position values
            gc.Hand.rectTransform.sizeDelta = new Vector2(200f, 100f); // Replace with your desired Size values
        }

        // Cleared only at the end, so LateUpdate keeps driving frames until the last one has
        // shown.
        isAnimating = false;
    }
}
