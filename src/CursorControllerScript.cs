/*
 * Exposes a pair of public methods that lock and hide the cursor or free and show it.
 */
using UnityEngine;

public class CursorControllerScript : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
    }

    public void LockCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void UnlockCursor()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

}
