/*
 * Opens an external web link when the object is clicked, unless the pointer is over a UI element.
 * Two inspector flags choose which of the two configured links opens. OnMouseDown checks the flags
 * and calls one of two helpers, and each helper rejects an empty link before passing it to
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenSiteButton : MonoBehaviour
{
    [Header("Cube Type")]
    [Tooltip("Check if this cube should open Discord")]
    public bool discordCube;
    
    [Tooltip("Check if this cube should open YouTube")]
    public bool youtubeCube;

    [Header("Link Settings")]
    public string discordInviteLink = "https://discord.com/invite/EXAMPLE";
    public string youtubeLink = "https://www.youtube.com/@ExampleChannel";

    /// <summary>
    /// Unity calls this when the object's collider is clicked, so the object needs a collider for
    /// the click to arrive here.
    /// </summary>
    void OnMouseDown()
    {
        // Ignore clicks on UI elements
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        // Check which cube type this is
        if (discordCube && youtubeCube)
        {
            // Having both flags set counts as a misconfiguration: no link is preferred, a warning
            // is logged and nothing opens.
            Debug.LogWarning("Both Discord and YouTube are checked! Cube will do nothing.");
            return;
        }

        if (discordCube)
        {
            OpenDiscordLink();
        }
        else if (youtubeCube)
        {
            OpenYouTubeLink();
        }
        // If neither is checked, do nothing (no warning needed)
    }

    private void OpenDiscordLink()
    {
        // A null or empty link logs an error and returns, so OpenURL is never reached with nothing
        // to open.
        if (string.IsNullOrEmpty(discordInviteLink))
        {
            Debug.LogError("Discord invite link is not set!");
            return;
        }

        Application.OpenURL(discordInviteLink);
        Debug.Log("Opening Discord link: " + discordInviteLink);
    }

    private void OpenYouTubeLink()
    {
        if (string.IsNullOrEmpty(youtubeLink))
        {
            Debug.LogError("YouTube link is not set!");
            return;
        }

        Application.OpenURL(youtubeLink);
        Debug.Log("Opening YouTube link: " + youtubeLink);
    }
}
