using UnityEngine;
using UnityEngine.UI; // لإمكانية استخدام مكونات UI
using TMPro;

/// <summary>
/// Button-click and Enter-key handling are independent. Enter never plays the sound or opens the
/// assigned screen.
/// </summary>
public class BasicButtonScript : MonoBehaviour
{
    private Button button;
    public GameObject screen; // شاشة أو لوحة سيتم فتحها
    public AudioClip pip; // مرجع للصوت
    public AudioSource ButtonSounds; // مرجع للمصدر الصوتي

    /// <summary>
    /// The click listener is added once here, so removing the Button component later leaves it
    /// attached to nothing.
    /// </summary>
    void Start()
    {
        // تأكد من أن هذا المكون موجود على زر
        button = GetComponent<Button>();
        if (button != null)
        {
            // إضافة استماع لحدث النقر
            button.onClick.AddListener(OpenScreen);
        }
        else
        {
            Debug.LogWarning(gameObject.name + " has BasicButtonScript but no Button component attached to handle clicks.");
        }
    }

    /// <summary>
    /// Every instance of this script reacts to the same Enter press, so several buttons in the
    /// scene repeat this swap.
    /// </summary>
    void Update()
    {
        // تحقق مما إذا تم الضغط على مفتاح Enter
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // تحقق مما إذا كان StartButton مفعلاً
            GameObject startButton = GameObject.Find("StartButton");
            if (startButton != null && startButton.activeSelf)
            {
                // العثور على الكائنات التي تريد تعديل تفعيلها
                GameObject titleScreen = GameObject.Find("TitleScreen");
                // GameObject.Find skips inactive objects, so Buildings is looked up among all
                // transforms, inactive ones included.
                GameObject buildings = System.Array.Find(FindObjectsOfType<Transform>(true), t => t.name == "Buildings")?.gameObject;

                // إذا تم العثور على TitleScreen، يتم تعطيله
                if (titleScreen != null)
                {
                    titleScreen.SetActive(false);
                }
                else
                {
                    Debug.LogWarning("Object with the name 'TitleScreen' not found in the scene.");
                }

                // إذا تم العثور على Buildings، يتم تفعيله
                if (buildings != null)
                {
                    buildings.SetActive(true);
                }
                else
                {
                    Debug.LogWarning("Object with the name 'Buildings' not found in the scene.");
                }
            }
        }
    }

    // دالة يتم استدعاؤها عند الضغط على الزر
    void OpenScreen()
    {
        // تحقق مما إذا كان ButtonSounds و pip تم تعيينهم بشكل صحيح
        if (ButtonSounds != null && pip != null)
        {
            ButtonSounds.PlayOneShot(pip); // تشغيل الصوت
        }
        else
        {
            Debug.LogWarning(gameObject.name + " is trying to play a sound, but either ButtonSounds or pip is not assigned.");
        }

        // تحقق مما إذا كان screen تم تعيينها بشكل صحيح
        if (screen != null)
        {
            // The screen is only ever activated here. Closing it is left to other code.
            screen.SetActive(true); // تفعيل الشاشة
        }
        else
        {
            Debug.LogWarning(gameObject.name + " is trying to open a screen, but 'screen' GameObject is not assigned.");
        }
    }
}
