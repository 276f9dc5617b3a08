/*
 * When a Player-tagged collider enters, moves the objects named Player and MainCamera to one of
 * three fixed points, chosen by specialTeleportValue and the item selected in gc.
 */
using UnityEngine;

public class TeleportTrigger : MonoBehaviour
{
    public GameControllerScript gc;
    public float specialTeleportValue;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The destination depends on whether the selected item in gc is 31, the rusty knife.
            bool knifeNotSelected = gc.item[gc.itemSelected] != 31;
            Vector3 teleportPosition;

            // The first point is used only when the value is exactly 1 and the knife is not
            // selected. Selecting the knife always picks the third point.
            if (specialTeleportValue == 1 && knifeNotSelected)
            {
                teleportPosition = new Vector3(-317f, 0.8f, 1177f); 
            }
            else
            {
                teleportPosition = knifeNotSelected ? new Vector3(-702.6f, 0.8f, 1481.7f) : new Vector3(-678.6f, 0.8f, 1501.7f);
            }

            // Looks objects up by name rather than using the collider that entered.
            GameObject playerObject = GameObject.Find("Player");
            GameObject cameraObject = GameObject.Find("MainCamera");

            if (playerObject != null)
            {
                playerObject.transform.position = teleportPosition;
            }
            if (cameraObject != null)
            {
                cameraObject.transform.position = teleportPosition;
            }
        }
    }
}
