/*
 * Moves a Rigidbody projectile. Each frame Update rebuilds speed from the Staff, Lemon and Wood
 * flags and their timers, sets the velocity along the object's forward axis, and destroys the
 * object once lifeSpan, LemonTimer or WoodTimer drops below zero. Touch, called from
 * OnTriggerStay, wears WoodTimer down while an object named Baldi stays in the trigger.
 */
using UnityEngine;

public class BsodaSparyScript : MonoBehaviour
{
    public float speed;
    public GameControllerScript gc;
    public float lifeSpan;
    public float Staff;
    private Rigidbody rb;
    public float Timer;
    public GameObject Sprite;
    public float Wood;
    public float WoodTimer;
    public float Lemon;
    public float LemonTimer;
    public float StaffTimer;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.velocity = transform.forward * speed;
        // This runs after the launch velocity is set, so it only changes the stored speed. With
        // speed 2 it gives 2 + 0.25 - 5 + 40 = 37.25.
        speed = speed + 0.25f - 5f + (speed * 20f);
        WoodTimer = 5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Staff == 1f) {
            speed = 35f;
            // Time.deltaTime is scaled, so while timeScale is 7 the 7-unit limit is reached after
            // about one real second.
            StaffTimer += 1f * Time.deltaTime;
            if (StaffTimer < 7f) {
                Time.timeScale = 7f;
            }
            if (StaffTimer > 7f) {
                Time.timeScale = 1f;
                Staff = 0f;
            }
        }
        if (Lemon == 1f) {
            LemonTimer -= 1f * Time.deltaTime;
            if (LemonTimer < 0f) {
                Destroy(gameObject, 0f);
            }
        }
        if (Wood == 1f) {
            speed = 0f;
        }
        if (Wood == 0f) {
            Timer += 1f * Time.deltaTime;
            speed = speed + 0.25f - 5f + (speed * 3f);
            // Both tests can hold at once. Between Timer 0.1 and 1.1 the next block wins and speed
            // ends at 30, so speed stays 0 only until Timer passes 0.1.
            if (Timer < 1.1f && Staff == 0f) {
                speed = 0f;
            }
            if (Timer > 0.1f) {
                speed = 30f;
                Sprite.SetActive(true);
            }
        }
        // A speed of 30 gives 120 units per second.
        rb.velocity = transform.forward * speed * 4f;
        lifeSpan -= Time.deltaTime;
        if (lifeSpan < 0f) {
            Destroy(gameObject, 0f);
        }
        if (WoodTimer < 0f) {
            Destroy(gameObject, 0f);
        }
    }

    // A spray destroyed before StaffTimer passes 7 puts the time scale back itself.
    void OnDestroy() {
        if (Staff == 1f) {
            Time.timeScale = 1f;
        }
    }

    void OnTriggerStay(Collider other) {
        Touch(other);
    }

    public void Touch(Collider other) {
        if (other.transform.name == "Baldi" & !gc.debugMode) {
            if (Lemon == 0f) {
                // WoodTimer starts at 5. Each stay call takes off two fixed steps when Lemon is 0
                // and one otherwise.
                WoodTimer -= Time.deltaTime;
            }
            WoodTimer -= Time.deltaTime;
        }
        if (other.transform.name == "Baldi" & !gc.debugMode) {
            if (Lemon == 1f) {
                Destroy(gameObject, 0f);
                Lemon = 2f;
            }
        }
    }
}
