/*
 * Runs a fill-in-the-blanks language puzzle drawn with immediate-mode GUI. Start finds the game
 * controller, Baldi, the math game and the "SchoolMusic" audio source. It then starts a coroutine
 * that lays out ten lines one character at a time, one line every drawDelay seconds, blanking
 * random letters or digits by difficulty and notebook count. The lists inputRects, inputTexts,
 * inputColors, missingLetters and emptyAndChecked grow together with one entry per character, and
 * OnGUI and CheckAnswers both walk them by that shared index. The check button raises Baldi's
 * anger, grades each blank, and reports through AllCorrect, Checked and the math game's LangWrong.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguagePadScript : MonoBehaviour
{
    public enum Difficulty { Easy, Normal, Hard, Brainiac }
    public Difficulty difficulty = Difficulty.Normal;

    /// <summary>
    /// Set only when a check finds no wrong or empty blank; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool AllCorrect = false;

    public List<string> sentences = new List<string>
        {
            "Sentence 1",
            "Sentence 2",
            "Sentence 3",
            "Sentence 4",
            "Sentence 5",
            "Sentence 6",
            "Sentence 7",
            "Sentence 8",
            "Sentence 9",
            "Sentence 10",
            "Sentence 11",
            "Sentence 12"
        };


    private bool isImpossibleActive = false;
    private List<int> impossibleIndices = new List<int>();
    private readonly string allPossibleChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()-_=+[]{}|;:,.<>?/\\";

    /// <summary>
    /// fontSize is both the width of each character cell and the base of its height. Each line
    /// moves down by fontSize * lineSpacing, so 40 and 1.5 give 60 pixels per line.
    /// </summary>
    public int fontSize = 40;
    public float drawDelay = 0.5f;
    public float typeDelay = 0.1f;
    public float lineSpacing = 1.5f;
    public Vector2 guiPosition = new Vector2(10f, 10f);
    public GameObject uiElement;
    public Vector2 checkButtonPosition = new Vector2(0f, -200f);
    /// <summary>
    /// One entry per character, like the other per-character lists. CheckAnswers sets it to true
    /// for blanks that were left empty.
    /// </summary>
    List<bool> emptyAndChecked = new List<bool>();
    public Font chosenFont;
    public AudioClip checkSound;
    private AudioSource audioSource;

    public Button checkButton;
    private List<string> displayedSentences = new List<string>();
    private List<Rect> inputRects = new List<Rect>();
    private List<string> inputTexts = new List<string>();
    private List<Color> inputColors = new List<Color>();
    private List<bool> missingLetters = new List<bool>();

    GameControllerScript gc;
    BaldiScript baldiScript;
    MathGameScript mgs;
    public GameObject NoMusic;
    public bool Checked = false;

    /// <summary>
    /// Reference resolution for scaling. OnGUI scales only the font size, by Screen.height / 1080;
    /// the rectangles themselves are not scaled.
    /// </summary>
    private const float referenceWidth = 1920f;
    private const float referenceHeight = 1080f;

    void Start()
    {
        gc = FindObjectOfType<GameControllerScript>();
        baldiScript = FindObjectOfType<BaldiScript>();
        mgs = FindObjectOfType<MathGameScript>();
        FindSchoolMusic();

        if (NoMusic != null)
        {
            // The check sound plays through the music object's AudioSource, which is added if the
            // object lacks one.
            audioSource = NoMusic.GetComponent<AudioSource>() ?? NoMusic.AddComponent<AudioSource>();
        }


        // The controller's difficulty is cast straight onto the enum, so 0 to 3 map to Easy
        // through Brainiac in declaration order.
        difficulty = (Difficulty)gc.difficulty;
        checkButton.onClick.AddListener(OnCheckButtonPressed);
        StartCoroutine(GenerateSentences());
    }

    private void FindSchoolMusic()
    {
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();

        foreach (AudioSource source in allAudioSources)
        {
            if (source.gameObject.name == "SchoolMusic")
            {
                NoMusic = source.gameObject;
                break;
            }
        }
    }
    private Vector2 GetScalingFactor()
    {
        return new Vector2(Screen.width / referenceWidth, Screen.height / referenceHeight);
    }

    IEnumerator GenerateSentences()
    {
        // Clearing these lists restarts the shared character index at zero for the new puzzle.
        inputRects.Clear();
        inputTexts.Clear();
        inputColors.Clear();
        missingLetters.Clear();
        displayedSentences.Clear();

        List<string> validSentences = new List<string>();

        if (gc.notebooks == 20)
        {
            // Take only sentences with index >= 49
            validSentences = sentences.GetRange(49, 11); // 11 sentences from index 49 to 59
        }
        else
        {
            // Take only sentences with index < 49
            for (int i = 0; i < sentences.Count; i++)
            {
                if (i < 49) // Ignore sentences with index 49 and beyond
                {
                    validSentences.Add(sentences[i]);
                }
            }
        }

        // Select 9 random sentences from the valid list
        for (int i = 0; i < 9; i++)
        {
            // Random.Range with ints excludes its upper bound, so any index of validSentences can
            // be drawn. The same sentence can be picked more than once.
            string sentence = validSentences[Random.Range(0, validSentences.Count)];
            displayedSentences.Add(sentence);
            CreateInputs(sentence, i);
            // Each line appears drawDelay after the previous one. With 0.5, the ninth line is
            // created after 4 seconds and the tenth after 4.5.
            yield return new WaitForSeconds(drawDelay);
        }

        // Handle the 10th line differently based on notebooks count
        if (gc.notebooks >= 2)
        {
            // From two notebooks on, the tenth line is 25 random characters with no blanks, so all
            // of its entries are plain labels.
            string impossibleSentence = GenerateImpossibleSentence(25);
            displayedSentences.Add(impossibleSentence);
            CreateInputs(impossibleSentence, 9, true);
            isImpossibleActive = true;
        }
        else
        {
            string sentence = validSentences[Random.Range(0, validSentences.Count)];
            displayedSentences.Add(sentence);
            CreateInputs(sentence, 9);
        }

        yield return new WaitForSeconds(drawDelay);
    }

    private void CreateInputs(string sentence, int lineIndex, bool isImpossible = false)
    {
        // The number of blanks comes from difficulty and notebook count; impossible lines get
        // none.
        int amountToBreak = isImpossible ? 0 : GetBlankAmount(gc.notebooks);

        List<int> alphaIndices = new List<int>();
        // Only letters and digits between the first and last characters can become blanks.
        for (int i = 1; i < sentence.Length - 1; i++) // Skip first and last characters (spaces)
        {
            if (char.IsLetterOrDigit(sentence[i]))
            {
                alphaIndices.Add(i);
            }
        }

        // Capping at the number of candidates lets the loop finish: with 3 candidates and a
        // request for 5, it stops at 3 distinct positions.
        amountToBreak = Mathf.Min(amountToBreak, alphaIndices.Count);
        HashSet<int> breakIndices = new HashSet<int>();

        // Select indices only from alphanumerical characters
        while (breakIndices.Count < amountToBreak && alphaIndices.Count > 0)
        {
            // The HashSet drops repeated picks, so the loop keeps drawing until it holds
            // amountToBreak distinct positions.
            int randomIndex = alphaIndices[Random.Range(0, alphaIndices.Count)];
            breakIndices.Add(randomIndex);
        }

        // Generate input fields for the line
        for (int i = 0; i < sentence.Length; i++)
        {
            float x = guiPosition.x + (i * fontSize);
            float y = guiPosition.y + (lineIndex * (fontSize * lineSpacing));
            inputRects.Add(new Rect(x, y, fontSize, fontSize * 1.5f));

            // Blanks start empty and yellow; given characters are stored and shown in green.
            if (breakIndices.Contains(i))
            {
                inputTexts.Add("");
                missingLetters.Add(true);
                inputColors.Add(Color.yellow);
                emptyAndChecked.Add(false);
            }
            else
            {
                inputTexts.Add(sentence[i].ToString());
                missingLetters.Add(false);
                inputColors.Add(Color.green);
                emptyAndChecked.Add(false);
            }
        }
    }

    private string GenerateImpossibleSentence(int length)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        for (int i = 0; i < length; i++)
        {
            // Each character is drawn uniformly from allPossibleChars, and repeats are allowed.
            builder.Append(allPossibleChars[Random.Range(0, allPossibleChars.Length)]);
        }

        return builder.ToString();
    }

    void OnCheckButtonPressed()
    {
        StartCoroutine(CheckAnswers());
    }

    IEnumerator CheckAnswers()
    {
        // Every press raises Baldi's anger by one, whatever the result.
        if (baldiScript != null)
        {
            baldiScript.baldiAnger++;
        }

        // At exactly two notebooks, the math game's own answer check also runs.
        if (gc.notebooks == 2)
        {
            mgs.CheckAnswer();
        }
        int incorrectCount = 0;
        int inputIndex = 0;

        // Walks the sentences and their characters in the same order CreateInputs appended them,
        // so inputIndex points at each character's entry.
        foreach (string sentence in displayedSentences)
        {
            foreach (char expectedChar in sentence)
            {
                // Stops reading a sentence once the index runs past the stored inputs.
                if (inputIndex >= inputTexts.Count)
                    break;

                // Skip checking if notebooks >= 2 and it's the impossible sentence
                if (gc.notebooks >= 2 && sentence == "#*#@!#(#@(#*!@(#)*()")
                {
                    inputIndex++; // Just skip the loop once for this sentence
                    continue;
                }

                // Only blanks are graded, and the comparison ignores case, so "a" matches "A". An
                // empty blank turns red, is counted and is flagged in emptyAndChecked. A mismatch
                // turns red and is counted; a match turns cyan.
                if (missingLetters[inputIndex])
                {
                    string expectedString = expectedChar.ToString().ToLower();
                    string userInput = inputTexts[inputIndex].ToLower();

                    if (string.IsNullOrEmpty(userInput))
                    {
                        inputColors[inputIndex] = Color.red;
                        emptyAndChecked[inputIndex] = true;
                        incorrectCount++;
                    }
                    else if (!userInput.Equals(expectedString))
                    {
                        inputColors[inputIndex] = Color.red;
                        incorrectCount++;
                    }
                    else
                    {
                        inputColors[inputIndex] = Color.cyan;
                    }
                }

                inputIndex++;
            }
        }

        if (checkSound != null && audioSource != null)
        {
            audioSource.PlayOneShot(checkSound);
            // The result is published only after the check sound ends, so a 1.2 s clip delays it
            // by 1.2 s. Without a clip or source it is published at once.
            yield return new WaitForSeconds(checkSound.length);
        }

        if (incorrectCount > 0)
        {
            // LangWrong is one more than the number of wrong blanks, so 3 wrong blanks give 4.
            mgs.LangWrong = incorrectCount + 1;
            Checked = true;
        }
        else
        {
            AllCorrect = true;
            Checked = true;
        }

        yield return new WaitForSeconds(0.5f);

        if (NoMusic != null)
        {
            // Half a second after the result, the music object is deactivated, whether the answers
            // were right or not.
            NoMusic.SetActive(false);
        }
    }
    private int GetBlankAmount(int notebooks)
    {
        // The controller's difficulty is compared as a float against 0 to 3; any other value falls
        // through and gives one blank.
        float difficulty = gc.difficulty;

        // Easy Difficulty
        if (difficulty == 0)
        {
            if (notebooks <= 4) return 1;
            if (notebooks <= 8) return 2;
            if (notebooks <= 12) return 3;
            if (notebooks <= 16) return 4;
            if (notebooks <= 19) return 5;
            return 6; // For notebooks bigger than 19
        }

        // Normal Difficulty
        if (difficulty == 1)
        {
            // Thresholds are tried in order and the first match wins. With 9 notebooks on Normal,
            // the 3 and 7 checks fail and the 10 check returns 3.
            if (notebooks <= 3) return 1;
            if (notebooks <= 7) return 2;
            if (notebooks <= 10) return 3;
            if (notebooks <= 14) return 4;
            if (notebooks <= 17) return 5;
            if (notebooks <= 19) return 6;
            return 7; // For notebooks bigger than 19
        }

        // Hard Difficulty
        if (difficulty == 2)
        {
            if (notebooks <= 2) return 1;
            if (notebooks <= 4) return 2;
            if (notebooks <= 6) return 3;
            if (notebooks <= 8) return 4;
            if (notebooks <= 10) return 5;
            if (notebooks <= 12) return 6;
            if (notebooks <= 14) return 7;
            if (notebooks <= 16) return 8;
            if (notebooks <= 18) return 9;
            if (notebooks <= 19) return 10;
            return 11; // For notebooks bigger than 19
        }

        // Brainiac Difficulty
        if (difficulty == 3)
        {
            // Brainiac adds one blank per notebook up to five, then steps more slowly; 13
            // notebooks pass the 14 check and give 9.
            if (notebooks == 1) return 1;
            if (notebooks == 2) return 2;
            if (notebooks == 3) return 3;
            if (notebooks == 4) return 4;
            if (notebooks == 5) return 5;
            if (notebooks <= 7) return 6;
            if (notebooks <= 9) return 7;
            if (notebooks <= 11) return 8;
            if (notebooks <= 14) return 9;
            if (notebooks <= 17) return 10;
            if (notebooks <= 19) return 11;
            return 12; // For notebooks bigger than 19
        }
        return 1;
    }

    private void OnGUI()
    {
        Vector2 scale = GetScalingFactor();
        // The font scales with screen height: at 720 pixels high, 40 * 0.667 rounds to 27.
        int scaledFontSize = Mathf.RoundToInt(fontSize * scale.y);

        GUIStyle inputStyle = new GUIStyle(GUI.skin.textField)
        {
            fontSize = scaledFontSize,
            font = chosenFont
        };

        for (int i = 0; i < inputRects.Count; i++)
        {
            // Skips an index that any of the parallel lists lacks, so a length mismatch cannot
            // index past the end.
            if (i >= inputTexts.Count || i >= inputColors.Count || i >= missingLetters.Count)
                continue;

            Rect rect = inputRects[i];
            inputStyle.normal.textColor = inputColors[i];  // Set text color

            // Display non-editable text as labels
            if (!missingLetters[i])
            {
                GUIStyle labelStyle = new GUIStyle(GUI.skin.label)
                {
                    fontSize = scaledFontSize,
                    font = chosenFont,
                    normal = new GUIStyleState { textColor = inputColors[i] }
                };

                // Draw the correct letter but prevent user from changing it
                GUI.Label(rect, inputTexts[i], labelStyle);
            }
            else // If the letter is missing, allow editing
            {
                GUIStyle inputStyleCopy = new GUIStyle(GUI.skin.textField)
                {
                    fontSize = scaledFontSize,
                    font = chosenFont,
                    normal = new GUIStyleState { textColor = inputColors[i] }
                };

                // Set a translucent dark background
                inputStyleCopy.normal.background = Texture2D.whiteTexture;
                // Tints the white texture to a 20%-opaque black behind each blank.
                GUI.backgroundColor = new Color(0, 0, 0, 0.2f);

                // Allow user input
                string currentInput = inputTexts[i];
                // A maximum length of 1 keeps each blank to a single character. The typed text is
                // stored back so CheckAnswers grades it.
                string newInput = GUI.TextField(rect, currentInput, 1, inputStyleCopy);

                if (currentInput != newInput)
                {
                    inputTexts[i] = newInput;
                }

                // Draw a white underline under the text box
                Rect underlineRect = new Rect(rect.x, rect.y + rect.height - 2f, rect.width, 2f);
                GUI.color = Color.white;
                GUI.DrawTexture(underlineRect, Texture2D.whiteTexture);
            }
        }

        // Reset color after the loop
        GUI.color = Color.white;
    }
}
