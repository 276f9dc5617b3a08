/*
 * Moves every other RectTransform in the scene around its own starting spot on a shared circle,
 * keeping each one's offset from a reference rect. Start records those offsets once; Update places
 * every element at the reference position plus its offset plus a point on the circle.
 */
using UnityEngine;

public class CircularMotion : MonoBehaviour
{
    public float radius = 10f;
    public float speed = 1f;
    private RectTransform[] rectTransforms;
    private Vector3[] originalPositions;
    private Vector3[] relativeOffsets;
    public RectTransform referenceRect;

    void Start()
    {
        // This also picks up this object's own RectTransform and the reference rect, which Update
        // skips.
        rectTransforms = FindObjectsOfType<RectTransform>();
        originalPositions = new Vector3[rectTransforms.Length];
        relativeOffsets = new Vector3[rectTransforms.Length];

        if (referenceRect == null)
        {
            Debug.LogError("Reference RectTransform not assigned!");
            // The arrays are already allocated at this point, but disabling the component stops
            // Update from ever reading them.
            enabled = false;
            return;
        }

        for (int i = 0; i < rectTransforms.Length; i++)
        {
            originalPositions[i] = rectTransforms[i].anchoredPosition;
            relativeOffsets[i] = rectTransforms[i].anchoredPosition - referenceRect.anchoredPosition;
        }
    }

    void Update()
    {
        // Speed counts turns per second: at speed 1 the angle grows by 2π each second, so every
        // element completes one circle per second.
        float angle = Time.time * speed * 2 * Mathf.PI;

        for (int i = 0; i < rectTransforms.Length; i++)
        {
            if (rectTransforms[i] != GetComponent<RectTransform>() && rectTransforms[i] != referenceRect)
            {
                Vector3 referencePosition = referenceRect.anchoredPosition;
                Vector3 relativeOffset = relativeOffsets[i];
                // Every element uses the same angle, so they all move in step. With radius 10, x
                // swings between offset − 10 and offset + 10 relative to the reference.
                float x = referencePosition.x + relativeOffset.x + radius * Mathf.Cos(angle);
                float y = referencePosition.y + relativeOffset.y + radius * Mathf.Sin(angle);
                rectTransforms[i].anchoredPosition = new Vector2(x, y);
            }
        }
    }
}
