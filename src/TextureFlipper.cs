using System.Collections;
using UnityEngine;

public class TextureFlipper : MonoBehaviour
{
    public Renderer targetRenderer; // Assign the renderer in the Inspector
    public Texture2D[] frames;     // All frames of the animation
    public float frameDuration = 0.25f; // Time between frames in seconds
    private int currentFrame;

    void Start()
    {
        // Disabling here also keeps the modulo below from dividing by a zero frame count.
        if (targetRenderer == null || frames.Length == 0)
        {
            Debug.LogError("Renderer or texture frames not assigned.");
            enabled = false; // Disable script if something is missing
            return;
        }

        StartCoroutine(AnimateTextures());
    }

    private IEnumerator AnimateTextures()
    {
        while (true)
        {
            // Reading .material gives this renderer its own material copy, so other objects
            // sharing the material do not flip.
            targetRenderer.material.mainTexture = frames[currentFrame]; // Set texture
            currentFrame = (currentFrame + 1) % frames.Length;          // Loop back to the first frame
            yield return new WaitForSeconds(frameDuration);             // Wait for the next frame
        }
    }
}
