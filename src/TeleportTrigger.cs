using UnityEngine;

public class TeleportTrigger : MonoBehaviour
{
    public GameControllerScript gc;
    public float specialTeleportValue;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The destination depends on whether the selected item in gc is 31.
            bool isInSecretRoom = gc.item[gc.itemSelected] != 31;
            Vector3 teleportPosition;

            // This is an exact float comparison, so specialTeleportValue must be set to exactly 1.
            if (specialTeleportValue == 1 && isInSecretRoom)
            {
                teleportPosition = new Vector3(-317f, 0.8f, 1177f); 
            }
            else
            {
                teleportPosition = isInSecretRoom ? new Vector3(-702.6f, 0.8f, 1481.7f) : new Vector3(-678.6f, 0.8f, 1501.7f);
            }

            // Moves the objects named "Player" and "MainCamera", not the collider that entered,
            // and puts both at the same point.
            GameObject targetObject1 = GameObject.Find("Player");
            GameObject targetObject2 = GameObject.Find("MainCamera");

            if (targetObject1 != null)
            {
                targetObject1.transform.position = teleportPosition;
            }
            if (targetObject2 != null)
            {
                targetObject2.transform.position = teleportPosition;
            }
        }
    }
}
