/*
 * Drives an enemy whose NavMeshAgent runs at speed 14 while the player faces it and at 3
 * otherwise. When the player enters its trigger, it plays a jumpscare clip, swaps its sprite,
 * freezes its agent and lowers the player's ExtraSpeed. The trigger and both coroutines share
 * isSlowed, which blocks a second jumpscare until one of them clears it. Update builds
 * moveVelocity from input, and FixedUpdate applies it to the Rigidbody2D.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class MrJumpscareScript : MonoBehaviour
{
    public float normalSpeed = 0f;
    /// <summary>
    /// Written to the player's ExtraSpeed during the jumpscare; normalSpeed is the value
    /// ResetSpeedAfterDelay writes back.
    /// </summary>
    public float slowedSpeed = -200f;
    public float slowDuration = 5f;
    public float freezeDuration = 10f;

    private bool isSlowed = false;
    private Rigidbody2D rb;
    private Vector2 moveVelocity;

    public AudioClip jumpscareClip;
    private AudioSource audioSource;
    public Sprite jumpscareSprite;
    public GameObject spriteGameObject;
    private SpriteRenderer spriteRenderer;
    private Animator animator;

    private NavMeshAgent agent;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = spriteGameObject.GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        Vector2 moveInput = new Vector2(Input.GetAxis("Strafe"), Input.GetAxis("Forward"));
        // With the default normalSpeed of 0 the velocity is zero, so FixedUpdate leaves the body
        // where it is.
        moveVelocity = moveInput.normalized * normalSpeed;

        // Checked every frame, so the speed switches as soon as the player turns toward or away.
        if (IsPlayerLookingAtMe())
        {
            agent.speed = 14;
        }
        else
        {
            agent.speed = 3;
        }
    }

    void FixedUpdate()
    {
        rb.MovePosition(rb.position + moveVelocity * Time.fixedDeltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isSlowed)
        {
            StartCoroutine(SlowPlayer(other.gameObject));
            StartCoroutine(FreezeAgent());
        }
    }

    private IEnumerator SlowPlayer(GameObject player)
    {
        PlayerScript playerScript = player.GetComponent<PlayerScript>();
        if (playerScript != null)
        {
            isSlowed = true;
            playerScript.ExtraSpeed = slowedSpeed;

            audioSource.PlayOneShot(jumpscareClip);
            spriteRenderer.sprite = jumpscareSprite;
            // The animator is turned off so it cannot overwrite the jumpscare sprite;
            // ResetSpeedAfterDelay turns it back on.
            animator.enabled = false;

            yield return new WaitForSeconds(slowDuration);
            // The restore waits a further 5 seconds, so with the defaults ExtraSpeed stays at
            // slowedSpeed for 5 + 5 = 10 seconds.
            StartCoroutine(ResetSpeedAfterDelay(playerScript));
        }
    }

    private IEnumerator ResetSpeedAfterDelay(PlayerScript playerScript)
    {
        yield return new WaitForSeconds(5f);

        playerScript.ExtraSpeed = normalSpeed;
        isSlowed = false;
        animator.enabled = true;
    }

    private IEnumerator FreezeAgent()
    {
        if (agent != null)
        {
            agent.isStopped = true;
            agent.enabled = false;

            yield return new WaitForSeconds(freezeDuration);

            if (agent != null)
            {
                agent.enabled = true;
                agent.isStopped = false;
                // This also clears isSlowed, so with the defaults both coroutines clear it about
                // 10 seconds after contact, and whichever runs first re-arms the trigger.
                isSlowed = false;
            }
        }
    }

    private bool IsPlayerLookingAtMe()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player != null)
        {
            // The vector points from the player to this object. An angle under 45 degrees to the
            // player's forward puts this object inside a 90-degree cone ahead of the player:
            // straight ahead gives 0 degrees (true), side-on gives 90 (false).
            Vector3 directionToEnemy = (transform.position - player.transform.position).normalized;
            float angle = Vector3.Angle(player.transform.forward, directionToEnemy);

            if (angle < 45f)
            {
                return true;
            }
        }
        return false;
    }
}
