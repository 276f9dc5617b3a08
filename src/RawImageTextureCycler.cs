/*
 * Shows the array's textures on a RawImage in order, one every interval seconds, looping forever.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RawImageTextureCycler : MonoBehaviour
{
    public RawImage targetImage;
    public Texture[] textures;
    public float interval = 0.1f;

    private int currentIndex = 0;

    void Start()
    {
        // With no textures or no target, the coroutine never starts, so the index below is never
        // out of range.
        if (textures.Length == 0 || targetImage == null)
            return;

        StartCoroutine(CycleTextures());
    }

    IEnumerator CycleTextures()
    {
        while (true)
        {
            targetImage.texture = textures[currentIndex];
            // Wraps back to 0: with 3 textures the order is 0, 1, 2, 0.
            currentIndex = (currentIndex + 1) % textures.Length;
            yield return new WaitForSeconds(interval);
        }
    }
}
