/*
 * At start, gathers objects tagged Notebook whose names contain "Notebook" and destroys random
 * ones until 18 remain; 18 or fewer are left alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotebookArtManager : MonoBehaviour
{
    void Start()
    {
        GameObject[] notebooks = GameObject.FindGameObjectsWithTag("Notebook");

        List<GameObject> notebookList = new List<GameObject>();

        foreach (GameObject notebook in notebooks)
        {
            if (notebook.name.Contains("Notebook"))
            {
                notebookList.Add(notebook);
            }
        }

        if (notebookList.Count > 18)
        {
            while (notebookList.Count > 18)
            {
                // The upper bound of the int Range is exclusive, so the index is always valid, and
                // RemoveAt keeps the list matched to the objects destroyed.
                int randomIndex = Random.Range(0, notebookList.Count);
                Destroy(notebookList[randomIndex]);
                notebookList.RemoveAt(randomIndex);
            }
        }
    }
}
