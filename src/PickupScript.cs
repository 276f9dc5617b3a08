/*
 * Handles item pickups and keeps nearby items visible. Objects tagged Item whose names contain
 * Pickup_ are gathered at Start, including inactive ones, and each frame those near the player are
 * switched on and the rest off. Taking an item moves it to hiddenPosition, adds it to
 * permanentlyDisabledItems so the visibility pass leaves it alone, and passes an ID from GetItemID
 * to gc.CollectItem. Items flagged in PlayerPrefs are given at Start. Any that gc refuses are
 * stored under PendingItem_ keys and retried every frame. Bins, the belt and the wind-up object
 * have their own paths.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickupScript : MonoBehaviour
{
    public GameControllerScript gc;
    public Transform player;
    private List<GameObject> pickupItems = new List<GameObject>();
    private HashSet<GameObject> permanentlyDisabledItems = new HashSet<GameObject>();
    private HashSet<GameObject> droppedItems = new HashSet<GameObject>();
    /// <summary>
    /// This far-off position marks an item as taken. Several checks compare positions against it
    /// exactly.
    /// </summary>
    private Vector3 hiddenPosition = new Vector3(50000f, -1000f, -50000f);
    public float Timer;
    public GameObject Screen;
    public float ScreenTime;
    public float BadStuff = 0;
    public int Remove;
    public bool Belt;
    private bool hasPendingItems = false;

    void Start()
    {
        FindAllPickupItems();
        InitializePlayerPrefs();
    }

    private void FindAllPickupItems()
    {
        // Resources.FindObjectsOfTypeAll also returns inactive objects, so items disabled at load
        // are found and recorded as permanently disabled.
        GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();
        foreach (GameObject obj in allObjects)
        {
            if (obj.CompareTag("Item") && obj.name.Contains("Pickup_"))
            {
                pickupItems.Add(obj);
                if (obj.transform.position == hiddenPosition || !obj.activeSelf)
                {
                    permanentlyDisabledItems.Add(obj);
                }
            }
        }
    }

    private void InitializePlayerPrefs()
    {
        ScreenTime = 0f;

        CheckAndGiveItem("GiveBSODA", 4);
        CheckAndGiveItem("GiveCookie", 11);
        CheckAndGiveItem("GiveLBSS", 12);
        CheckAndGiveItem("GiveSafetyScissors", 9);
        CheckAndGiveItem("GiveIcyBSODA", 10);
    }

    private void CheckAndGiveItem(string prefKey, int itemID)
    {
        // Each flag is used once: it is cleared after the attempt, and a refused item moves to a
        // pending key instead.
        if (PlayerPrefs.GetInt(prefKey, 0) == 1)
        {
            TryGiveItem(itemID);
            PlayerPrefs.SetInt(prefKey, 0);
        }
    }

    public void RegisterDroppedItem(GameObject item)
    {
        if (!pickupItems.Contains(item))
        {
            pickupItems.Add(item);
        }

        // An item parked at hiddenPosition is brought back two units in front of the player.
        // Membership in droppedItems keeps the visibility pass from switching it off.
        if (item.transform.position == hiddenPosition)
        {
            item.transform.position = player.position + player.forward * 2f;
        }

        droppedItems.Add(item);
        item.SetActive(true);
    }

    private void CleanupDestroyedItems()
    {
        // Unity's == treats destroyed objects as null, so this drops entries destroyed elsewhere,
        // such as pickups removed by PickupManager.
        pickupItems.RemoveAll(item => item == null);
        permanentlyDisabledItems.RemoveWhere(item => item == null);
        droppedItems.RemoveWhere(item => item == null);
    }

    private void TryGiveItem(int itemID)
    {
        bool success = gc.CollectItem(itemID);
        
        if (!success)
        {
            // The key holds the numeric ID, so item 4 becomes PendingItem_4, which
            // CheckPendingItems scans for.
            PlayerPrefs.SetInt("PendingItem_" + itemID, 1);
            hasPendingItems = true;
            Debug.Log("Stored " + itemID + " in PlayerPrefs for retry later.");
        }
    }

    private void CheckPendingItems()
    {
        // IDs 1 to 50 are scanned every frame whether or not hasPendingItems is set. A key is
        // cleared only once gc accepts that item.
        bool hasAnyPending = false;
        for (int i = 1; i <= 50; i++) // Assuming max 50 items
        {
            string key = "PendingItem_" + i;
            if (PlayerPrefs.GetInt(key, 0) == 1)
            {
                hasAnyPending = true;
                bool success = gc.CollectItem(i);
                if (success)
                {
                    PlayerPrefs.SetInt(key, 0);
                    Debug.Log("Successfully gave pending item: " + i);
                }
            }
        }
        hasPendingItems = hasAnyPending;
    }

    void Update()
    {
        CleanupDestroyedItems();
        HandleRenderDistance();
        CheckPendingItems();
        HandleScreenTime();

        // In BaldiMode, the left mouse button also triggers a pickup.
        if (Input.GetKeyDown(KeyCode.E) || (gc.BaldiMode && Input.GetMouseButtonDown(0)))
        {
            HandleItemInteraction();
        }
    }

    private void HandleScreenTime()
    {
        if (!Belt) return;

        // Screen stays shown while the countdown is positive and is hidden once it runs out. This
        // only happens while Belt is true.
        if (ScreenTime > 0)
        {
            Screen.SetActive(true);
            ScreenTime -= Time.deltaTime;
        }
        else if (ScreenTime <= 0.1f)
        {
            Screen.SetActive(false);
        }
    }

private void HandleItemInteraction()
{
    // Remove is 0, 1 or 2, and HandleBinItem hides the bin only when it is 2. So about one
    // successful bin draw in three uses the bin up.
    Remove = Random.Range(0, 3);
    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    RaycastHit hit;
    
    if (Physics.Raycast(ray, out hit))
    {
        // Distance is measured to the hit object's transform, not the hit point. Anything 10 units
        // or more away is ignored.
        if (Vector3.Distance(player.position, hit.transform.position) >= 10f) return;
        
        GameObject hitObject = hit.transform.gameObject;
        
        // Bins are checked before the full-inventory test, so they are tried even with a full
        // inventory. With any BadStuff value other than 0 or 1, a bin reaches the regular path and
        // matches nothing there.
        if (BadStuff == 0 && hitObject.name == "BinItem")
        {
            HandleBinItem(hitObject);
        }
        else if (BadStuff == 1 && hitObject.name == "BinItem")
        {
            HandleBadBinItem(hitObject);
        }
        else if (!gc.IsInventoryFull())
        {
            HandleRegularPickup(hitObject);
        }
    }
}

private void HandleBinItem(GameObject binItem)
{
    // Picks one of six IDs uniformly. For example, 4 is the ID GetItemID gives Pickup_BSODA.
    int[] itemIDs = { 1, 4, 5, 8, 9, 11 };
    int selectedItemID = itemIDs[Random.Range(0, itemIDs.Length)];
    
    if (gc.CollectItem(selectedItemID))
    {
        if (Remove > 1)
        {
            binItem.transform.position = hiddenPosition;
            permanentlyDisabledItems.Add(binItem);
        }
    }
}

private void HandleBadBinItem(GameObject binItem)
{
    // The integer overload excludes 27, so the ID is 21 to 26. The bin is used up whatever
    // CollectItem returns.
    int selectedNegativeItemID = Random.Range(21, 27);
    binItem.transform.position = hiddenPosition;
    permanentlyDisabledItems.Add(binItem);
    gc.CollectItem(selectedNegativeItemID);
}

private void HandleRegularPickup(GameObject item)
{
    int itemID = GetItemID(item.name);
    
    // The item is hidden before CollectItem runs, whatever the result. Names that map to 0 fall
    // through to the belt and wind-up checks.
    if (itemID > 0)
    {
        item.transform.position = hiddenPosition;
        permanentlyDisabledItems.Add(item);
        gc.CollectItem(itemID);
    }
    else if (item.name == "Belt")
    {
        HandleBeltPickup(item);
    }
    else if (item.name == "WindUpPhonty")
    {
        HandleWindUpPhonty(item);
    }
}

private int GetItemID(string itemName)
{
    // Several names share an ID: Pickup_Key and BlueDoorKey both give 3. IDs 19, 25 and 27 have no
    // name here.
    switch (itemName)
    {
        case "Pickup_EnergyFlavoredZestyBar": return 1;
        case "ZestyHidden": return 1;
        case "Pickup_YellowDoorLock": return 2;
        case "Pickup_Key": return 3;
        case "BlueDoorKey": return 3;
        case "Pickup_BSODA": return 4;
        case "Pickup_Quarter": return 5;
        case "Pickup_Tape": return 6;
        case "Pickup_AlarmClock": return 7;
        case "Pickup_WD-3D": return 8;
        case "Pickup_SafetyScissors": return 9;
        case "Pickup_FBSODA": return 10;
        case "Pickup_Cookie": return 11;
        case "Pickup_LemonBerrySweetSoda": return 12;
        case "Pickup_BigChungus": return 13;
        case "Pickup_Flash": return 14;
        case "Pickup_GSODA": return 15;
        case "Nothing": return 16;
        case "Pickup_Staff": return 17;
        case "Pickup_Whistle": return 18;
        case "Pickup_Chips": return 20;
        case "Pickup_Foil": return 21;
        case "Pickup_UsedCan": return 22;
        case "Pickup_Paper": return 23;
        case "EmptyCan": return 24;
        case "Pickup_Quarters": return 26;
        case "Pickup_Kimchi": return 28;
        case "Pickup_Potion": return 29;
        case "Pickup_AlbertParts": return 30;
        case "RustyKnife": return 31;
        case "BITETHEDUST": return 32;
        case "Cross": return 33;
        case "ImpetuosityGem": return 34;
        case "Teleporter": return 35;
        case "EmptyNecklace": return 36;
        case "StaminaNecklace": return 37;
        case "Pickup_Chicken": return 38;
        case "Plunger Head": return 39;
        case "Smooth Stick": return 40;
        case "Plunger": return 41;
        case "Pickup_SquidDish": return 42;
        default: return 0;
    }
}

private void HandleBeltPickup(GameObject belt)
{
    // Sets the Belt pref and shows Screen for 5 seconds. HandleScreenTime counts that down only
    // while the Belt field is true. ScreenTime was just set to 5, so the belt is always hidden.
    PlayerPrefs.SetInt("Belt", 1);
    Screen.SetActive(true);
    ScreenTime = 5f;
    
    if (ScreenTime > 0.1f)
    {
        belt.transform.position = hiddenPosition;
        permanentlyDisabledItems.Add(belt);
    }
}

private void HandleWindUpPhonty(GameObject phonty)
{
    // Each call adds 1 plus Timer*deltaTime/8. At 60 fps, starting from 0, Timer becomes 1 and
    // then about 2.002. The object stays hidden until Timer exceeds 20, after which it is
    // reactivated and removed from the disabled set.
    Timer = 1 + Timer + (Timer * Time.deltaTime / 8);
    
    if (Timer > 20f)
    {
        phonty.SetActive(true);
        permanentlyDisabledItems.Remove(phonty);
    }
    else
    {
        phonty.transform.position = hiddenPosition;
        permanentlyDisabledItems.Add(phonty);
    }
}

    private void HandleRenderDistance()
    {
        foreach (GameObject item in pickupItems)
        {
            // Hidden, disabled and dropped items are never toggled here. Others are active only
            // within 35 units of the player.
            if (item == null || item.transform.position == hiddenPosition || permanentlyDisabledItems.Contains(item) || droppedItems.Contains(item)) continue;

            bool shouldBeVisible = Vector3.Distance(player.position, item.transform.position) < 35f;

            // SetActive is called only when visibility actually changes.
            if (shouldBeVisible && !item.activeSelf)
            {
                item.SetActive(true);
            }
            else if (!shouldBeVisible && item.activeSelf)
            {
                item.SetActive(false);
            }
        }
    }
}
