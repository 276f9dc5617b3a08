/*
 * Activates target within 7 units of player and deactivates it beyond 11. In between its state is
 * kept, which avoids flicker at a single boundary.
 */
using UnityEngine;

public class ToggleVisibility : MonoBehaviour
{
    public GameObject player;
    public GameObject target;

    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(player.transform.position, target.transform.position);
        Debug.Log("Distance: " + distance);
        if(distance < 7f)
        {
            target.SetActive(true);
        }
        if(distance > 11f)
        {
            target.SetActive(false);
        }
    }
}
