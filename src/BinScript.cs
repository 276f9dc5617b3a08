using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds item ids. E takes the oldest one out, and a right click deposits the held item.
/// </summary>
public class BinScript : MonoBehaviour
{
    public List<int> storage = new List<int>(); // Items stored in the bin
    public GameControllerScript gc; // Game controller for inventory operations
    public Transform player; // The player object
    public AudioClip retrieveAudio; // Sound for retrieving items
    public AudioClip interactAudio; // Sound for placing items
    

    private AudioSource audioSource; // Audio source component
    private Camera mainCamera; // Reference to the player's camera
    private float interactionDistance = 10f; // Interaction distance for the bin
    private bool itemsGenerated = false;
    public static bool rightClickOnBin;

    private void Start()
    {
        // Get the AudioSource component attached to the GameObject
        audioSource = GetComponent<AudioSource>();

        // If no AudioSource is found, add one
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // Automatically assign the main camera
        mainCamera = Camera.main;

        if (mainCamera == null)
        {
            Debug.LogError("MainCamera not found!");
        }
    }

    private void Update()
    {
        // Both must be set in the inspector. Until they are, nothing runs and the warning repeats
        // every frame.
        if (player == null || gc == null)
        {
            Debug.LogWarning("Player or GameControllerScript is not assigned!");
            return;
        }

        // Generate random items only once when the script runs for the first time
        if (!itemsGenerated)
        {
            // Filled on the first Update that passes the checks above, not in Start.
            GenerateRandomItems();
            itemsGenerated = true;
        }

        // Check if the player is in range and looking at the bin
        if (Vector3.Distance(player.position, transform.position) < interactionDistance && IsCameraPointingAtBin())
        {
            // Use "E" key to retrieve one item
            if (Input.GetKeyDown(KeyCode.E))
            {
                if (HasInventorySpace())
                {
                    PlayAudio(retrieveAudio);
                    RetrieveSingleItem();
                    
                }
                else
                {
                    // The same sound plays whether or not there is space.
                    PlayAudio(retrieveAudio);
                    Debug.Log("Inventory is full. Cannot retrieve item.");
                }
                // Returning here skips the right-click check in the same frame.
                return;
            }

            // Indexes gc.item with itemSelected directly, so itemSelected must be a valid slot.
            if (Input.GetMouseButtonDown(1) && gc.item[gc.itemSelected] != 0)
            {
                PlayAudio(interactAudio);
                AddItemToStorage(gc.item[gc.itemSelected]); // Put the item in the bin
                RightClickAction();
                // The item is stored before ResetItem clears the selected slot.
                gc.ResetItem(); // Clear the selected item
                rightClickOnBin = true;
            }
        }
        else
        {
            // Static, so every bin shares it. Each bin writes it in Update, and the last to run in
            // a frame decides.
            rightClickOnBin = false;
        }
    }
    

    private bool HasInventorySpace()
    {
        foreach (int item in gc.item)
        {
            if (item == 0)
            {
                return true; // Found an empty slot in the inventory
            }
        }
        return false; // No empty slots available
    }

    private void GenerateRandomItems()
    {
        // Define all possible item IDs
        int[] allItems = { 1, 4, 5, 8, 9, 11 };

        // Ensure that only certain items are selected
        foreach (int itemId in allItems)
        {
            // Check if the random value is less than or equal to 0.25f (25% chance)
            if (Random.value <= 0.25f)
            {
                storage.Add(itemId);  // Add the item to the bin's storage
                Debug.Log($"Generated item with ID: {itemId} in the bin.");
            }
        }

        // If no items were added, log a message for debugging
        if (storage.Count == 0)
        {
            Debug.Log("No items generated for this bin.");
        }
    }


    public void AddItemToStorage(int itemId)
    {
        // Zero and negatives are rejected, since 0 marks an empty inventory slot.
        if (itemId <= 0)
        {
            Debug.LogWarning("Invalid item ID.");
            return;
        }

        storage.Add(itemId); // Add item to the bin storage
        Debug.Log($"Added item with ID: {itemId} to bin storage.");
    }

    // Retrieve one item from the bin
    private void RetrieveSingleItem()
    {
        if (storage.Count == 0)
        {
            Debug.Log("No items in the bin.");
            return;
        }

        // Check if the player's inventory has an empty slot
        bool canCollectItem = false;
        for (int i = 0; i < gc.item.Length; i++)
        {
            if (gc.item[i] == 0)
            {
                canCollectItem = true;
                break;
            }
        }

        if (!canCollectItem)
        {
            Debug.Log("Inventory full! Can't collect item.");
            PlayAudio(retrieveAudio);
            return;
        }

        // Retrieve the first item in storage
        int itemId = storage[0];
        gc.CollectItem(itemId); // Add to inventory
        storage.RemoveAt(0); // Remove from bin storage

        Debug.Log($"Collected item with ID: {itemId}");

        // Optionally handle what happens if the bin is empty
        if (storage.Count == 0)
        {
            Debug.Log("All items retrieved from the bin.");
        }
    }


    // Action when right-clicking on the bin
    private void RightClickAction()
    {
        Debug.Log("Right-clicked on the bin. Item placed into bin storage.");
    }

    public void ResetBin()
    {
        storage.Clear();
        Debug.Log("Bin storage reset.");
    }

    // Play audio using AudioSource
    private void PlayAudio(AudioClip clip)
    {
        if (clip != null && audioSource != null)
        {
            audioSource.PlayOneShot(clip);
        }
        else
        {
            Debug.LogWarning("AudioClip or AudioSource is missing!");
        }
    }

    // Check if the camera is pointing at this specific bin
    private bool IsCameraPointingAtBin()
    {
        if (mainCamera == null) return false;

        RaycastHit hit;
        // The ray goes through the mouse position and reaches interactionDistance. It must hit
        // this object's own collider, not a child's.
        if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit, interactionDistance))
        {
            // Ensure the hit object has a collider and is assigned to this bin
            if (hit.collider != null && hit.collider.gameObject == this.gameObject)
            {
                return true;
            }
        }

        return false; // Return false if the raycast doesn't hit anything or doesn't hit this bin
    }



    // Display a message to the player when they're in range
    private void OnGUI()
    {
        // OnGUI can run several times per frame, and each run raycasts again.
        if (IsPlayerInRange() && IsCameraPointingAtBin())
        {
            Vector3 screenPos = mainCamera.WorldToScreenPoint(transform.position + Vector3.up * 2);
            // Screen y starts at the bottom and GUI y at the top, hence the flip. The 150x50 box
            // is centered two units above the bin.
            GUI.Box(new Rect(screenPos.x - 75, Screen.height - screenPos.y - 25, 150, 50), "E: Search");
        }
    }

    private bool IsPlayerInRange()
    {
        // This bound is inclusive, while the one in Update is strict.
        return Vector3.Distance(player.position, transform.position) <= interactionDistance;
    }

}
