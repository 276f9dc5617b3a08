using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    /// <summary>
    /// Serializable so each entry can be edited in the Inspector list.
    /// </summary>
    [System.Serializable]
    public class ItemData
    {
        public string itemId;                    // e.g. "sodas", "sandwich", "camera"
        public int cost;                         // e.g. 20
        public string giveKey;                   // e.g. "GiveSodas" (optional, auto if empty)
        public Button button;                    // UI Button reference from Inspector
        public GameObject panelToDestroy;        // Reference to the panel that contains this item
        public bool autoGenerateGiveKey = true;  // Auto-generate giveKey based on itemId
    }

    public List<ItemData> items = new List<ItemData>();

    private const string BCOIN_KEY = "BCoins";

    void Start()
    {
        foreach (var item in items)
        {
            // Auto-generate giveKey if enabled
            if (item.autoGenerateGiveKey || string.IsNullOrEmpty(item.giveKey))
            {
                // autoGenerateGiveKey defaults to true, so a giveKey typed in the Inspector is
                // replaced unless the flag is cleared. itemId "sodas" gives "Givesodas", with case
                // kept.
                item.giveKey = "Give" + item.itemId;
            }

            // Assign listener to button
            if (item.button != null)
            {
                // Each foreach iteration has its own item variable, so every button buys its own
                // entry.
                item.button.onClick.AddListener(() => BuyItem(item));
            }
            else
            {
                Debug.LogWarning("Missing button for item: " + item.itemId);
            }
        }
    }

    void BuyItem(ItemData item)
    {
        int currentBCCount = PlayerPrefs.GetInt(BCOIN_KEY, 0); // Default 0 BCoins

        // A balance equal to the cost is enough and leaves 0.
        if (currentBCCount >= item.cost)
        {
            currentBCCount -= item.cost;
            PlayerPrefs.SetInt(BCOIN_KEY, currentBCCount); // Deduct BCoins

            // Set the unlock flag for the item
            PlayerPrefs.SetInt(item.giveKey, 1);
            // Writes the coin deduction and the unlock flag to disk together so the purchase is
            // kept.
            PlayerPrefs.Save();

            Debug.Log($"Bought {item.itemId}! {item.giveKey} set to 1. BCoins left: {currentBCCount}");

            // Destroy the panel if assigned
            if (item.panelToDestroy != null)
            {
                Destroy(item.panelToDestroy);
            }
        }
        else
        {
            Debug.Log($"Not enough BCoins for {item.itemId}. Cost: {item.cost}, You have: {currentBCCount}");
        }
    }
}
