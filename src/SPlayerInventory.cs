/*
 * Keeps a fixed row of item names and draws them into matching RawImage slots each frame,
 * highlighting the selected one. Start sizes inventoryItems to maxSlots and empties it. Update
 * then reads number keys and the scroll wheel to choose selectedSlot before redrawing. AddItem
 * fills the first empty name, and item icons are found by matching a name against itemTextures.
 */
using UnityEngine;
using UnityEngine.UI;

public class SPlayerInventory : MonoBehaviour
{
    [Header("Inventory Settings")]
    public GameObject inventoryPanel;
    public int maxSlots = 5;
    public RawImage[] inventorySlots;
    public Texture[] itemTextures;
    public int selectedSlot = 0;

    [Header("Item Management")]
    public string[] inventoryItems;

    public Color highlightedColor = new Color(1.0f, 1.0f, 0.5f, 1.0f);

    private void Start()
    {
        // This replaces any inventoryItems set in the Inspector, so every run starts empty.
        inventoryItems = new string[maxSlots];
        // ClearInventory also resets inventorySlots at each index of inventoryItems, so it needs
        // at least maxSlots slot images.
        ClearInventory(); // Initialize with empty slots

        if (inventorySlots.Length != maxSlots)
        {
            Debug.LogError("Inventory Slots count does not match the max slots.");
        }
    }

    private void Update()
    {
        HandleItemSelection();
    }

    private void HandleItemSelection()
    {
        // Keys 1 to 4 pick slots 0 to 3; a fifth slot is reachable only by scrolling.
        if (Input.GetKeyDown(KeyCode.Alpha1)) selectedSlot = 0;
        if (Input.GetKeyDown(KeyCode.Alpha2)) selectedSlot = 1;
        if (Input.GetKeyDown(KeyCode.Alpha3)) selectedSlot = 2;
        if (Input.GetKeyDown(KeyCode.Alpha4)) selectedSlot = 3;

        // Scrolling up moves left and scrolling down moves right, clamped to 0..maxSlots-1, so
        // with 5 slots scrolling down on slot 4 stays at 4.
        if (Input.GetAxis("Mouse ScrollWheel") > 0f) selectedSlot = Mathf.Clamp(selectedSlot - 1, 0, maxSlots - 1);
        if (Input.GetAxis("Mouse ScrollWheel") < 0f) selectedSlot = Mathf.Clamp(selectedSlot + 1, 0, maxSlots - 1);

        UpdateInventoryUI();
    }

    private void UpdateInventoryUI()
    {
        // Each slot is reset before it is drawn, so an emptied slot loses its old icon and
        // highlight.
        for (int i = 0; i < inventorySlots.Length; i++)
        {
            // Clear the texture and reset color
            inventorySlots[i].texture = null;
            inventorySlots[i].color = Color.white;

            // If the slot has an item, set its texture
            if (inventoryItems[i] != null && inventoryItems[i] != "")
            {
                inventorySlots[i].texture = GetItemTexture(inventoryItems[i]);
            }

            // Highlight the selected slot
            if (i == selectedSlot)
            {
                inventorySlots[i].color = highlightedColor;
            }
        }
    }
    /// <summary>
    /// Returns the first texture whose asset name equals itemName, or null, which leaves the slot
    /// blank.
    /// </summary>
    private Texture GetItemTexture(string itemName)
    {
        for (int i = 0; i < itemTextures.Length; i++)
        {
            if (itemTextures[i].name == itemName)
            {
                return itemTextures[i]; // Return the corresponding texture
            }
        }
        return null; // Return null if no matching texture is found
    }
    public void AddItem(string itemName)
    {
        for (int i = 0; i < inventoryItems.Length; i++)
        {
            // Null and "" both count as empty; if no slot is empty the method returns without
            // storing the item.
            if (inventoryItems[i] == null || inventoryItems[i] == "")
            {
                inventoryItems[i] = itemName;
                UpdateInventoryUI();
                return;
            }
        }
    }

    // Clears the inventory
    public void ClearInventory()
    {
        for (int i = 0; i < inventoryItems.Length; i++)
        {
            inventoryItems[i] = "";
            inventorySlots[i].texture = null; // Clear any displayed textures
            inventorySlots[i].color = Color.white; // Reset color
        }
    }
}
