/*
 * Opens and closes a set of lock and door objects by polling the game controller's progress and
 * the math game's problem counter every frame. When the notebook count reaches 20, it moves
 * several characters, found by name, to one distant point and removes their navigation agents. It
 * then runs a timer that starts the chase music after 8 seconds and swaps the doors after 15.
 * Locked1 to Locked3 start active and are only ever switched off here; FinalChaseLock is held
 * active until the timer reaches 15.
 */
using UnityEngine;
using UnityEngine.AI;

public class LanguageDoorBehavior : MonoBehaviour
{
    public GameObject Locked1;
    public GameObject Locked2;
    public GameObject Locked3;
    public GameObject FinalChaseLock;
    /// <summary>
    /// Seconds counted since the notebook count reached 20. It only advances while the count stays
    /// at 20, and Start resets it to zero.
    /// </summary>
    public float Clock;
    public GameControllerScript gc;
    public GameObject NiceSilinda;
    public MathGameScript mgs;
    public GameObject Numbers;
    private bool teleported = false; // Ensure teleportation happens only once
    public GameObject FCMusic;
    public GameObject FCDoor;
    public GameObject NFCDoor;

    void Start()
    {
        Clock = 0;
        Locked1.SetActive(true);
        Locked2.SetActive(true);
        Locked3.SetActive(true);
        Numbers.SetActive(false);
    }

    void Update()
    {

        // The teleported flag limits this to the first frame at 20 notebooks, since each call
        // scans every object in the scene.
        if (gc.notebooks == 20 && !teleported)
        {
            // Teleport characters & remove NavMeshAgent
            TeleportAndRemoveNav("Principal of the Thing", new Vector3(5600f, 200f, 150f));
            TeleportAndRemoveNav("Sweep", new Vector3(5600f, 200f, 150f));
            TeleportAndRemoveNav("Sam", new Vector3(5600f, 200f, 150f));
            TeleportAndRemoveNav("Sweep", new Vector3(5600f, 200f, 150f));
            TeleportAndRemoveNav("Flasic", new Vector3(5600f, 200f, 150f));
            TeleportAndRemoveNav("Phonty", new Vector3(5600f, 200f, 150f));

            teleported = true; // Ensure this block runs only once
        }
        // Numbers is visible while mgs.problem is below 4 and hidden once it exceeds 3.
        if (mgs.problem < 4)
        {
            Numbers.SetActive(true);
        }
        if (mgs.problem > 3)
        {
            Numbers.SetActive(false);
        }
        if (gc.spoopMode)
        {
            Locked1.SetActive(false);
            NiceSilinda.SetActive(false);
        }
        // Nothing in this class re-enables these two locks, so they stay open after 19; the 20
        // branch disables them again once Clock passes 15.
        if (gc.notebooks == 19)
        {
            Locked2.SetActive(false);
            Locked3.SetActive(false);
        }
        if (gc.notebooks == 20)
        {
            // Clock adds real frame time, so 60 frames of 1/60 s add 1.0.
            Clock = Clock + 1f * Time.deltaTime;
            if (Clock > 15)
            {
                Locked3.SetActive(false);
                Locked2.SetActive(false);
                Locked1.SetActive(false);
                FinalChaseLock.SetActive(false);
                NFCDoor.SetActive(false);
                FCDoor.SetActive(true);
            }
            // The music starts at 8 s, before the doors open at 15 s. The null check lets the
            // music object be left unassigned.
            if (Clock > 8)
            {
                if (FCMusic != null)
                {
                    FCMusic.SetActive(true);
                }
            }
            // At exactly 15 the else branch applies, so the lock turns off at 15, while the door
            // swap above needs Clock above 15.
            if (Clock < 15)
            {
                FinalChaseLock.SetActive(true);
            }
            else
            {
                FinalChaseLock.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Matches by case-insensitive substring and acts on every match, not just the first. For
    /// example, "Sam" also catches an object named "Samples".
    /// </summary>
    void TeleportAndRemoveNav(string nameSubstring, Vector3 newPosition)
    {
        GameObject[] objects = Object.FindObjectsOfType<GameObject>();

        foreach (GameObject obj in objects)
        {
            if (obj.name.ToLower().Contains(nameSubstring.ToLower())) // Case-insensitive search
            {
                obj.transform.position = newPosition; // Move the object

                // Properly destroy the NavMeshAgent
                NavMeshAgent agent = obj.GetComponent<NavMeshAgent>();
                if (agent != null)
                {
                    agent.enabled = false; // Off at once, so it can't move the object back this frame
                    Object.Destroy(agent); // Unity's proper way of destroying components
                    Debug.Log("Removed NavMeshAgent from: " + obj.name);
                }

                Debug.Log($"Teleported {obj.name} to {newPosition}");
            }
        }
    }
}
