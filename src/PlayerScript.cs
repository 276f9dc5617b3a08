using UnityEngine;

/// <summary>
/// The player's state, on "Player": stamina, sanity and speeds, the flags other scripts set, and
/// the numbers the slider puzzles ask for. Mouse X turns the player while no number pad is open;
/// touching Baldi ends the game.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public float stamina = 100f;
    public float Sanity = 100f;
    public float walkSpeed;
    public float runSpeed;
    public float mouseSensitivity;
    /// <summary>
    /// Distance moved since the last frame over that frame's time.
    /// </summary>
    public float playerSpeed;
    public float ExtraSpeed;
    public float guilt;
    public float YCTP;
    public float NumberPad;
    public float Sweeper;
    public bool sweeping;
    public bool jumpRope;
    public bool OutsideRoom;
    public bool gameOver;
    /// <summary>
    /// NumberSlider's and NumberSlider2's answers, 100 to 150; ANum1 to ANum5 are the art
    /// sliders', 0 to 10.
    /// </summary>
    public int RandomNumber;
    public int RandomNumber2;
    public int ANum1;
    public int ANum2;
    public int ANum3;
    public int ANum4;
    public int ANum5;

    private Vector3 lastPosition;

    void Start()
    {
        RandomNumber = Random.Range(100, 151);
        RandomNumber2 = Random.Range(100, 151);
        ANum1 = Random.Range(0, 11);
        ANum2 = Random.Range(0, 11);
        ANum3 = Random.Range(0, 11);
        ANum4 = Random.Range(0, 11);
        ANum5 = Random.Range(0, 11);
        lastPosition = transform.position;
    }

    void Update()
    {
        if (Time.deltaTime > 0f)
        {
            playerSpeed = Vector3.Distance(transform.position, lastPosition) / Time.deltaTime;
        }
        lastPosition = transform.position;

        if (NumberPad == 0f && !gameOver)
        {
            transform.Rotate(0f, Input.GetAxis("Mouse X") * mouseSensitivity, 0f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.name == "Baldi")
        {
            gameOver = true;
        }
    }
}
