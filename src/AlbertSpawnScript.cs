/*
 * Watches for a right-click with item 30 selected within 30 units of silinda, which sets the
 * controller's AlbertEnding, plays the spawn sound and shows ALBRT. It also toggles Baldi and
 * NiceBaldi from the controller's mnotebooks count, and counts down BaldiScript's eating timer.
 * Both Baldi objects start hidden.
 */
using System.Collections;
using UnityEngine;

public class AlbertSpawnScript : MonoBehaviour
{
    public float stopDistance = 0.75f;
    public GameObject player;
    public Camera playerCamera;
    public GameObject silinda;
    [SerializeField]
    private bool isRightClick;
    [SerializeField]
    private bool hasCorrectItem;
    [SerializeField]
    private bool isSilindaInRange;

    public GameControllerScript gc;
    public BaldiScript bs;
    public GameObject Baldi;
    public GameObject NiceBaldi;
    [SerializeField]
    private bool canGiveFood = true;
    
    public AudioSource audioDevice;
    public AudioClip Spawn;
    public GameObject ALBRT;

    void Start()
    {
        NiceBaldi.SetActive(false);
        Baldi.SetActive(false);
        gc = GameObject.Find("Game Controller").GetComponent<GameControllerScript>();
        if (gc == null)
        {
            Debug.LogError("GameControllerScript not found!");
        }
        bs = GameObject.Find("Baldi").GetComponent<BaldiScript>();
        if (bs == null)
        {
            Debug.LogError("BaldiScript not found!");
        }
    }

    void Update()
    {

        // Calling FixedUpdate here makes the notebook checks run every rendered frame as well as
        // on each physics step.
        FixedUpdate();

        isRightClick = Input.GetMouseButtonDown(1);
        hasCorrectItem = gc.item[gc.itemSelected] == 30;
        isSilindaInRange = Vector3.Distance(player.transform.position, silinda.transform.position) < 30f;

        // No cooldown applies, so every qualifying right-click repeats the flag, the sound and the
        // activation.
        if (isRightClick && hasCorrectItem && isSilindaInRange)
        {
            gc.AlbertEnding = true;
            audioDevice.PlayOneShot(Spawn);
            ALBRT.SetActive(true);
        }
        if (bs.GivenFood) {
            // Eating falls by one per second; from 3 it drops below 2.6 after about 0.4 seconds,
            // which clears GivenFood.
            bs.Eating -= 1f * Time.deltaTime;
            if (bs.Eating < 2.6f) {bs.GivenFood = false;}
        }
    }
    void FixedUpdate()
    {
        // Only counts 0, 1 and 20 change visibility; any other count keeps whatever was set last.
        if (gc.mnotebooks == 0) {NiceBaldi.SetActive(false);Baldi.SetActive(false);}
        if (gc.mnotebooks == 1) {NiceBaldi.SetActive(false);Baldi.SetActive(true);}
        if (gc.mnotebooks == 20) {NiceBaldi.SetActive(true);Baldi.SetActive(false);}
    }

    private void GiveFoodToSilinda()
    {
        bs.GivenFood = true;
        Debug.Log("Food given to Silinda.");
        StartCoroutine(ResetGiveFood());
    }

    private IEnumerator ResetGiveFood()
    {
        canGiveFood = false;
        yield return new WaitForSeconds(1f);
        canGiveFood = true;
    }
}
