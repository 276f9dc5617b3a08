using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class YouWonScript : MonoBehaviour
{
    private float delay;
    void Start()
    {
       // Seconds until the application quits: 300 is five minutes unless Escape loads the menu
       // first.
       delay = 300;
       UnlockMouse();
    }

    void Update()
    {
        // Reapplied every frame, so a lock set elsewhere cannot persist on this screen.
        UnlockMouse();
        if (Input.GetKeyDown(KeyCode.Escape)){
            LoadOutsideMenu();
        } 
        delay -= Time.deltaTime; // Decrease the delay over time
        if (delay <= 0)
        {
            Application.Quit();
        }        
    }
    // Unlock and show the cursor
    void UnlockMouse()
    {
        Cursor.lockState = CursorLockMode.None; // Unlock the cursor
        Cursor.visible = true; // Make the cursor visible
    }

        void LoadOutsideMenu()
    {
        SceneManager.LoadScene("OutsideMenu");
    }
}
