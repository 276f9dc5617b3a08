/*
 * At Start, keeps one randomly chosen object named Pickup_Key and destroys the rest. Each frame it
 * then reacts to the game controller: spoopMode hides LOCKED. Reaching 15 notebooks shows
 * FlashArmyLOL and KeyManager, and shows NoriGood in place of NoriEvil for 4 seconds while Baldi's
 * NoriStop is set.
 */
using UnityEngine;

public class RemovePickUpKeys : MonoBehaviour
{
    private GameControllerScript gc;
    private BaldiScript bs;
    private GameObject keyToKeep; public GameObject KeyManager; public GameObject NoriGood; public GameObject NoriEvil;
    public GameObject FlashArmyLOL; public GameObject LOCKED; public float Clock;

    void Start()
    {
        gc = FindObjectOfType<GameControllerScript>();
        bs = FindObjectOfType<BaldiScript>();
        GameObject[] allGameObjects = FindObjectsOfType<GameObject>();
        // Filters by exact name, so renamed copies are neither kept nor destroyed.
        allGameObjects = System.Array.FindAll(allGameObjects, key => key.name == "Pickup_Key");

        if (allGameObjects.Length > 1)
        {
            // Example: with 3 keys, a random index from 0 to 2 is kept and the other two are
            // destroyed.
            int randomIndex = Random.Range(0, allGameObjects.Length);
            keyToKeep = allGameObjects[randomIndex];

            for (int i = 0; i < allGameObjects.Length; i++)
            {
                if (i != randomIndex)
                {
                    Destroy(allGameObjects[i]);
                }
            }
        }
        else if (allGameObjects.Length == 1)
        {
            keyToKeep = allGameObjects[0];
        }
    }

    void Update()
    {
        if (gc.spoopMode)
        {
            LOCKED.SetActive(false);
        }
        if (gc.notebooks == 15)
        {
            FlashArmyLOL.SetActive(true);
            NoriGood.SetActive(true);
            NoriEvil.SetActive(false);
            // Set true every frame and cleared once Clock passes 4, so from then on it ends each
            // frame false and NoriEvil is shown.
            bs.NoriStop = true;
            Clock += 1f * Time.deltaTime;
            if (Clock > 4f)
            {
                bs.NoriStop = false;
                NoriGood.SetActive(false);
                NoriEvil.SetActive(true);
            }
        }
        if (gc != null && keyToKeep != null)
        {
            // KeyManager is switched only when a key was kept; if there were none, it is left as
            // it was.
            if (gc.notebooks >= 15)
            {
                KeyManager.SetActive(true);
                return;
            }
            KeyManager.SetActive(false);
        }
    }
}
