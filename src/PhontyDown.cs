/*
 * Each frame casts a ray from the screen centre. While it hits a collider tagged Phonty within 15
 * units of the player, WindUp is shown and Timer is reset to zero. Otherwise Timer grows every
 * frame, and PhontyPhonograph stays active until Timer passes 8,500,000, after which it is hidden.
 */
using UnityEngine;

public class PhontyDown : MonoBehaviour
{
public GameObject PhontyPhonograph;
public Transform playerTransform; 
public float Timer;
public GameObject WindUp;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));

        
            RaycastHit hit;
        
            // The && binds looser than &, so the tag and distance test is evaluated only when the
            // raycast hits.
            if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Phonty" &  Vector3.Distance(playerTransform.position, hit.transform.position) <= 15f)
            {
                WindUp.SetActive(true);
                Timer = 0;
                if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Phonty" &  Vector3.Distance(playerTransform.position, hit.transform.position) <= 5f)
                {
                    WindUp.SetActive(true);
                Timer = 0;
                }
                if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Phonty" &  Vector3.Distance(playerTransform.position, hit.transform.position) <= 5f)
                {
                    WindUp.SetActive(false);
                }
            
            // The nested 5-unit checks switch WindUp on and off within the frame, but this line
            // leaves it active at the end of the branch.
            WindUp.SetActive(true);
            }
            else
            {
            // Each frame adds 1 plus Timer*deltaTime/24. At 60 fps the second term is about
            // Timer*0.0007, so growth compounds slowly on top of one per frame.
            Timer = 1 + Timer + (Timer * Time.deltaTime/24);
            if (Timer < 8500000)
            {
                PhontyPhonograph.SetActive(true);
            }
            else if (Timer > 8500000) {
                PhontyPhonograph.SetActive(false);
            }

            }

            

        }
    }
