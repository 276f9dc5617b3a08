/*
 * Types each line of lines into uiText one character at a time and advances on Space. Buildings
 * stays hidden while lines play. After the last line it shows Buildings again and turns off
 * TUTORIALOBJECT.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TypeWriterText : MonoBehaviour
{
    public GameObject Buildings;
    public Text uiText;
    public List<string> lines = new List<string>
    {
        "Hello there!",
        "How are you today?",
        "This is a typewriter effect with line progression.",
        "Press space to continue..."
    };
    public float letterDelay = 0.1f;

    private Coroutine typingCoroutine;
    private bool isTyping = false;
    private bool skip = false;
    private int currentLineIndex = 0;

    void Start()
    {
        StartTyping(lines[currentLineIndex]);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (isTyping)
            {
                // TypeText checks skip before each character, so the full line appears after at
                // most one letterDelay wait.
                skip = true;
            }
            else
            {
                NextLine();
            }
        }
    }

    void StartTyping(string text)
    {
        if (typingCoroutine != null)
        {
            // Stopping the running coroutine keeps two lines from writing into uiText at once.
            StopCoroutine(typingCoroutine);
        }
        Buildings.SetActive(false);
        typingCoroutine = StartCoroutine(TypeText(text));
    }

    IEnumerator TypeText(string text)
    {
        uiText.text = "";
        isTyping = true;
        skip = false;

        for (int i = 0; i < text.Length; i++)
        {
            if (skip)
            {
                uiText.text = text;
                break;
            }

            uiText.text += text[i];
            yield return new WaitForSeconds(letterDelay);
        }
        isTyping = false;
    }

    void NextLine()
    {
        // Each Space press after the last line raises the index again and repeats the closing
        // steps.
        currentLineIndex++;
        if (currentLineIndex < lines.Count)
        {
            StartTyping(lines[currentLineIndex]);
        }
        else
        {
            Debug.Log("All lines finished.");
            // GameObject.Find returns only active objects, so an already hidden tutorial object is
            // reported as missing.
            GameObject tutorialObject = GameObject.Find("TUTORIALOBJECT");
            Buildings.SetActive(true);
            if (tutorialObject != null)
            {
                tutorialObject.SetActive(false);
            }
            else
            {
                Debug.LogWarning("TUTORIALOBJECT not found in scene.");
            }
        }
    }
}
