/*
 * Loads the mouse sensitivity into a Slider and keeps a BCoin balance stored in PlayerPrefs, which
 * it can award and show on a label. When MMS is 1 it also mirrors six stored flags into fields and
 * shows the matching objects T1–T6. Start reads the flags, sets the sensitivity and pays any
 * one-time award. Each frame, Update re-reads the flags, writes them back, shows the objects,
 * refreshes the balance label and may load a field-trip scene once the balance passes 999.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MouseSliderScript : MonoBehaviour
{
    public BCoin BCoin;
    public Slider slider;
    public Text Yens;
    /// <summary>
    /// Give marks that the AdjustCurrency award was already paid; it lives only on this instance,
    /// so an instance starting with Give 0 pays again.
    /// </summary>
    public float Give;
    public float HowMuch;
    public float FieldTrips;
    /// <summary>
    /// Timer counts seconds and is reset to 0 once it passes 4.2, so a Timer &gt; 4 test holds only
    /// during roughly the last 0.2 seconds of each cycle.
    /// </summary>
    public float Timer;

    public GameObject T1;
    public GameObject T2;
    public GameObject T3;
    public GameObject T4;
    public GameObject T5;
    public GameObject T6;
    public float MT;
    public float LT;
    public float AT;
    public float ST;
    public float FET;

    public float MC;
    public float LC;
    public float AC;
    public float SC;
    public float FEC;

    public float MMS;
    public float EndLevel;

    public float HC;
    public float HT;

    private const string BCOIN_KEY = "BCoins";

    void Start()
    {
        Timer = 0;
        ReadAchievementPlayerPrefs();
        ManageMMS();
        // With MMS 1, T1–T5 start hidden, and ManageMMS then re-shows each one whose flag is 1.
        if (MMS == 1) { T1.SetActive(false); T2.SetActive(false); T3.SetActive(false); T4.SetActive(false); T5.SetActive(false); }
        if (MMS == 1) { MC = PlayerPrefs.GetFloat("test51"); LC = PlayerPrefs.GetFloat("test52"); AC = PlayerPrefs.GetFloat("test53"); SC = PlayerPrefs.GetFloat("test54"); FEC = PlayerPrefs.GetFloat("test55"); HC = PlayerPrefs.GetFloat("test56"); }
        slider = GetComponent<Slider>();

        // A stored 0, which is also what GetFloat returns for a missing key, counts as unset and
        // is replaced by 8.
        if (PlayerPrefs.GetFloat("MouseSensitivity") == 0)
        {
            PlayerPrefs.SetFloat("MouseSensitivity", 8);
        }

        slider.value = PlayerPrefs.GetFloat("MouseSensitivity");
        AdjustCurrency();
    }

    void Update()
    {
        ReadAchievementPlayerPrefs();
        ManageMMS();
        SavePreferences();

        if (BCoin == null)
        {
            BCoin = FindObjectOfType<BCoin>();
        }

        Timer += 1 * Time.deltaTime;
        AdjustCurrency();

        SavePreferences();
        if (Input.GetKeyDown(KeyCode.Y))
        {
            AddBCoins(1);
        }
        if (Timer > 4.2f)
        {
            Timer = 0;
        }
        Yens.text = PlayerPrefs.GetInt(BCOIN_KEY, 0) + " BCoins";

        // FieldTrips 1 loads as soon as the balance reaches 1000, while FieldTrips 2 also waits
        // for the Timer window, e.g. balance 1005 at Timer 3.0 does not load yet.
        if (FieldTrips == 1 && PlayerPrefs.GetInt(BCOIN_KEY, 0) > 999)
        {
            SceneManager.LoadScene("Field1");
        }
        if (FieldTrips == 2 && Timer > 4 && PlayerPrefs.GetInt(BCOIN_KEY, 0) > 999)
        {
            SceneManager.LoadScene("FieldTrip2");
        }
        ManageMMS();
    }

    /// <summary>
    /// HowMuch 1 or 2 pays 10, 3 pays 20, and any other value pays nothing; setting Give to 1 stops
    /// later calls from paying again.
    /// </summary>
    void AdjustCurrency()
    {
        if (HowMuch == 1 && Give == 0)
        {
            AddBCoins(10);
            Give = 1;
        }
        if (HowMuch == 2 && Give == 0)
        {
            AddBCoins(10);
            Give = 1;
        }
        if (HowMuch == 3 && Give == 0)
        {
            AddBCoins(20);
            Give = 1;
        }
    }

    void ReadAchievementPlayerPrefs()
    {
        if (MMS == 1)
        {
            MC = PlayerPrefs.GetFloat("test51");
            LC = PlayerPrefs.GetFloat("test52");
            AC = PlayerPrefs.GetFloat("test53");
            SC = PlayerPrefs.GetFloat("test54");
            FEC = PlayerPrefs.GetFloat("test55");
            HC = PlayerPrefs.GetFloat("test56");
        }
    }

    /// <summary>
    /// Reads, adds, writes and saves at once, so a balance of 995 plus a 10 award becomes 1005 in
    /// time for the field-trip checks later in the same Update.
    /// </summary>
    void AddBCoins(int amount)
    {
        int bCoins = PlayerPrefs.GetInt(BCOIN_KEY, 0);
        bCoins += amount;
        PlayerPrefs.SetInt(BCOIN_KEY, bCoins);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each flag that has reached 1 sets its T field and writes 1 to its key, and nothing here
    /// resets a flag to 0. The balance is also copied as a float to the "test" key.
    /// </summary>
    void SavePreferences()
    {
        if (MC == 1)
        {
            MT = 1;
            PlayerPrefs.SetFloat("test51", MC);
        }
        if (LC == 1)
        {
            LT = 1;
            PlayerPrefs.SetFloat("test52", LC);
        }
        if (AC == 1)
        {
            AT = 1;
            PlayerPrefs.SetFloat("test53", AC);
        }
        if (SC == 1)
        {
            ST = 1;
            PlayerPrefs.SetFloat("test54", SC);
        }
        if (FEC == 1)
        {
            FET = 1;
            PlayerPrefs.SetFloat("test55", FEC);
        }
        if (HC == 1)
        {
            HT = 1;
            PlayerPrefs.SetFloat("test56", HT);
        }
        PlayerPrefs.SetFloat("test", PlayerPrefs.GetInt(BCOIN_KEY, 0));
    }

    /// <summary>
    /// Only activates objects and never hides them, so an object shown once stays visible.
    /// </summary>
    void ManageMMS()
    {
        if (MMS == 1)
        {
            if (MT == 1) { T1.SetActive(true); }
            if (LT == 1) { T2.SetActive(true); }
            if (AT == 1) { T3.SetActive(true); }
            if (ST == 1) { T4.SetActive(true); }
            if (FET == 1) { T5.SetActive(true); }
            if (HT == 1) { T6.SetActive(true); }
        }
    }
}
