using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's state, on "Game Controller": notebook and exit counts, the difficulty and mode flags,
/// the item slots with their icons and the hand, pausing and the mouse lock. It also counts a
/// notebook when the player clicks or presses E on one within reach, and opens a fresh copy of the
/// level's learning game for it; a right click uses the selected item.
/// </summary>
public class GameControllerScript : MonoBehaviour
{
    public int notebooks;
    public int mnotebooks;
    public int exitsReached;
    /// <summary>
    /// -1 to 3, set per scene.
    /// </summary>
    public float difficulty;
    public bool spoopMode;
    public bool LanguageLevel;
    public bool AlbertEnding;
    public bool finaleMode;
    public bool learningActive;
    public bool gamePaused;
    public bool debugMode;
    public bool BaldiMode;
    public float Yeah;
    /// <summary>
    /// Wound up by WindingPhontyNewScript's slider; runs down by one each second of game time.
    /// </summary>
    public float PhontyTimer;

    /// <summary>
    /// An item id per slot, 0 for an empty slot. itemTextures is indexed by item id and
    /// itemSlot holds one icon per slot.
    /// </summary>
    public int[] item = new int[3];
    public int itemSelected;
    public Texture[] itemTextures;
    public RawImage[] itemSlot;
    public RawImage Hand;
    public BaldiScript baldiScrpt;
    /// <summary>
    /// The level's learning game, held as a prefab; each notebook opens a copy.
    /// </summary>
    public GameObject learningGame;
    public GameObject bsodaSpray;
    public GameObject icySoda;
    public float doorLockTime;

    void Update()
    {
        if (PhontyTimer > 0f)
        {
            PhontyTimer = Mathf.Max(0f, PhontyTimer - Time.deltaTime);
        }

        if (!gamePaused)
        {
            // Keys 1 to the slot count pick a slot; the wheel steps through them and wraps.
            for (int i = 0; i < item.Length && i < 9; i++)
            {
                if (Input.GetKeyDown(KeyCode.Alpha1 + i))
                {
                    itemSelected = i;
                    UpdateItemSelection();
                }
            }
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            if (scroll != 0f && item.Length > 0)
            {
                itemSelected = (itemSelected + (scroll > 0f ? -1 : 1) + item.Length) % item.Length;
                UpdateItemSelection();
            }
        }

        if ((Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E)) && Camera.main != null)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10f) && hit.collider.tag == "Notebook")
            {
                notebooks++;
                hit.collider.gameObject.SetActive(false);
                if (learningGame != null)
                {
                    Instantiate(learningGame);
                }
            }
        }

        if (Input.GetMouseButtonDown(1) && Camera.main != null)
        {
            UseItem();
        }
    }

    /// <summary>
    /// A soda (4, or the icy one, 10) is sprayed from the camera along its forward; the tape (6)
    /// goes into the tape player and the lock (2) onto the last door aimed at within 10. A used
    /// item leaves its slot; anything else stays.
    /// </summary>
    void UseItem()
    {
        Transform cam = Camera.main.transform;
        RaycastHit hit;
        bool aimed = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10f);
        if (item[itemSelected] == 4)
        {
            Instantiate(bsodaSpray, cam.position, cam.rotation).GetComponent<BsodaSparyScript>().gc = this;
            ResetItem();
        }
        else if (item[itemSelected] == 10)
        {
            Instantiate(icySoda, cam.position, cam.rotation);
            ResetItem();
        }
        else if (item[itemSelected] == 6 && aimed && hit.collider.GetComponent<TapePlayerScript>() != null)
        {
            hit.collider.GetComponent<TapePlayerScript>().Play();
            ResetItem();
        }
        else if (item[itemSelected] == 2 && aimed && hit.collider.GetComponent<LastDoorScript>() != null)
        {
            hit.collider.GetComponent<LastDoorScript>().LockDoor(doorLockTime);
            ResetItem();
        }
    }

    public bool CollectItem(int id)
    {
        for (int i = 0; i < item.Length; i++)
        {
            if (item[i] == 0)
            {
                item[i] = id;
                if (itemSlot != null && i < itemSlot.Length && itemSlot[i] != null)
                {
                    itemSlot[i].texture = itemTextures[id];
                }
                UpdateItemSelection();
                return true;
            }
        }
        return false;
    }

    public bool IsInventoryFull()
    {
        for (int i = 0; i < item.Length; i++)
        {
            if (item[i] == 0)
            {
                return false;
            }
        }
        return true;
    }

    public void ResetItem()
    {
        item[itemSelected] = 0;
        if (itemSlot != null && itemSelected < itemSlot.Length && itemSlot[itemSelected] != null)
        {
            itemSlot[itemSelected].texture = itemTextures[0];
        }
        UpdateItemSelection();
    }

    public void UpdateItemSelection()
    {
        if (Hand != null && itemTextures != null && item[itemSelected] < itemTextures.Length)
        {
            Hand.texture = itemTextures[item[itemSelected]];
        }
    }

    public void ActivateSpoopMode()
    {
        spoopMode = true;
    }

    public void ExitReached()
    {
        exitsReached++;
    }

    public void LockMouse()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void UnlockMouse()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void PauseGame()
    {
        gamePaused = true;
    }

    public void UnpauseGame()
    {
        gamePaused = false;
    }
}
