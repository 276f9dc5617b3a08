using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class IcySodaScript : MonoBehaviour
{
    public float speed;
    public float lifeSpan;
    Rigidbody rb;
    public float Timer;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.velocity = transform.forward * speed;
        // The launch speed is used once. From the first Update on, velocity is set to forward*0,
        // so the body is held still, gravity included.
        speed = 0;

    }
    // Update is called once per frame
    void Update()
    {
        rb.velocity = transform.forward * speed;
        lifeSpan -= Time.deltaTime;
        if (lifeSpan < 0)
        {
            // The object goes on the first frame after lifeSpan drops below 0; a lifeSpan of 0 or
            // less at start removes it on the first Update.
            Destroy(gameObject, 0);
        }
    }
}
