/*
 * Shows the door's remaining lock time in whole seconds, or blank text once the lock has run out.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetentionTextScript : MonoBehaviour
{
    public DoorScript door;
    Text text;

    void Start()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        if (door.lockTime > 0)
        {
            // Rounding up means 0.2 seconds left still shows as 1.
            text.text = " \n" + Mathf.CeilToInt(door.lockTime) + " seconds ";
        }
        else
        {
            text.text = string.Empty;
        }
    }
}
