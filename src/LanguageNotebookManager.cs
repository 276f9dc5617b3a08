using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// At start, keeps at most 17 "LanguageNB" and 20 "MatRed" objects tagged "Notebook", removing
/// extras at random.
/// </summary>
public class LanguageNotebookManager : MonoBehaviour
{
    void Start()
    {
        GameObject[] allObjects = GameObject.FindGameObjectsWithTag("Notebook");
        List<GameObject> objectsWithNameA = new List<GameObject>();
        List<GameObject> objectsWithNameC = new List<GameObject>();
        foreach (GameObject obj in allObjects)
        {
            if (obj.name.Contains("LanguageNB"))
            {
                objectsWithNameA.Add(obj);
            }
        }
        // This returns the same set. A name containing both substrings is in both lists and can be
        // destroyed through either.
        allObjects = GameObject.FindGameObjectsWithTag("Notebook");
        foreach (GameObject obj in allObjects)
        {
            if (obj.name.Contains("MatRed"))
            {
                objectsWithNameC.Add(obj);
            }
        }

        if (objectsWithNameA.Count > 17)
        {
            while (objectsWithNameA.Count > 17)
            {
                int randomIndex = UnityEngine.Random.Range(0, objectsWithNameA.Count);
                // Destroy takes effect at the end of the frame, so the object can still be found
                // elsewhere this frame. RemoveAt lowers the count so the loop ends.
                Destroy(objectsWithNameA[randomIndex]);
                objectsWithNameA.RemoveAt(randomIndex);
            }
        }

        if (objectsWithNameC.Count > 20)
        {
            while (objectsWithNameC.Count > 20)
            {
                int randomIndex = UnityEngine.Random.Range(0, objectsWithNameC.Count);
                Destroy(objectsWithNameC[randomIndex]);
                objectsWithNameC.RemoveAt(randomIndex);
            }
        }

    }
}
