using UnityEngine;

/// <summary>
/// The code that the code panel and the slider puzzle ask for: twenty numbers from 0 to 10.
/// </summary>
public class RandomNumberController : MonoBehaviour
{
    public int[] randomNumbers = new int[20];

    void Awake()
    {
        for (int i = 0; i < randomNumbers.Length; i++)
        {
            randomNumbers[i] = Random.Range(0, 11);
        }
    }
}
