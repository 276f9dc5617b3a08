using UnityEngine;
using UnityEngine.UI;
public class TutorialScript : MonoBehaviour
{
    public float TimesOpened;
    public GameObject TutorShow;
    void Start()
    {
        // The stored count replaces this zero, so the assignment has no effect.
        TimesOpened = 0;
        TimesOpened = PlayerPrefs.GetFloat("TimesOpened", 0);

        TimesOpened++;
        PlayerPrefs.SetFloat("TimesOpened", TimesOpened); // Save it
        PlayerPrefs.Save();
        // A first launch reads 0 and becomes 1, so only then is TutorShow enabled.
        if (TimesOpened <= 1)
        {
            TutorShow.SetActive(true);
        }
        else
        {
            TutorShow.SetActive(false);
        }
    }


}
