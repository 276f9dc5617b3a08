/*
 * Thins out Notebook-tagged objects at start: those whose names contain "LanguageNB" are cut to 17
 * and those containing "MatRed" to 20, by destroying randomly chosen ones. An object whose name
 * contains both strings lands in both lists.
 */
using System.Collections.Generic;
using UnityEngine;


public class LanguageNotebookManager : MonoBehaviour
{
    void Start()
    {
        GameObject[] allObjects = GameObject.FindGameObjectsWithTag("Notebook");
        List<GameObject> languageNotebooks = new List<GameObject>();
        List<GameObject> matRedNotebooks = new List<GameObject>();
        foreach (GameObject obj in allObjects)
        {
            if (obj.name.Contains("LanguageNB"))
            {
                languageNotebooks.Add(obj);
            }
        }
        allObjects = GameObject.FindGameObjectsWithTag("Notebook");
        foreach (GameObject obj in allObjects)
        {
            if (obj.name.Contains("MatRed"))
            {
                matRedNotebooks.Add(obj);
            }
        }

        if (languageNotebooks.Count > 17)
        {
            while (languageNotebooks.Count > 17)
            {
                // RemoveAt shrinks the list at once, so the loop ends even though Destroy only
                // takes effect later in the frame; with 25 matches, 8 are destroyed.
                int randomIndex = UnityEngine.Random.Range(0, languageNotebooks.Count);
                Destroy(languageNotebooks[randomIndex]);
                languageNotebooks.RemoveAt(randomIndex);
            }
        }

        if (matRedNotebooks.Count > 20)
        {
            while (matRedNotebooks.Count > 20)
            {
                int randomIndex = UnityEngine.Random.Range(0, matRedNotebooks.Count);
                Destroy(matRedNotebooks[randomIndex]);
                matRedNotebooks.RemoveAt(randomIndex);
            }
        }

    }
}
