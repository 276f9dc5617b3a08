using System.Collections.Generic;
using UnityEngine;

public class ArtNotebookManager : MonoBehaviour
{
    void Start()
    {
        // Find all objects with the tag "Notebook"
        GameObject[] notebooks = GameObject.FindGameObjectsWithTag("Notebook");

        // Create a list to store the ART_Notebook objects
        List<GameObject> artNotebooks = new List<GameObject>();

        // Iterate through the found objects and check if their names contain "ART_Notebook"
        foreach (GameObject notebook in notebooks)
        {
            // Matching is by substring, so any Notebook-tagged object whose name contains
            // ART_Notebook counts.
            if (notebook.name.Contains("ART_Notebook"))
            {
                artNotebooks.Add(notebook);
            }
        }

        // Check if there are more than 13 ART_Notebook objects
        if (artNotebooks.Count > 13)
        {
            // Randomly destroy extra ART_Notebook objects until there are only 13 left
            while (artNotebooks.Count > 13)
            {
                // The int Range excludes the max, so the index stays valid; removing the entry
                // keeps later picks off destroyed objects. With 20 found, 7 are destroyed.
                int randomIndex = Random.Range(0, artNotebooks.Count);
                Destroy(artNotebooks[randomIndex]);
                artNotebooks.RemoveAt(randomIndex);
            }
        }
    }
}
