/*
 * Drives a NavMeshAgent that waits for spoopMode and then repeatedly travels from base location1
 * to locations 2, 3 and 4 in turn, returning to base after each stop. Each stop plays its own
 * clip. At location2, a player still outside the room after a 5-second warning starts a chase. The
 * chase follows the player at 1.5 times speed until contact, which adds 5 to Baldi's
 * baldiTempAnger and restarts the patrol from base.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using System.Collections.Generic;

public class LiscaScript : MonoBehaviour
{
    public Transform location1;
    public Transform location2;
    public Transform location3;
    public Transform location4;

    public AudioClip audioPlayerInsideClass;
    public AudioClip audioCheckingWarning;
    public AudioClip audioChaseWarning;
    public AudioClip audioLocation3;
    public AudioClip audioLocation4;
    public AudioClip audioInitialWarning;

    private NavMeshAgent agent;
    private AudioSource audioSource;
    private PlayerScript playerScript;
    private GameControllerScript gc;
    private bool isMoving = false;
    private bool isChasing = false;
    private int nextLocation = 2;
    private bool initialWarningDone = false;
    private bool canPlayMoveWarning = true;
    public BaldiScript BaldiScript;
    public AudioClip Baldi;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
        // Needs scene objects named "Player" and "GameController"; if either is missing, Find
        // returns null and GetComponent throws.
        playerScript = GameObject.Find("Player").GetComponent<PlayerScript>();
        gc = GameObject.Find("GameController").GetComponent<GameControllerScript>();

        agent.angularSpeed = 1200f;
        gameObject.name = "Lisca";
        GoToLocation1();
        StartCoroutine(WaitForSpoopMode());
    }

    IEnumerator WaitForSpoopMode()
    {
        // Waits until gc exists and spoopMode is on, then keeps the audio muted for 10 seconds
        // before the patrol starts.
        yield return new WaitUntil(() => gc != null && gc.spoopMode);
        audioSource.mute = true;
        yield return new WaitForSeconds(10f);
        audioSource.mute = false;
        StartCoroutine(MainRoutine());
    }

    IEnumerator MainRoutine()
    {
        audioSource.PlayOneShot(audioInitialWarning);
        // A one-minute pause after the initial warning before the first timed trip.
        yield return new WaitForSeconds(1f * 60f);

        while (true)
        {
            // For example, at difficulty 2 this waits between 390 and 400 seconds.
            yield return new WaitForSeconds(GetRandomTimer());

            if (!isChasing)
            {
                if (canPlayMoveWarning)
                {
                    audioSource.PlayOneShot(audioCheckingWarning);
                    yield return new WaitForSeconds(3f);
                }

                switch (nextLocation)
                {
                    case 2:
                        GoToLocation2();
                        break;
                    case 3:
                        GoToLocation3();
                        break;
                    case 4:
                        GoToLocation4();
                        break;
                }

                // Update clears isMoving once ArrivedAtDestination is true, so this suspends until
                // the agent stops at the target.
                yield return new WaitUntil(() => !isMoving);

                // nextLocation still holds the stop just reached; it only advances after the
                // return to location1.
                if (nextLocation == 2)
                {
                    // HandleLocation2 may call StartChasing, which stops all coroutines including
                    // this one, so the steps below run only if no chase began.
                    yield return HandleLocation2();
                }
                else if (nextLocation == 3)
                {
                    audioSource.PlayOneShot(audioLocation3);
                }
                else if (nextLocation == 4)
                {
                    audioSource.PlayOneShot(audioLocation4);
                }

                yield return new WaitForSeconds(1f);

                GoToLocation1();

                yield return new WaitUntil(() => !isMoving);

                // Cycles 2, 3, 4, then back to 2.
                nextLocation = nextLocation == 4 ? 2 : nextLocation + 1;
                canPlayMoveWarning = true;
            }
        }
    }

    IEnumerator MoveAndWarnCoroutine(Vector3 targetPos, float delayBeforeMove)
    {
        yield return new WaitForSeconds(delayBeforeMove);
        MoveTo(targetPos);
        yield return new WaitUntil(() => !isMoving);
    }

    IEnumerator HandleLocation2()
    {
        // If the player is inside, only a clip plays; otherwise the player gets a warning and 5
        // seconds before the outside check is repeated.
        if (!playerScript.OutsideRoom)
        {
            audioSource.PlayOneShot(audioPlayerInsideClass);
            yield return new WaitForSeconds(1f);
        }
        else
        {
            audioSource.PlayOneShot(audioChaseWarning);
            yield return new WaitForSeconds(5f);

            if (playerScript.OutsideRoom)
            {
                StartChasing();
            }
            else
            {
                audioSource.PlayOneShot(audioPlayerInsideClass);
            }
        }
    }

    void GoToLocation1()
    {
        MoveTo(location1.position);
    }

    void GoToLocation2()
    {
        MoveTo(location2.position);
    }

    void GoToLocation3()
    {
        MoveTo(location3.position);
    }

    void GoToLocation4()
    {
        MoveTo(location4.position);
    }

    void MoveTo(Vector3 position)
    {
        // isMoving is set before the destination so Update can clear it on arrival.
        isMoving = true;
        agent.destination = position;
    }

    void Update()
    {
        if (isChasing)
        {
            // Retargets every frame so the agent follows the player's current position.
            agent.destination = playerScript.transform.position;
        }
        else if (isMoving && ArrivedAtDestination())
        {
            isMoving = false;
        }
    }

    bool ArrivedAtDestination()
    {
        // Arrival counts only when no path is still being computed, the remaining distance is
        // within the stopping distance, and the agent holds no path.
        return !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance && !agent.hasPath;
    }

    void StartChasing()
    {
        isChasing = true;
        gameObject.name = "Liscar";
        // For example, speed 10 becomes 15, and StopChasing divides by 1.5 to restore it;
        // StopAllCoroutines ends the patrol while chasing.
        agent.speed *= 1.5f;
        StopAllCoroutines();
    }

    void StopChasing()
    {
        isChasing = false;
        gameObject.name = "Lisca";
        agent.speed /= 1.5f;
        ReturnToBase();
    }

    void ReturnToBase()
    {
        GoToLocation1();
        // MainRoutine restarts from the top, so the initial warning and the one-minute pause
        // repeat before the next trip.
        StartCoroutine(MainRoutine());
    }

    void OnTriggerEnter(Collider other)
    {
        // Contact ends the chase only while chasing; patrol contact does nothing.
        if (other.gameObject.tag == "Player" && isChasing)
        {
            StopChasing();
            BaldiScript.baldiTempAnger += 5f;
            audioSource.PlayOneShot(Baldi);
        }
    }

    /// <summary>
    /// Returns the wait in seconds, which gets shorter as difficulty goes from 0 to 3; a null gc or
    /// any other difficulty uses 590 to 600.
    /// </summary>
    float GetRandomTimer()
    {
        if (gc == null)
        {
            return UnityEngine.Random.Range(590f, 600f);
        }

        switch (gc.difficulty)
        {
            case 0:
                return UnityEngine.Random.Range(790f, 800f);
            case 1:
                return UnityEngine.Random.Range(590f, 600f);
            case 2:
                return UnityEngine.Random.Range(390f, 400f);
            case 3:
                return UnityEngine.Random.Range(290f, 300f);
            default:
                return UnityEngine.Random.Range(590f, 600f);
        }
    }
}
