using UnityEngine;

public class PhontyWakeUp : MonoBehaviour
{
public GameObject Phonty;
public GameObject PhontyPhonograph;
public Transform playerTransform; 
public float Timer;
public GameControllerScript gc;
public Transform player;
public GameObject WindUp;
    // Start is called before the first frame update
    void Start()
    {
        Timer = 0;
    }
    void Update()
    {
        // Counts seconds since Start. After 2 s the phonograph hides. After 6.65 s Phonty and
        // WindUp show, and both are re-set every frame after that.
        Timer += 1 * Time.deltaTime;
        
        // still got no clue where this ray was for
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        
        if (Timer > 2)
        {
            PhontyPhonograph.SetActive(false);
        }

        if (Timer > 6.65f)
        {
            Phonty.SetActive(true);
            WindUp.SetActive(true);
        }
    }
}
