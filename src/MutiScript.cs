/*
 * Drives a NavMeshAgent enemy that starts chasing when the player is within detectionRadius, has a
 * clear line of sight and a movement key is held. Entering its trigger while a movement key is
 * held loads GameOver. Each frame it also counts down FlashTimer on a FlashEffectScript on the
 * same object.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class MutiScript : MonoBehaviour
{
    public GameObject player;
    public bool isChasing;
    public float detectionRadius = 60f;
    private NavMeshAgent agent;
    private FlashEffectScript flashEffect;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        flashEffect = GetComponent<FlashEffectScript>();
    }

    void Update()
    {
        float distanceToPlayer = Vector3.Distance(transform.position, player.transform.position);
        bool isPlayerRunning = Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow);
        bool isPlayerStrafing = Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow);

        if (distanceToPlayer < detectionRadius && CanSeePlayer())
        {
            if (isPlayerRunning || isPlayerStrafing)
            {
                if (!isChasing)
                {
                    // Speed triples only on the switch into chasing, so repeated detection does
                    // not compound it; nothing in this class clears isChasing, so the higher speed
                    // stays.
                    agent.speed *= 3f;
                }
                isChasing = true;
            }

            // The destination updates only while the player is in range and visible; otherwise the
            // agent keeps heading to the last position it was given.
            if (isChasing)
            {
                agent.SetDestination(player.transform.position);
            }
        }

        if (flashEffect != null)
        {
            // FlashTimer is lowered with no floor here, so it can go below zero.
            flashEffect.FlashTimer -= 1 * Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player)
        {
            bool isPlayerRunning = Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow);
            bool isPlayerStrafing = Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow);

            if (isPlayerRunning || isPlayerStrafing)
            {
                SceneManager.LoadScene("GameOver");
            }
        }
    }

    bool CanSeePlayer()
    {
        RaycastHit hit;
        Vector3 directionToPlayer = (player.transform.position - transform.position).normalized;

        // Only the first collider hit counts, so anything standing between enemy and player hides
        // the player.
        if (Physics.Raycast(transform.position, directionToPlayer, out hit, detectionRadius))
        {
            if (hit.collider.gameObject == player)
            {
                return true;
            }
        }
        return false;
    }
}
