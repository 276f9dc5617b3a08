/*
 * Lets the player feed Silinda with the selected item and switches which Baldi object is visible
 * by notebook count. Each frame the visibility check runs first. Then a right click within 30
 * units, with item 28 selected and no cooldown active, consumes the item, restarts BaldiScript's
 * Eating countdown from 28, scales Baldi's speed by FoodCounter and starts a one-second cooldown.
 * Update keeps lowering Eating until GivenFood clears.
 */
using UnityEngine;

public class SilindaFoodScript : MonoBehaviour
{
    public GameObject player;
    public Camera playerCamera;
    public GameObject silinda;
    [SerializeField] private bool isRightClick;
    [SerializeField] private bool canGiveFood = true;
    [SerializeField] private bool hasCorrectItem;
    [SerializeField] private bool isSilindaInRange;

    public GameControllerScript gc;
    public BaldiScript bs;
    public float stopDistance = 0.75f;
    public GameObject Baldi;
    public GameObject NiceBaldi;

    void Start()
    {
        // Both Baldi objects start hidden; FixedUpdate reveals one once the notebook count reaches
        // 1 or 20.
        NiceBaldi.SetActive(false);
        Baldi.SetActive(false);
        // Looked up by scene object name, so the scene needs objects named "Game Controller" and
        // "Baldi".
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
        // Runs the notebook visibility check each frame before input is read, in addition to
        // Unity's own fixed-step calls.
        FixedUpdate();
        
        isRightClick = Input.GetMouseButtonDown(1);
        hasCorrectItem = gc.item[gc.itemSelected] == 28;
        isSilindaInRange = Vector3.Distance(player.transform.position, silinda.transform.position) < 30f;
        if (isRightClick && hasCorrectItem && isSilindaInRange && canGiveFood)
        {
            bs.Eating = 28f;
            bs.GivenFood = true;
            bs.Eating = 28f;
            gc.ResetItem();
            // FoodCounter picks the effect: the first four feedings each divide speed by 3 and the
            // fifth multiplies it by 4, e.g. speed 81 goes to 27, 9, 3, 1, then 4; later feedings
            // match no branch and leave speed unchanged.
            if (bs.FoodCounter == 0)
            {
                bs.FOOD.PlayOneShot(bs.Meat1);
                bs.speed = bs.speed / 3f;
            }
            if (bs.FoodCounter == 1)
            {
                bs.FOOD.PlayOneShot(bs.Meat2);
                bs.speed = bs.speed / 3f;
            }
            if (bs.FoodCounter == 2)
            {
                bs.FOOD.PlayOneShot(bs.Meat3);
                bs.speed = bs.speed / 3f;
            }
            if (bs.FoodCounter == 3)
            {
                bs.FOOD.PlayOneShot(bs.Meat4);
                bs.speed = bs.speed /3f;
            }
            if (bs.FoodCounter == 4)
            {
                bs.FOOD.PlayOneShot(bs.Regret);
                bs.speed = bs.speed * 4f;
            }
            bs.FoodCounter = bs.FoodCounter + 1f;

            GiveFoodToSilinda();

            
        }
        if (bs.GivenFood)
        {
            // Eating falls 1 per second from 28, so GivenFood clears after about 25.4 s.
            bs.Eating -= 1f * Time.deltaTime;
            if (bs.Eating < 2.6f)
            {
                bs.GivenFood = false;
            }
        }
    }

    /// <summary>
    /// Counts other than 0, 1 and 20 change nothing, so the last visibility state persists until
    /// another of those counts is reached.
    /// </summary>
    void FixedUpdate()
    {
        if (gc.mnotebooks == 0)
        {
            NiceBaldi.SetActive(false);
            Baldi.SetActive(false);
        }

        if (gc.mnotebooks == 1)
        {
            NiceBaldi.SetActive(false);
            Baldi.SetActive(true);
        }
        
        if (gc.mnotebooks == 20)
        {
            NiceBaldi.SetActive(true);
            Baldi.SetActive(false);
        }
    }

    void GiveFoodToSilinda()
    {
        bs.GivenFood = true;
        Debug.Log("Food given to Silinda.");

        StartCoroutine(ResetGiveFood());
    }

    /// <summary>
    /// Blocks further feeding for one second after each feed by holding canGiveFood false.
    /// </summary>
    System.Collections.IEnumerator ResetGiveFood()
    {
        canGiveFood = false;
        yield return new WaitForSeconds(1f);

        canGiveFood = true;
    }
}
