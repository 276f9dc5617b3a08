/*
 * Moves a NavMeshAgent between chasing the player and wandering. The object named TutorBaldi
 * chases only while the player is 15 or more units away. Every other agent chases when a raycast
 * toward the player first hits something tagged Player. Otherwise, once it has nearly stopped and
 * its cooldown is spent, it wanders or chases as isSmart says. Each new destination resets a
 * one-second cooldown, and db shows whether the agent is chasing.
 */
using UnityEngine;
using UnityEngine.AI;

public class AgentTest : MonoBehaviour
{
    public bool db = false;
    public Transform player;
    public Transform wanderTarget;
    public AILocationSelectorScript wanderer;
    public float coolDown;
    private NavMeshAgent agent;
    /// <summary>
    /// 0 means wander and 1 means head for the player; any other value leaves a stopped, unsighted
    /// agent idle.
    /// </summary>
    public float isSmart = 0f;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        Wander();
    }

    // Update is called once per frame
    void Update()
    {
        if (coolDown > 0) { coolDown -= 1f * Time.deltaTime; }
    }
    void FixedUpdate()
    {
        if (this.gameObject.name == "TutorBaldi")
        {
            if (Vector3.Distance (transform.position, player.position) < 15)
            {
                // Setting the destination to its own position halts the agent where it stands.
                agent.SetDestination(transform.position);
                db = false;
            }
            else
            {
                db = true;
                TargetPlayer();
            }
        }
        else
        {
            // For these agents the cooldown also drops in Update, so it runs out in less than one
            // second.
            if (coolDown > 0) { coolDown -= 1f * Time.deltaTime; }
            Vector3 dirToPlayer = player.position - transform.position;

            //RAYCAST TO PLAYER
            RaycastHit hit;
            if (Physics.Raycast(transform.position, dirToPlayer, out hit, Mathf.Infinity, 3, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player")
            {
                db = true;
                TargetPlayer();
            }
            else
            {
                db = false;
                // A speed of 1 or less counts as arrived or stalled.
                if (agent.velocity.magnitude <= 1f && coolDown <= 0)
                {
                    if (isSmart == 0f) {
                        Wander();
                    }
                    if (isSmart == 1f) {
                        TargetPlayer();
                    }
                }
            }
        }
    }

    void Wander()
    {
        wanderer.GetNewTarget();
        agent.SetDestination(wanderTarget.position);
        coolDown = 1.0f;
    }

    void TargetPlayer()
    {
        agent.SetDestination(player.position);
        coolDown = 1.0f;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Phonty" && collision.collider.gameObject.name.Contains("El_Door (3)"))
        {
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Door_Breaking"), collision.transform.position);
            Destroy(collision.collider.gameObject);
        }
    }
}
