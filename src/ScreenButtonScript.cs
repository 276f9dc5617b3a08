/*
 * Makes a clickable object light up on hover and turn red on press, playing the optional sounds.
 * It activates targetGameObject half a second after a click that ends over it. It adds its own
 * AudioSource at start and keeps the material's starting color to restore later.
 */
using System.Collections;
using UnityEngine;

public class ScreenButtonScript : MonoBehaviour
{
    private Renderer cubeRenderer;
    private Color originalColor;
    public AudioClip hoverSound;
    public AudioClip clickSound;
    private AudioSource audioSource;
    public GameObject targetGameObject;

    private bool isMouseOver;
    private bool isMouseDown;

    void Start()
    {
        cubeRenderer = GetComponent<Renderer>();
        originalColor = cubeRenderer.material.color;
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    void OnMouseEnter()
    {
        isMouseOver = true;
        cubeRenderer.material.color = new Color(3f, 3f, 1.5f);
        if (hoverSound != null)
        {
            audioSource.PlayOneShot(hoverSound);
        }
    }

    void OnMouseExit()
    {
        isMouseOver = false;
        cubeRenderer.material.color = originalColor;
    }

    void OnMouseDown()
    {
        isMouseDown = true;
        cubeRenderer.material.color = Color.red;
        if (clickSound != null)
        {
            audioSource.PlayOneShot(clickSound);
        }
        ScreenButtonPressed();
    }

    void OnMouseUp()
    {
        // Releasing away from the object, or having no target assigned, skips the activation.
        if (isMouseOver && isMouseDown && targetGameObject != null)
        {
            StartCoroutine(ActivateDelayed());
        }
        isMouseDown = false;
        // If the pointer is still over the object it gets a softer yellow than the hover tint;
        // otherwise the starting color returns.
        cubeRenderer.material.color = isMouseOver ? new Color(1f, 1f, 0.5f) : originalColor;
    }

    public void ScreenButtonPressed()
    {
        Debug.Log("Screen Button Pressed!");
    }

    IEnumerator ActivateDelayed()
    {
        yield return new WaitForSeconds(0.5f);
        targetGameObject.SetActive(true);
    }
}
