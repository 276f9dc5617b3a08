using UnityEngine;
using UnityEngine.SceneManagement;

public class WarningScreenScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Any key or mouse button pressed this frame returns to OutsideMenu.
        if (Input.anyKeyDown)
        {
            SceneManager.LoadScene("OutsideMenu");
        }
    }
}
