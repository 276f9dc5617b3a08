/*
 * Thins out scene objects once at Start. It picks a random target of 100 to 200 and destroys
 * random pickups until no more remain than that. It then keeps only one object whose name contains
 * Teleporter, and between one and five objects named ConveyorBeltSpawn. Each pass scans active
 * GameObjects by name. Entries leave the lists as soon as Destroy is called, so the counts stay
 * accurate even though destruction is deferred to the end of the frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickupManager : MonoBehaviour
{
    private float itemsToKeep;

    void Start()
    {
        // The float overload of Random.Range includes both ends, so after rounding the target is a
        // whole number from 100 to 200.
        itemsToKeep = Mathf.RoundToInt(Random.Range(100f, 200f));
        ManagePickups();
        ManageTeleporters();
        ManageConveyorBelts();
    }

    void ManagePickups()
    {
        List<GameObject> allPickups = new List<GameObject>();

        GameObject[] sceneObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject obj in sceneObjects)
        {
            // Pickup_Key and Pickup_AlbertParts are excluded by exact name, so they are never
            // candidates for removal.
            if (obj != null && obj.name.StartsWith("Pickup_") && !obj.name.Equals("Pickup_Key") && !obj.name.Equals("Pickup_AlbertParts"))
            {
                allPickups.Add(obj);
            }
        }

        while (allPickups.Count > itemsToKeep)
        {
            // Removing a random index on each pass leaves a uniformly random subset. For example,
            // 250 pickups with a target of 180 means 70 are destroyed.
            int randomIndex = Random.Range(0, allPickups.Count);
            Destroy(allPickups[randomIndex]);
            allPickups.RemoveAt(randomIndex);
        }

        Debug.Log("Remaining pickups: " + allPickups.Count);
    }

    void ManageTeleporters()
    {
        List<GameObject> teleporters = new List<GameObject>();

        GameObject[] sceneObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject obj in sceneObjects)
        {
            if (obj != null && obj.name.Contains("Teleporter"))
            {
                teleporters.Add(obj);
            }
        }

        if (teleporters.Count > 1)
        {
            // The survivor is whichever match FindObjectsOfType returned first, and that order is
            // not guaranteed.
            GameObject keptTeleporter = teleporters[0];
            teleporters.RemoveAt(0);

            foreach (GameObject teleporter in teleporters)
            {
                Destroy(teleporter);
            }

            Debug.Log("Kept one Teleporter: " + keptTeleporter.name);
        }
        else if (teleporters.Count == 1)
        {
            Debug.Log("Only one Teleporter exists, no destruction needed.");
        }
        else
        {
            Debug.LogWarning("No Teleporters found in the scene.");
        }
    }

    void ManageConveyorBelts()
    {
        List<GameObject> conveyorBelts = new List<GameObject>();

        GameObject[] sceneObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject obj in sceneObjects)
        {
            if (obj != null && obj.name.Equals("ConveyorBeltSpawn"))
            {
                conveyorBelts.Add(obj);
            }
        }

        // The integer overload excludes the upper bound, so keepCount is 1 to 5. If fewer belts
        // exist, none are destroyed.
        int keepCount = Random.Range(1, 6);
        Debug.Log("Random number of ConveyorBeltSpawn objects to keep: " + keepCount);

        while (conveyorBelts.Count > keepCount)
        {
            int randomIndex = Random.Range(0, conveyorBelts.Count);
            Destroy(conveyorBelts[randomIndex]);
            conveyorBelts.RemoveAt(randomIndex);
        }

        Debug.Log("Remaining ConveyorBeltSpawn objects: " + conveyorBelts.Count);
    }
}
