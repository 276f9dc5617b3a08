/*
 * Shows timed subtitle lines on a UI Text with a background panel. Update picks a message number
 * (Subt) and a countdown in seconds (Clock) from game and player state, and DisplaySubtitle maps
 * that number and the current Level to a text. The `said` field records the stage that has been
 * reached, so the triggers fire in order: the opening message, the messages once gc.spoopMode
 * turns on, and a message when bs.Talked becomes 1. When Clock goes below zero, ResetClock clears
 * Subt, Tick and the panel, which ends the current line.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubTitlesScript : MonoBehaviour
{

    public Text Sub;
    public GameObject bg;
    /// <summary>
    /// Level selects which set of texts DisplaySubtitle uses; only 0, 6, 7 and 8 have texts, so any
    /// other value shows nothing.
    /// </summary>
    public float Character, Level;
    /// <summary>
    /// Clock holds the seconds left for the current subtitle; Subt is the message number to show,
    /// and 0 means none.
    /// </summary>
    public float Clock, Subt;

    /// <summary>
    /// Timer starts at 10 and works only as a stage marker: it becomes -1 after message 3 and -2
    /// after message 4.
    /// </summary>
    public float Timer;
    /// <summary>
    /// Tick at 666 or 667 loads a 14 or 6 second Clock; any value of 666 or above skips
    /// DisplaySubtitle until ResetClock sets it back to 0.
    /// </summary>
    public float Tick;

    /// <summary>
    /// said stages: 0 means nothing shown yet, 1 follows the first message, 2 and 3 are spoop
    /// messages 3 and 4, 5 is the Baldi message, and 99999 is idle after the spoop sequence.
    /// </summary>
    public float said;
    private MathGameScript MGS;
    private PlayerScript ps;
    private GameControllerScript gc;
    private BaldiScript bs;

    void Start()
    {
        // Initialize references
        MGS = FindObjectOfType<MathGameScript>();
        ps = FindObjectOfType<PlayerScript>();
        gc = FindObjectOfType<GameControllerScript>();
        bs = FindObjectOfType<BaldiScript>();

        // Debug to ensure proper references
        if (MGS == null) Debug.LogError("MathGameScript not found in the scene!");
        if (ps == null) Debug.LogError("PlayerScript not found in the scene!");
        if (gc == null) Debug.LogError("GameControllerScript not found in the scene!");
        if (bs == null) Debug.LogError("BaldiScript not found in the scene!");

        // With Clock at 12, the check that hides bg does not fire for about the first 12 seconds;
        // a positive Timer lets the first spoop step run once.
        Clock = 12;
        Timer = 10;
    }

    void Update()
    {
        // Subtitle logic for the player starting 
        if(said == 0 && gc.spoopMode == false && gc.notebooks == 1 && ps.YCTP < 0.1f)
        {
            // This runs only while said is 0, spoop mode is off, exactly one notebook is held and
            // ps.YCTP is below 0.1. Message 1.5 shows for 5 seconds, and said 1 stops it from
            // repeating.
            Subt = 1.5f;
            Clock = 5;
            said = 1;
        }
        // This hides the panel as soon as Clock is at or below zero, before this frame's
        // countdown.
        if (Clock <= 0)
            bg.SetActive(false);


        if (gc.spoopMode && said == 0)
        {
            // If spoop mode starts while said is still 0, message 2 shows for half a second. Then
            // said 1 lets HandleSpoopMode's first step run once Clock has been reset to 0.
            Clock = 0.5f;
            Subt = 2;
            said = 1;
        }

        if (gc.spoopMode && ps.YCTP < 0.1f)
        {
            // The spoop stages advance only while ps.YCTP is below 0.1; at other times they pause.
            HandleSpoopMode();
        }
        // Update the Clock (countdown timer)
        Clock -= Time.deltaTime;
        // Clock never stays negative past this point, because ResetClock puts it back to 0. That
        // is why HandleSpoopMode waits for Clock below 0.01 or 0.1 instead of below zero.
        if (Clock < 0)
        {
            ResetClock();
        }

        // This runs after the reset, so a Subt cleared to 0 matches no case and draws nothing this
        // frame.
        HandleSubtitles();
    }

    // Spoop mode subtitle logic
    void HandleSpoopMode()
    {
        // Trace: from said 1 with Clock back at 0, message 3 runs for 5 s (said 2), then message 4
        // runs for 8.3 s (said 3). Then the panel is hidden and said becomes 99999.
        if (said == 1 && Timer > 0 && Clock < 0.01f)
        {
            Subt = 3;  // First spoop message
            Clock = 5;
            Timer = -1;
            said = 2;
        }

        // Timer is -1 only between messages 3 and 4. After that, the block is entered only when
        // Clock is below 0.1 or said is 2.
        if (Timer == -1 || (Clock < 0.1f) || said == 2)
        {
            // Clock is 5 when said becomes 2, so this waits until message 3 has run out.
            if(said == 2 && Clock < 0.1)
            {
                Subt = 4;  // Second spoop message
                Clock = 8.3f;
                Timer = -2;
                said = 3;
            }


            if (Clock < 0.1 && said == 3)
            {
                // Clock at -0.1 makes this frame's countdown call ResetClock at once. said 99999
                // matches no stage, so only the Baldi check below can start a new message.
                Clock = -0.1f;
                bg.SetActive(false);
                said = 99999;
            }

            // This fires when bs.Talked is 1 in any stage except 3 and 5, so it cannot cut into
            // message 4. Message 5 shows for 10 seconds.
            if (bs.Talked == 1 && said != 5 && said != 3) 
            {
                Subt = 5;  // Baldi has talked
                Clock = 10;
               
                said = 5;
            }

            if (said == 5 && Clock < 0.1f)
            {
                Clock = 0;
                // Setting bs.Talked to 2 keeps the check above from firing again. said 3 sends the
                // next call to the hide step, which ends at 99999.
                bs.Talked = 2;
                said = 3;

            }

            if (said == 6 && Clock < 0.1f)
            {
                said = 3;
            }
        }
    }

    // Resetting the Clock and hiding the subtitle background
    void ResetClock()
    {
        // Zeroing Tick lets DisplaySubtitle run again, and Subt 0 matches no case, so nothing is
        // drawn until a new message is chosen.
        Tick = 0;
        Subt = 0;
        Clock = 0;
        bg.SetActive(false);
    }

    // Handling subtitles for different events
    void HandleSubtitles()
    {
        // Moving Tick to 2000 makes these one-shot and keeps DisplaySubtitle off until ResetClock.
        if (Tick == 666f)
        {
            Clock = 14f;
            Tick = 2000;
        }
        else if (Tick == 667f)
        {
            Clock = 6f;
            Tick = 2000;
        }

        if (Tick < 666f)
        {
            // A negative Tick clears the message and hides the panel before DisplaySubtitle runs.
            if (Tick < 0)
            {
                Subt = 0;
                bg.SetActive(false);
            }

            DisplaySubtitle();
        }
    }

    // Helper function to display the right subtitle based on the level
    void DisplaySubtitle()
    {
        // For Level 0 the text set also depends on whether gc.difficulty is -1. Subt values with
        // no case, including 0, leave the current text unchanged.
        if (Level == 0 && gc.difficulty == -1)  // Default level 0 subtitles puss
        {
            switch (Subt)
            {
                case 1:
                    SetSubtitle("Oh, hi there. Welcome. Since you're new, you'll have to pass some exams. Go to the next classroom and let's solve some questions.");
                    break;
                case 2:
                    // Message 2 shows only while fewer than two notebooks are held.
                    if (gc.notebooks < 2)
                        SetSubtitle("Question 5 is too hard for puss mode. I won't make you solve it.");
                    break;
                case 5:
                    SetSubtitle("Hey, I want to make the game a little bit more exciting. I will walk a little bit quieter. This will be very fun I guess, isn't it?");
                    break;
                case 6:
                    SetSubtitle("Congratulations, you solved all 10 notebooks and you think you're done yet? No, find the 11th notebook, it has the hardest examples you've ever seen!");
                    break;
                default:
                    break;
            }
        }
        if (Level == 0 && gc.difficulty != -1)  // Default level 0 subtitles
        {
            switch (Subt)
            {
                case 1:
                    SetSubtitle("Hello there! I'm Baldi and I will be your math teacher. Go to the first classroom and grab the first math notebook. When you finish, I'll tell you what to do next.");
                    break;
                // The switch compares floats exactly; 1.5 matches because Update assigns the same
                // literal.
                case 1.5f:
                    SetSubtitle("For a prize, take this staff! You can teleport anywhere you want! Good luck and be careful.");
                    break;
                case 2:
                    if (gc.notebooks < 2)
                        SetSubtitle("Hey,");
                    break;
                case 3:
                    SetSubtitle("Hey, didn't I tell you to not make mistakes? Huh! That's it! It's time to resort.\r\n\r\n"); 
                    break;
                case 4:
                    SetSubtitle("To Violence!");
                    break;
                case 5:
                    SetSubtitle("Hey, I want to make the game a little bit more exciting. I will walk a little bit quieter. This will be very fun I guess, isn't it?");
                    break;
                case 6:
                    SetSubtitle("Congratulations, you solved all 10 notebooks and you think you're done yet? No, find the 11th notebook, it has the hardest examples you've ever seen!");
                    break;
                default:
                    break;
            }
        }
        if (Level == 6)  // Level 6 subtitles
        {
            switch (Subt)
            {
                case 1:
                    SetSubtitle("Hey there! Welcome to my school! Today's lesson is astronomy. Go to a classroom and complete the examples I give you. Good luck!");
                    break;
                case 2:
                    if (gc.notebooks < 2)
                        SetSubtitle("Question 5 is too hard for puss mode. I won't make you solve it.");
                    break;
                case 5:
                    SetSubtitle("Hey, I want to make the game a little bit more exciting. I will walk a little bit quieter. This will be very fun I guess, isn't it?");
                    break;
                case 6:
                    SetSubtitle("Congratulations, you solved all 10 notebooks and you think you're done yet? No, find the 11th notebook, it has the hardest examples you've ever seen!");
                    break;
                default:
                    break;
            }
        }
        if (Level == 7)  // Level 7 subtitles
        {
            switch (Subt)
            {
                case 1:
                    SetSubtitle("Hello. I'm RadioActiveCamera and welcome to the ICT floor. I will be your 2nd teacher in this planet. You know the rest.");
                    break;
                case 2:
                    if (gc.notebooks < 2)
                        SetSubtitle("Question 5 is too hard for puss mode. I won't make you solve it.");
                    break;
                case 5:
                    SetSubtitle("Hey, I want to make the game a little bit more exciting. I will walk a little bit quieter. This will be very fun I guess, isn't it?");
                    break;
                case 6:
                    SetSubtitle("Congratulations, you solved all 10 notebooks and you think you're done yet? No, find the 11th notebook, it has the hardest examples you've ever seen!");
                    break;
                default:
                    break;
            }
        }
        if (Level == 8)  // Level 8 subtitles
        {
            switch (Subt)
            {
                case 1:
                    SetSubtitle("Hello, and welcome to the floor of mine. I am your 4th teacher and I teach students Geometry. Join the next class and let's learn the shapes of mathematics.");
                    break;
                case 2:
                    if (gc.notebooks < 2)
                        SetSubtitle("Question 5 is too hard for puss mode. I won't make you solve it.");
                    break;
                case 5:
                    SetSubtitle("Hey, I want to make the game a little bit more exciting. I will walk a little bit quieter. This will be very fun I guess, isn't it?");
                    break;
                case 6:
                    SetSubtitle("Congratulations, you solved all 10 notebooks and you think you're done yet? No, find the 11th notebook, it has the hardest examples you've ever seen!");
                    break;
                default:
                    break;
            }
        }
    }

    // Helper function to show a subtitle and clear it once the clock has run out
    void SetSubtitle(string text)
    {
        // Tick ends at 1, below 666, so each frame keeps calling DisplaySubtitle and rewrites the
        // same text while Subt stays set.
        Tick = 666f;
        bg.SetActive(true);
        Sub.text = text;
        Tick = 1;
        if (Clock < 0)
            Subt = 0;
    }
}
