/*
 * Runs a five-problem arithmetic quiz on Unity UI. Start builds every problem and its answer up
 * front from gc.difficulty, shows the first one, and starts a loop that speaks the current answer
 * digit by digit while the input field is empty. Answers come in through the check button or
 * several keys in Update. CheckAnswer grades each one, marks the matching result image, logs the
 * line, and either advances currentProblem or, at difficulty -1, keeps the player on the same
 * problem. currentProblem is the shared cursor read by the display, audio and grading code, and
 * coroutines delay each step after grading until control passes to MathGameScript's CheckAnswer
 * and ExitGame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MathProblemGames : MonoBehaviour
{
    public Text truncateText; // Reference to the Truncate text object
    public Text questionText;
    public InputField playerAnswer;
    public Button checkButton;
    public Text resultList;
    public Image[] resultImages;
    public Sprite questionSprite;
    public Sprite correctSprite;
    public Text EndingText;
    /// <summary>
    /// Set once in Start to 0..9, because Range's int upper bound is exclusive. GetGeneratedNumber
    /// returns it, and Update shows it on EndingText when the controller reports 20 notebooks.
    /// </summary>
    public int randomNumber;
    public Sprite incorrectSprite;
    public AudioClip correctSound;
    public AudioClip incorrectSound;
    public AudioSource audioSource;
    public AudioClip[] milestoneClips;
    public Texture endTexture;
    public RawImage displayTexture;
    public AudioClip[] digitClips;
    public AudioClip[] wrongAnswerSounds;
    public AudioClip[] difficultyMinusOneWrongSounds;
    /// <summary>
    /// answers[i] holds the integer expected for problems[i]; GenerateProblems fills both together
    /// and currentProblem indexes both, so they must stay the same length.
    /// </summary>
    private int[] answers = new int[5];
    private string[] problems = new string[5];
    /// <summary>
    /// Index of the problem being shown and graded, 0..4 during play; reaching 5 (problems.Length)
    /// ends the quiz.
    /// </summary>
    public int currentProblem;
    private System.Random random = new System.Random();
    private string resultLog = "";
    /// <summary>
    /// -1 means no milestone clip has played yet, so index 0 is not filtered out as a repeat.
    /// </summary>
    private int lastPlayedMilestoneIndex = -1;
    /// <summary>
    /// Only Update's key path reads this; the check button's listener calls CheckAnswer without it.
    /// </summary>
    private bool canCheckAnswer = true; // Blocks repeated key-triggered checks for a short delay

    private MathGameScript mathGameScript;
    private BaldiScript baldiScript;
    private GameControllerScript gc;

    public int GetGeneratedNumber()
    {
        return randomNumber; // Method to access the generated number
    }

    void Start()
    {
        mathGameScript = FindObjectOfType<MathGameScript>();
        gc = FindObjectOfType<GameControllerScript>();
        

        // Find BaldiScript only if LanguageLevel is false
        if (!gc.LanguageLevel)
        {
            // Only this path assigns the baldiScript field. In the LanguageLevel branch below the
            // lookup goes into a local that is used only for logging, so HandleWrongAnswer finds
            // the field null and adds no anger in that mode.
            baldiScript = FindObjectOfType<BaldiScript>();
        }

        if (gc != null && gc.LanguageLevel)
        {
            GameObject baldiGameObject = GameObject.Find("Baldi");
            if (baldiGameObject != null)
            {
                BaldiScript baldiScript = baldiGameObject.GetComponent<BaldiScript>();
                if (baldiScript != null)
                {
                    Debug.Log("Baldi and BaldiScript found.");
                }
                else
                {
                    Debug.LogWarning("BaldiScript not found on Baldi.");
                }
            }
            else
            {
                Debug.LogWarning("GameObject named 'Baldi' not found.");
            }
        }

        randomNumber = UnityEngine.Random.Range(0, 10);
        // Problems must exist before DisplayProblem and the digit loop read
        // problems[currentProblem] and answers[currentProblem].
        GenerateProblems();
        DisplayProblem();

        if (!gc.spoopMode)
        {
            PlayMilestoneClip(0); // Play the first milestone clip when the first problem is displayed
        }

        if (checkButton != null)
        {
            checkButton.onClick.AddListener(CheckAnswer);
        }

        StartCoroutine(PlayAnswerDigitsForProblem());
    }

    IEnumerator PlayAnswerDigitsForProblem()
    {
        // Loop until the game is complete; nothing is spoken while the player is typing
        while (currentProblem < answers.Length && playerAnswer != null)
        {
            // The answer is read on each pass, so it is the shown problem's answer.
            int answer = answers[currentProblem];
            // Speaks only while the field is empty; once the player types anything, a pass just
            // waits. Each pass takes the spoken time plus 2 s, e.g. answer 24 gives 2 s of digits
            // and then 2 s of pause.
            if (string.IsNullOrEmpty(playerAnswer.text))
                yield return PlayAnswerDigits(answer);
            yield return new WaitForSeconds(2f); // Delay before restarting the loop
        }
    }

    IEnumerator PlayAnswerDigits(int answer)
    {
        // Example: -5 becomes "-5"; the minus clip plays, Substring(1) leaves "5", then one digit
        // clip plays, with one second between sounds.
        string answerString = answer.ToString();

        // If the answer is negative, play the "-" sound first
        if (answer < 0)
        {
            PlayDigitSound("-");
            answerString = answerString.Substring(1); // Remove the minus sign for digit processing
            yield return new WaitForSeconds(1f);
        }

        // Play each digit in the answer
        foreach (char digit in answerString)
        {
            if (digit >= '0' && digit <= '9') // Only play for digit characters
            {
                PlayDigitSound(digit.ToString());
                yield return new WaitForSeconds(1f);
            }
        }
    }

    void Update()
    {
        // Any of five keys triggers a check, but only while the lockout is off and a problem
        // remains, so the answers index in CheckAnswer stays in range.
        if (canCheckAnswer && currentProblem < problems.Length && (Input.GetKeyDown(KeyCode.LeftControl) ||
                               Input.GetKeyDown(KeyCode.LeftShift) ||
                               Input.GetKeyDown(KeyCode.Slash) ||
                               Input.GetKeyDown(KeyCode.Return) ||
                               Input.GetKeyDown(KeyCode.KeypadEnter)))
        {
            CheckAnswer();

            // Prevent further answer checks until the delay has passed
            canCheckAnswer = false;
            StartCoroutine(EnableCheckAnswerDelay());
        }

        // Checked every frame, so the text is rewritten each frame while the count is exactly 20.
        if (gc != null && gc.notebooks == 20 && EndingText != null)
        {
            EndingText.gameObject.SetActive(true);
            EndingText.text = $" {randomNumber}";
        }

        // Handle Truncate text display
        if (currentProblem >= 4 && truncateText != null && gc.difficulty != -1)
        {
            // Because Update runs every frame, this overrides the "Truncate: 0" and "Truncate: 2"
            // texts set by DisplayProblem and the loading coroutine once currentProblem reaches 4,
            // except at difficulty -1.
            truncateText.text = "Truncate: 666";
            truncateText.color = Color.red;
        }
    }

    IEnumerator EnableCheckAnswerDelay()
    {
        yield return new WaitForSeconds(0.5f); // Delay before allowing answer check again
        canCheckAnswer = true;
    }

    void PlayDigitSound(string digit)
    {
        // Digits are spoken only when gc.AlbertEnding is set; otherwise the call does nothing.
        if (gc.AlbertEnding)
        {
            int index = -1;
            if (digit == "-")
            {
                index = 10; // Index 10 holds the minus sound
            }
            else if (digit.Length == 1 && digit[0] >= '0' && digit[0] <= '9')
            {
                // '7' - '0' gives 7, so digitClips is indexed 0..9 by digit value. The minus needs
                // an eleventh clip at index 10, and the bounds check skips any index the array
                // lacks.
                index = digit[0] - '0';
            }

            if (index >= 0 && index < digitClips.Length && audioSource != null && digitClips[index] != null)
            {
                audioSource.PlayOneShot(digitClips[index]);
            }
        }
    }

    void GenerateProblems()
    {
        currentProblem = 0; // Reset currentProblem to 0 when generating new problems

        // Next(0, 9) excludes 9, so thirdNumber, num1 and num2 are 0..8. This bounds the answers: sums
        // up to 24, products up to 512, differences down to -8.
        int thirdNumber = random.Next(0, 9);

        // Each of the five slots draws fresh num1 and num2, while thirdNumber is shared by the
        // whole set.
        for (int i = 0; i < 5; i++)
        {
            int num1 = random.Next(0, 9);
            int num2 = random.Next(0, 9);

            // Check if difficulty is -1
            if (gc.difficulty == -1f)
            {
                // Difficulty -1 overrides every other rule: all five slots, including the last,
                // are plain sums.
                problems[i] = $"{num1} + {num2}";
                answers[i] = num1 + num2;
            }
            else if (i == 4 && gc.difficulty >= 0f && gc.difficulty <= 3f)
            {
                // For difficulties 0 to 3 the fifth slot is always this fixed text with expected
                // answer 666, so in those modes the inner switch below only fills slots 0..3.
                problems[i] = "EO383123RU38238127JS*482";
                answers[i] = 666;
            }
            else
            {
                switch (gc.difficulty)
                {
                    case 0:
                        // Difficulty 0 just shows one number for the player to type back.
                        problems[i] = $"{num1}";
                        answers[i] = num1;
                        break;

                    case 1:
                        problems[i] = $"{num1} + {num2}";
                        answers[i] = num1 + num2;
                        break;

                    case 2:
                        // Even slots add and odd slots subtract, e.g. slot 1 drawing 3 and 8 gives
                        // "3 - 8" with answer -5.
                        if (i % 2 == 0)
                        {
                            problems[i] = $"{num1} + {num2}";
                            answers[i] = num1 + num2;
                        }
                        else
                        {
                            problems[i] = $"{num1} - {num2}";
                            answers[i] = num1 - num2;
                        }
                        break;

                    case 3:
                        switch (i)
                        {
                            case 0:
                                problems[i] = $"{num1} + {num2} + {thirdNumber}";
                                answers[i] = num1 + num2 + thirdNumber;
                                break;

                            case 1:
                                // The product includes thirdNumber; if any factor is 0, the answer
                                // is 0.
                                problems[i] = $"{num1} * {num2} * {thirdNumber}";
                                answers[i] = num1 * num2 * thirdNumber;
                                break;

                            case 2:
                                // A zero divisor is shown as "/ 1" so the answer is num1;
                                // otherwise the quotient is floored, e.g. 7 / 2 = 3.5 gives 3.
                                problems[i] = num2 == 0 ? $"{num1} / 1" : $"{num1} / {num2}";
                                answers[i] = num2 == 0 ? num1 : Mathf.FloorToInt((float)num1 / num2);
                                break;

                            case 3:
                                problems[i] = $"{num1} - {num2}";
                                answers[i] = num1 - num2;
                                break;

                            default:
                                break;
                        }
                        break;

                    // Any other difficulty value leaves the slot as it was.
                    default:
                        break;
                }
            }
        }

        // Hide check button if all problems are solved, except when difficulty is -1
        if (gc.difficulty != -1f && currentProblem == 4 && checkButton != null)
        {
            checkButton.gameObject.SetActive(false);
        }
        else if (checkButton != null)
        {
            checkButton.gameObject.SetActive(true);
        }
    }

    void DisplayProblem()
    {
        // While in range, this shows the next problem and clears the field and the truncate text.
        // Past the end, it swaps in the end texture and hands off to MathGameScript with problem
        // 4.
        if (currentProblem < problems.Length)
        {
            if (questionText != null)
            {
                questionText.text = problems[currentProblem] + " =";
            }
            if (playerAnswer != null)
            {
                // Clearing the field also lets PlayAnswerDigitsForProblem speak the new answer on
                // its next pass.
                playerAnswer.text = "";
            }
            if (truncateText != null)
            {
                truncateText.text = "Truncate: 0";
                truncateText.color = Color.white;
            }
        }
        else
        {
            if (displayTexture != null && endTexture != null)
            {
                displayTexture.texture = endTexture;
                
            }
            if (mathGameScript != null)
            {
                mathGameScript.problem = 4;
                mathGameScript.ExitGame();
            }
            // Set Truncate text to 666 after all problems are solved
            if (truncateText != null && gc.difficulty != -1f)
            {
                truncateText.text = "Truncate: 666";
            }
        }
    }

    void CheckAnswer()
    {
        if (checkButton != null)
        {
            // StartCoroutine runs this up to its first wait right away, so its difficulty -1 test
            // and the LOADING text use currentProblem before this method advances it. After 0.5 s
            // it shows the advanced problem.
            StartCoroutine(HideCheckButtonAndLoadingText());
        }

        if (mathGameScript != null)
        {
            // Sets state 3 first; the wrong-answer handlers below overwrite it with 1.
            mathGameScript.problem = 3;
        }

        int playerAnswerInt;
        string playerAnswerString = playerAnswer.text.Trim();

        // Text that is empty or not an integer, e.g. "abc" or "2.5", fails TryParse and is graded
        // wrong through the Invalid Input branch.
        if (int.TryParse(playerAnswerString, out playerAnswerInt))
        {
            if (playerAnswerInt == answers[currentProblem])
            {
                HandleCorrectAnswer();
                AppendToResultList(problems[currentProblem] + " = " + playerAnswerString + " (Correct)");
                
                // Correct answers advance at every difficulty.
                if (gc.difficulty != -1f)
                    {
                        currentProblem++;
                    }
                else
                    {
                        currentProblem++;
                    }
            }
            else
            {
                // Difficulty 1 advances past a wrong answer without turning on spoop mode.
                if (gc.difficulty == 1f)
                {
                    HandleWrongAnswer();
                    AppendToResultList(problems[currentProblem] + " = " + playerAnswerString + " (Wrong)");
                    currentProblem++;
                }
                else if (gc.difficulty == -1f)
                {
                    // Difficulty -1 keeps currentProblem unchanged, so the same problem is asked
                    // again.
                    HandleWrongAnswerDifficultyMinusOne();
                    AppendToResultList(problems[currentProblem] + " = " + playerAnswerString + " (Wrong - Try Again)");
                }
                else
                {
                    // Other difficulties advance after a wrong answer; 0, 2 and 3 also switch the
                    // controller into spoop mode.
                    HandleWrongAnswer();
                    AppendToResultList(problems[currentProblem] + " = " + playerAnswerString + " (Wrong)");

                    // Activate spoopMode only if gc.difficulty is 0, 2, or 3
                    if (gc.difficulty == 0 || gc.difficulty == 2 || gc.difficulty == 3)
                    {
                        gc.ActivateSpoopMode();
                    }

                    currentProblem++;
                }
            }
        }
        else
        {

            if (gc.difficulty == -1f)

            {
                HandleWrongAnswerDifficultyMinusOne();
                AppendToResultList(problems[currentProblem] + " = Invalid Input (Wrong - Try Again)");
            }
            else
            {
                HandleWrongAnswer();
                AppendToResultList(problems[currentProblem] + " = Invalid Input (Wrong)");

                // Activate spoopMode only if gc.difficulty is 0, 2, or 3
                if (gc.difficulty == 0 || gc.difficulty == 2 || gc.difficulty == 3)
                {
                    gc.ActivateSpoopMode();
                }

                currentProblem++;
            }
        }

        // Uses the advanced index, so the clip for the next problem plays. A retry at difficulty
        // -1 repeats the index, and PlayMilestoneClip filters it out.
        if (!gc.spoopMode && currentProblem < problems.Length)
        {
            PlayMilestoneClip(currentProblem); // Play the milestone clip after the answer is checked
        }

        

        // With problems left, the next one is displayed after 0.5 s; after the fifth answer the
        // exit is delayed instead.
        if (currentProblem < problems.Length)
        {
            StartCoroutine(GenerateNextProblemWithDelay());
        }
        else if (mathGameScript != null)
        {
            StartCoroutine(DelayExitGame());
        }

        if (currentProblem >= problems.Length && checkButton != null)
        {
            checkButton.gameObject.SetActive(false);
        }
    }

    void HandleWrongAnswerDifficultyMinusOne()
    {
        // This path notifies MathGameScript and sets problem 1 but adds no anger. Since the index
        // does not move, a later correct try overwrites the incorrect image for this slot.
        mathGameScript.CheckAnswer();
        mathGameScript.problem = 1;
        if (resultImages != null && resultImages.Length > currentProblem && resultImages[currentProblem] != null)
        {
            resultImages[currentProblem].sprite = incorrectSprite;
        }
        if (audioSource != null && difficultyMinusOneWrongSounds != null && difficultyMinusOneWrongSounds.Length > 0)
        {
            // Range with int bounds excludes the upper one, so any index from 0 to Length-1 can be
            // picked.
            int clipIndex = UnityEngine.Random.Range(0, difficultyMinusOneWrongSounds.Length);
            audioSource.Stop();
            audioSource.PlayOneShot(difficultyMinusOneWrongSounds[clipIndex]);
        }
    }

    void HandleCorrectAnswer()
    {
        // The length and null checks let the quiz run with fewer than five result images.
        if (resultImages != null && resultImages.Length > currentProblem && resultImages[currentProblem] != null)
        {
            resultImages[currentProblem].sprite = correctSprite;
        }
        if (audioSource != null && correctSound != null)
        {
            audioSource.Stop();
            audioSource.PlayOneShot(correctSound);
        }
    }

    void HandleWrongAnswer()
    {
        mathGameScript.CheckAnswer();
        // Called before currentProblem advances and while it still indexes answers, so it is below
        // 5 here and problem gets 1.
        mathGameScript.problem = currentProblem < 5 ? 1 : 3;
        if (baldiScript != null)
        {
            // Each wrong answer adds 0.175 when a BaldiScript was found in Start, e.g. three wrong
            // answers add 0.525.
            baldiScript.baldiTempAnger += 0.175f;
        }
        if (resultImages != null && resultImages.Length > currentProblem && resultImages[currentProblem] != null)
        {
            resultImages[currentProblem].sprite = incorrectSprite;
        }
        if (audioSource != null && incorrectSound != null)
        {
            audioSource.Stop();
            audioSource.PlayOneShot(incorrectSound);
        }
    }

    void PlayMilestoneClip(int index)
    {
        if (gc.spoopMode)
        {
            return; // Do not play milestone clips if spoopMode is true
        }
        if (milestoneClips != null && index < milestoneClips.Length && audioSource != null)
        {
            // Skips a request for the same index as the last one played, so a repeated index never
            // queues a second copy.
            if (lastPlayedMilestoneIndex != index)
            {
                StartCoroutine(PlayMilestoneAfterDelay(milestoneClips[index]));
                lastPlayedMilestoneIndex = index;
            }
        }
    }

    void AppendToResultList(string newResult)
    {
        // The log only grows, and the whole accumulated text is reassigned to the UI each time.
        resultLog += newResult + "\n";
        if (resultList != null)
        {
            resultList.text = resultLog;
        }
    }

    IEnumerator DelayExitGame()
    {
        // Only started when mathGameScript is not null. With exactly one notebook and difficulty
        // above -1, this calls CheckAnswer and ExitGame several times and forces spoop mode at
        // once, before the one-second wait.
        if (gc.notebooks == 1 && gc.difficulty > -1f)
        {
            mathGameScript.CheckAnswer();
            mathGameScript.CheckAnswer();
            mathGameScript.CheckAnswer();
            mathGameScript.CheckAnswer();
            mathGameScript.ExitGame();
            gc.ActivateSpoopMode();
            gc.spoopMode = true;
            mathGameScript.CheckAnswer();
            mathGameScript.ExitGame();
        }
        yield return new WaitForSeconds(1f);
        if (mathGameScript != null)
        {
            // After the wait, it always makes one more CheckAnswer and ExitGame call.
            mathGameScript.CheckAnswer();
            mathGameScript.ExitGame();
        }
    }

    IEnumerator HideCheckButtonAndLoadingText()
    {
        // Check if the provided answer is correct
        if (gc.difficulty == -1f && playerAnswer.text.Trim() != answers[currentProblem].ToString())
        {
            // If the answer is incorrect, skip the "LOADING" process
            yield break;
        }

        // At difficulty -1 a wrong answer exits above, so the button and problem stay visible for
        // the retry; every other case hides the button for 0.5 s.
        if (checkButton != null)
        {
            checkButton.gameObject.SetActive(false);
        }
        if (questionText != null)
        {
            if (currentProblem < problems.Length)
            {
                questionText.text = "LOADING";
                // Set Truncate text to "Truncate: 2" during LOADING if it's not after the last problem
                if (truncateText != null)
                {
                    truncateText.text = "Truncate: 2";
                    truncateText.color = Color.white;
                }
            }
            else
            {
                questionText.text = "EO383123RU38238127JS*482";
            }
        }
        yield return new WaitForSeconds(0.5f);
        // These checks read currentProblem after CheckAnswer has advanced it, so after the last
        // answer the button stays hidden and the problem text is not restored.
        if (checkButton != null && currentProblem < problems.Length)
        {
            checkButton.gameObject.SetActive(true);
        }
        if (questionText != null && currentProblem < problems.Length)
        {
            questionText.text = problems[currentProblem] + " =";
        }
        // Revert Truncate text to "Truncate: 0" after LOADING if it's not after the last problem
        if (truncateText != null && currentProblem < problems.Length)
        {
            truncateText.text = "Truncate: 0";
        }
    }

    IEnumerator GenerateNextProblemWithDelay()
    {
        yield return new WaitForSeconds(0.5f);
        // Shows problems[currentProblem] as it stands when the wait ends.
        DisplayProblem();
    }

    IEnumerator PlayMilestoneAfterDelay(AudioClip clip)
    {
        // The 1.5 s wait lets a correct or wrong sound play first. The clip is then assigned to
        // audioSource.clip and replaces whatever clip Play was using.
        yield return new WaitForSeconds(1.5f);
        if (audioSource != null && clip != null)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}
