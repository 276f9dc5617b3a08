/*
 * Closes the assigned screen 0.51 seconds after a click. The click comes from a UI Button on the
 * same object, or, when there is none, from mouse events on its collider.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BackButtonScript : MonoBehaviour
{
    public GameObject screen;

    bool isMouseOver = false;
    bool isMouseDown = false;

    void Start()
    {
        // Add a listener programmatically if using Button component
        if (GetComponent<Button>() != null)
        {
            GetComponent<Button>().onClick.AddListener(OnButtonClick);
        }
        else if (GetComponent<Collider>() != null)
        {
            // Handled by OnMouseEnter, OnMouseExit, OnMouseDown, OnMouseUp
        }
        else
        {
            Debug.LogWarning("BackButtonScript: No Button or Collider found on " + gameObject.name + ". Cannot add listener.");
        }
    }

    void OnMouseEnter()
    {
        isMouseOver = true;
    }

    void OnMouseExit()
    {
        isMouseOver = false;
    }

    void OnMouseDown()
    {
        isMouseDown = true;
    }

    void OnMouseUp()
    {
        // A click counts only when the press began on this collider and the release comes while
        // the pointer is still over it; dragging off before release cancels it.
        if (isMouseOver && isMouseDown)
        {
            StartCoroutine(CloseScreenDelayed());
        }
        isMouseDown = false;
    }

    void OnButtonClick()
    {
        StartCoroutine(CloseScreenDelayed());
    }

    void CloseScreen()
    {
        // A missing screen is only reported when a close is attempted, not at startup.
        if (screen != null)
        {
            screen.SetActive(false);
        }
        else
        {
            Debug.LogError("BackButtonScript: Screen GameObject is not assigned!");
        }
    }

    IEnumerator CloseScreenDelayed()
    {
        yield return new WaitForSeconds(0.51f);
        CloseScreen();
    }
}
