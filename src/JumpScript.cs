/*
 * Handles a charged jump: holding Space while grounded and above 20 stamina builds a hold time,
 * and releasing it launches a Jump coroutine whose velocity change and stamina cost scale with
 * that time. OnGUI draws the charge as a bar. Every frame Update also adds extra gravity through
 * gravityMultiplier, so falls and released jumps come down faster. Collision callbacks track
 * contact with objects whose names contain "ceiling".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class JumpScript : MonoBehaviour
{
    Rigidbody rb;
    private bool isGrounded;
    public float Power;
    public float baseJumpForce = 5.5f;
    public float maxJumpForce = 255f;
    public float maxHoldTime = 1f;
    public float maxStaminaCost = 20f;
    PlayerScript ps;
    public float Timer;

    public float fallMultiplier = 4f;
    public float lowJumpMultiplier = 4f;
    private float gravityMultiplier = 1f;
    private bool isJumping;
    private float jumpStartTime;
    private bool isTouchingCeiling;

    private float jumpHoldTime;
    private Rect rectangle = new Rect(Screen.width / 2 - 150, Screen.height / 2 + 50, 300, 20);
    private float maxArrowPosition;
    private float extraSpeed = 5f;
    private float slowDownTimer;
    public float slowDownDuration = 2f;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        ps = GetComponent<PlayerScript>();
        if (ps == null)
        {
            Debug.LogError("PlayerScript not found on the GameObject. Please ensure that the PlayerScript is attached.");
        }
        maxArrowPosition = rectangle.x + rectangle.width;
    }

    void Update()
    {
        if (ps != null)
        {
            // Timer only advances once it is already above 0.5, then wraps to 0 after passing 2.2.
            if (Timer > 0.5f)
            {
                Timer += Time.deltaTime;
            }
            if (Timer > 2.2f)
            {
                Timer = 0;
            }
            // Grounded means any collider within 4.5 units straight below the object's position.
            isGrounded = Physics.Raycast(transform.position, Vector3.down, 4.5f);

            if (Input.GetKey(KeyCode.Space) && isGrounded && ps.stamina > 20)
            {
                // Increment jump hold time while holding space
                jumpHoldTime += Time.deltaTime;
                // Clamping keeps the hold at most maxHoldTime, which lets the GUI arrow reach the
                // bar's end exactly.
                jumpHoldTime = Mathf.Clamp(jumpHoldTime, 0f, maxHoldTime);
            }

            // If either check fails on release, jumpHoldTime is not reset and carries over into
            // the next charge.
            if (Input.GetKeyUp(KeyCode.Space) && isGrounded && ps.stamina > 20)
            {
                // Perform jump when space is released
                Power = 5f;
                StartCoroutine(Jump(jumpHoldTime));
                jumpHoldTime = 0f; // Reset jump hold time after jumping
            }

            if (rb.velocity.y < 0)
            {
                // Falling down
                gravityMultiplier = Mathf.Lerp(gravityMultiplier, fallMultiplier, Time.deltaTime * 4.0f);
            }
            else if (rb.velocity.y > 0 && !Input.GetKey(KeyCode.Space))
            {
                // Rising but not holding jump
                gravityMultiplier = Mathf.Lerp(gravityMultiplier, lowJumpMultiplier, Time.deltaTime * 4.0f);
            }

            // Unity already applies normal gravity, so only the surplus (multiplier − 1) is added:
            // at multiplier 4 and gravity −9.81 that is −29.43 per second, four times gravity in
            // total. The multiplier stays put while rising with Space held.
            rb.velocity += Vector3.up * Physics.gravity.y * (gravityMultiplier - 1) * Time.deltaTime;
        }

        if (isTouchingCeiling)
        {
            // While the flag stays set, a new one-second clearing coroutine starts every frame.
            StartCoroutine(ClearCeilingTouchAfterDelay(1f));
        }
    }

    private IEnumerator Jump(float holdTime)
    {
        if (ps != null && ps.stamina > 20)
        {
            float elapsedTime = 0f;
            isJumping = true;
            jumpStartTime = Time.time;

            // Scale the jump force by how long the jump was held
            float extraJumpForce = Mathf.Lerp(baseJumpForce, maxJumpForce, holdTime / maxHoldTime);
            // VelocityChange adds the value directly to velocity regardless of mass; with the
            // defaults a 0.5 s hold gives 5.5 + 0.5 × 249.5 = 130.25.
            rb.AddForce(Vector3.up * extraJumpForce, ForceMode.VelocityChange);

            // The cost scales the same way, 0.5 s costing 10. Since the cost is at most 20 and
            // stamina was above 20, stamina stays positive.
            float staminaCost = Mathf.Lerp(0f, maxStaminaCost, holdTime / maxHoldTime);
            ps.stamina -= staminaCost;

            extraSpeed = 5.0f; // Reset extra speed
            slowDownTimer = 0f;

            while (elapsedTime < 0.6f)
            {
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            

            isJumping = false;
        }
    }

    private IEnumerator ClearCeilingTouchAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isTouchingCeiling = false; // Reset the flag
    }

    private void OnCollisionStay(Collision other)
    {
        if (other.gameObject.name.Contains("ceiling"))
        {
            isTouchingCeiling = true;
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.name.Contains("ceiling"))
        {
            isTouchingCeiling = false;
        }
    }

    void OnGUI()
    {
        // Check if player has more than 20 stamina
        if (ps != null && ps.stamina > 20)
        {
            if (jumpHoldTime == 0f)
            {
                return;
            }

            // Adjust GUI scaling based on screen resolution dynamically
            float scaleX = Screen.width / 1920f;
            float scaleY = Screen.height / 1080f;
            // The matrix maps a 1920×1080 layout onto the screen, so the fixed bar at x 810 with
            // width 300 is centred at 960.
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scaleX, scaleY, 1f));

            // Define the fixed rectangle
            Rect rect = new Rect(810, 590, 300, 20);

            // Draw a box for the fixed rectangle
            GUI.Box(rect, "");

            // Calculate the X position of the arrow based on jumpHoldTime
            float arrowX = Mathf.Lerp(rect.x, rect.x + rect.width, jumpHoldTime / maxHoldTime);

            // Create a label for the arrow indicator
            GUI.color = Color.red;
            GUI.Label(new Rect(arrowX - 5, rect.y - 5, 20, rect.height), $"▲ {jumpHoldTime:F2}s");
            GUI.color = Color.white;
            // Because jumpHoldTime is clamped to maxHoldTime, arrowX lands on the bar's right end
            // exactly at full charge.
            if (Mathf.Approximately(arrowX, rect.x + rect.width))
            {
                GUI.Label(new Rect(rect.x + rect.width + 10, rect.y, 200, 20), "Max Hold Time");
            }
        }   
    }
}
