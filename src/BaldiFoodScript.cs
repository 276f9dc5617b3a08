/*
 * Lets the player feed Baldi by right-clicking with item 12 selected within 7 units of silinda, at
 * most once per second. Each feeding sets BaldiScript's soda, lemon and eating values and calls
 * the controller's ResetItem. It then plays a sound chosen by how many times Baldi has been fed,
 * and the fifth feeding also quadruples his speed. It also plays a one-time sound once LemonBerry
 * reaches zero after the fourth feeding, and shows Baldi or NiceBaldi from the mnotebooks count.
 */
using System.Collections;
using UnityEngine;

public class BaldiFoodScript : MonoBehaviour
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

    public float Said;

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

        FixedUpdate();

        isRightClick = Input.GetMouseButtonDown(1);
        hasCorrectItem = gc.item[gc.itemSelected] == 12;
        isSilindaInRange = Vector3.Distance(player.transform.position, silinda.transform.position) < 7.0f;

        if (isRightClick && hasCorrectItem && isSilindaInRange && canGiveFood)
        {
            bs.BaldiSoda = 1f;
            bs.LemonBerry = 1f;
            bs.Eating = 3f;
            bs.LemonTimer = 8;
            bs.GivenFood = true;
            bs.Eating = 3f;
            gc.ResetItem();
            if (bs.FoodCounter == 0) {bs.FOOD.PlayOneShot(bs.Meat1);}
            if (bs.FoodCounter == 1) {bs.FOOD.PlayOneShot(bs.Meat2);}
            if (bs.FoodCounter == 2) {bs.FOOD.PlayOneShot(bs.Meat3);}
            if (bs.FoodCounter == 3) {bs.FOOD.PlayOneShot(bs.Meat4);}
            // FoodCounter 4 means this is the fifth feeding; any later feeding plays no sound and
            // leaves the speed unchanged.
            if (bs.FoodCounter == 4) {bs.FOOD.PlayOneShot(bs.Regret);bs.speed = bs.speed * 4f;}
            bs.FoodCounter = bs.FoodCounter + 1;
            // This sets GivenFood again and starts the one-second cooldown held in canGiveFood.
            GiveFoodToSilinda();
        }
        if (bs.GivenFood) {
            bs.Eating -= 1f * Time.deltaTime;
            if (bs.Eating < 2.6f) {bs.GivenFood = false;}
        }
    }
    void FixedUpdate()
    {
        // FoodCounter stays at 4 only between the fourth and fifth feedings, and Said keeps DIE
        // from playing twice.
        if (bs.LemonBerry == 0 && bs.FoodCounter == 4 && Said == 0){
            bs.FOOD.PlayOneShot(bs.DIE);
            Said = 1;
        }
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
