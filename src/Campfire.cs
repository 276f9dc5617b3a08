/*
 * Runs a campfire minigame. Timerz is the fire's remaining time: it counts down one unit per
 * second and drives the fire's scale, and running out loads GameOver. Separately, BeatTimer counts
 * down on screen, shows Baldi above 188, and loads ResultsMG when it runs out. Pressing E on
 * FireObject within 10 units feeds the fire from gc.notebooks, and the notebooks are cleared a
 * moment later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Campfire : MonoBehaviour
{
    public float Timerz;
    public GameObject Fire;
    public GameControllerScript gc;
    public Transform player;
    public float PutLogs;
    public float AnotherTimer;
    public float ThirdTimer;
    public bool fire;
    private Vector3 initialScale;
    public GameObject Baldi;
    public float Actualtimer;
    public Text Text;
    public float BeatTimer;
    public DifficultySliderScript DSS;



    // Start is called before the first frame update
    void Start()
    {
        Timerz = 30f;
        if (fire)
            initialScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (BeatTimer > 188f)
        {
            Baldi.SetActive(true);
        }
        // With Timerz at 1 or below this branch is skipped, so Baldi's active state is left as it
        // was.
        if (BeatTimer < 188f & Timerz > 1f)
        {
            Baldi.SetActive(false);
        }
        BeatTimer -= 1f * Time.deltaTime;
        Text.text = "" + BeatTimer;
        if (BeatTimer < 0f)
        {
            SceneManager.LoadScene("ResultsMG");
        }
        if (Timerz < 0f)
        {
            Baldi.SetActive(true);
            Timerz = -0.01f;
            SceneManager.LoadScene("GameOver");
        }
        if (fire)
        {
            // Scale tracks remaining time directly: 12 seconds left gives a scale of 12.
            transform.localScale = new Vector3(Timerz, Timerz, Timerz);
        }
        ThirdTimer -= 1f * Time.deltaTime;
        if (PutLogs > 0f)
        {
            AnotherTimer += 1f * Time.deltaTime;
            // Notebooks are cleared about 0.2 s after feeding. The 1 s cooldown set below keeps
            // the same notebooks from being used twice in that gap.
            if (AnotherTimer > 0.2f)
            {
                gc.notebooks = 0;
                PutLogs = 0;
                AnotherTimer = 0f;
            }
        }

        Timerz -= 1f * Time.deltaTime;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Input.GetKeyDown(KeyCode.E))
        {
            if (Physics.Raycast(ray, out hit)) // Perform the raycast
            {
                // ThirdTimer works as a cooldown and must drop below zero before another feed.
                if (ThirdTimer < 0f)
                {
                    if (hit.transform.name == "FireObject")
                    {
                        if (Vector3.Distance(player.position, transform.position) < 10f)
                        {
                            if (gc.notebooks > 0f)
                            {
                                // With 3 notebooks at difficulty 2 this adds 15.01 and then 10, so
                                // 25.01 in total.
                                Timerz += (gc.notebooks * 5.0f) + 0.01f;
                                Timerz += DSS.Difficulty * 5f;
                                // Only needs to be positive for the notebook-clearing step above
                                // to start.
                                PutLogs += 1f * Time.deltaTime;
                                ThirdTimer = 1f;
                            }
                        }
                    }
                }
            }
        }
    }
}
