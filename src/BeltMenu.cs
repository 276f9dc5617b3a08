/*
 * Provides a 13-slot belt that holds certain inventory items from a GameControllerScript outside
 * the normal item slots. Holding Left Alt shows the belt and pauses the game. Middle-clicking
 * while holding an eligible item moves it to the first empty belt slot, and clicking a belt button
 * moves it back into the first empty inventory slot. Pressing F writes the belt to PlayerPrefs,
 * and a snapshot of the last saved state drives a status label that reports unsaved changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeltMenu : MonoBehaviour
{
    /// <summary>
    /// Item IDs per slot, with 0 meaning empty; the same index addresses beltButtons, so the
    /// inspector needs exactly 13 buttons.
    /// </summary>
    private int[] beltItems = new int[13];
    /// <summary>
    /// Copy of the belt as last loaded or saved, compared slot by slot in UpdateStatusText.
    /// </summary>
    private int[] savedBeltItems = new int[13];
    private GameControllerScript gc;
    public GameObject beltUI;
    public Button[] beltButtons;
    public Texture2D blankTexture;
    public Text statusText;
    private bool beltActive = false;
    public float Clock;

    // Start is called before the first frame update
    void Start()
    {
        beltUI.SetActive(false);
        for (int i = 0; i < beltButtons.Length; i++)
        {
            // Copying the loop counter gives each listener its own index; capturing i directly
            // would pass the final value to every button.
            int index = i;
            beltButtons[i].onClick.AddListener(() => UseBeltItem(index));
        }
        // LoadBelt finds the controller itself, so it works even though gc is only assigned on the
        // next line.
        LoadBelt();
        gc = GameObject.FindObjectOfType<GameControllerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        GameControllerScript gc = GameObject.FindObjectOfType<GameControllerScript>();

        if (Input.GetKeyDown(KeyCode.LeftAlt))
        {
            ToggleBelt(true);
            gc.Yeah = 1;
            gc.UnlockMouse();
            gc.gamePaused = true;
        }
        else if (Input.GetKeyUp(KeyCode.LeftAlt))
        {
            ToggleBelt(false);
            gc.gamePaused = false;
        }

        if (gc.itemSelected >= 0)
        {
            // Only these item IDs can go on the belt; any other selected item ignores the middle
            // click.
            if (gc.item[gc.itemSelected] == 17 || gc.item[gc.itemSelected] == 31 || gc.item[gc.itemSelected] == 32 || gc.item[gc.itemSelected] == 34 || gc.item[gc.itemSelected] == 37)
            {
                if (Input.GetMouseButtonDown(2))
                {
                    for (int i = 0; i < beltButtons.Length; i++)
                    {
                        // The first empty slot takes the item; with all 13 slots full the click
                        // does nothing and the item stays in the inventory.
                        if (beltItems[i] == 0)
                        {
                            beltItems[i] = gc.item[gc.itemSelected];
                            beltButtons[i].image.sprite = TextureToSprite(gc.itemTextures[gc.item[gc.itemSelected]] as Texture2D);
                            gc.item[gc.itemSelected] = 0;
                            gc.UpdateItemSelection();
                            gc.ResetItem();
                            UpdateStatusText();
                            break;
                        }
                    }
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            SaveBelt();
        }
    }

    void ToggleBelt(bool state)
    {
        GameControllerScript gc = GameObject.FindObjectOfType<GameControllerScript>();
        beltActive = state;
        beltUI.SetActive(state);
        // gc.Yeah is 1 while the belt is open and 0 after it closes; UnlockMouse is called in both
        // cases.
        gc.Yeah = state ? 1 : 0;

        if (state) 
        { 
            gc.Yeah = 1;
        }
        gc.UnlockMouse();
    }

    void UseBeltItem(int index)
    {
        GameControllerScript gc = GameObject.FindObjectOfType<GameControllerScript>();

        if (beltItems[index] != 0)
        {
            // A full inventory leaves the item on the belt.
            for (int i = 0; i < gc.item.Length; i++)
            {
                if (gc.item[i] == 0)
                {
                    gc.item[i] = beltItems[index];
                    gc.itemSlot[i].texture = gc.itemTextures[beltItems[index]] as Texture2D;
                    beltItems[index] = 0;
                    beltButtons[index].image.sprite = TextureToSprite(blankTexture);
                    gc.UpdateItemSelection();
                    UpdateStatusText();
                    break;
                }
            }
        }
    }

    void SaveBelt()
    {
        GameControllerScript gc = GameObject.FindObjectOfType<GameControllerScript>();

        for (int i = 0; i < beltItems.Length; i++)
        {
            // One key per slot, BeltItem0 to BeltItem12, read back by LoadBelt on the next Start.
            PlayerPrefs.SetInt("BeltItem" + i, beltItems[i]);
            // Updating the snapshot here makes the status label switch to Saved.
            savedBeltItems[i] = beltItems[i];
        }
        PlayerPrefs.Save();
        UpdateStatusText();
    }

    void LoadBelt()
    {
        GameControllerScript gc = GameObject.FindObjectOfType<GameControllerScript>();

        for (int i = 0; i < beltItems.Length; i++)
        {
            beltItems[i] = PlayerPrefs.GetInt("BeltItem" + i, 0);
            savedBeltItems[i] = beltItems[i];

            if (beltItems[i] != 0)
            {
                // A stored ID indexes gc.itemTextures, so it must be within that array's range.
                beltButtons[i].image.sprite = TextureToSprite(gc.itemTextures[beltItems[i]] as Texture2D);
            }
            else
            {
                beltButtons[i].image.sprite = TextureToSprite(blankTexture);
            }
        }
        UpdateStatusText();
    }

    void UpdateStatusText()
    {
        GameControllerScript gc = GameObject.FindObjectOfType<GameControllerScript>();

        bool hasChanges = false;
        for (int i = 0; i < beltItems.Length; i++)
        {
            if (beltItems[i] != savedBeltItems[i])
            {
                hasChanges = true;
                break;
            }
        }

        // Shows white "Contains changes" as soon as any slot differs from the snapshot, otherwise
        // green "Saved".
        statusText.text = hasChanges ? "Contains changes" : "Saved";
        statusText.color = hasChanges ? Color.white : Color.green;
    }

    Sprite TextureToSprite(Texture2D texture)
    {
        // Uses the whole texture with a centered pivot; each call creates a new Sprite.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
