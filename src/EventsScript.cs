/*
 * Runs timed world events: a countdown drawn from the difficulty triggers either a lights-out
 * spell or a thunderstorm flood. EventLoop ticks that countdown once per second and awaits
 * TriggerRandomEvent, which shows a five-second message, runs the chosen event and rearms the
 * countdown. Separately, LateEventTimer waits on spoop mode, then sets hasLateEventTriggered,
 * which freezes EventLoop for good, and starts an endless rise in Baldi's anger. The flags
 * isEventActive and hasLateEventTriggered are the shared state that gates the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EventsScript : MonoBehaviour
{
    private GameControllerScript gc;
    private BaldiScript baldiScript;
    public Text eventText;
    public GameObject eventDisplayObject;
    public GameObject floodEffectObject;
    public AudioSource thunderstormAudio;
    private float minTimer;
    private float maxTimer;
    private float nextEventTime;
    private bool isEventActive;
    private float timeSinceSpoopMode;
    private bool hasLateEventTriggered;

    private Color defaultSkyColor;
    private Color defaultEquatorColor;
    private Color defaultGroundColor;
    private float defaultLightIntensity;
    private Light sunLight;
    private float defaultFogDensity;
    private bool defaultFogEnabled;

    /// <summary>
    /// True only while the flood is running, so other scripts can read it; ThunderstormEvent sets
    /// and clears it.
    /// </summary>
    public bool ThunderstormFlood { get; private set; }

    void Start()
    {
        gc = FindObjectOfType<GameControllerScript>();
        if (gc == null)
        {
            Debug.LogError("GameControllerScript not found!");
        }
        // The sun intensity and ambient colours are captured before any event runs so
        // LightsOutEvent can put them back afterwards.
        sunLight = RenderSettings.sun;
        if (sunLight != null)
        {
            defaultLightIntensity = sunLight.intensity;
        }
        defaultSkyColor = RenderSettings.ambientSkyColor;
        defaultEquatorColor = RenderSettings.ambientEquatorColor;
        defaultGroundColor = RenderSettings.ambientGroundColor;
        defaultFogDensity = RenderSettings.fogDensity;
        defaultFogEnabled = RenderSettings.fog;
        SetTimerBasedOnDifficulty();
        // First countdown in seconds; on difficulty 0 this is a value from 800 to 1000, taken down
        // by one each second in EventLoop.
        nextEventTime = Random.Range(minTimer, maxTimer);
        StartCoroutine(EventLoop());

        StartCoroutine(LateEventTimer());
    }

    /// <summary>
    /// Each difficulty step cuts 100 seconds from both bounds, from 800–1000 at 0 to 500–700 at 3;
    /// any other value, including -1, gets the 0 range.
    /// </summary>
    void SetTimerBasedOnDifficulty()
    {
        switch (gc.difficulty)
        {
            case 0:
                minTimer = 800f;
                maxTimer = 1000f;
                break;
            case 1:
                minTimer = 700f;
                maxTimer = 900f;
                break;
            case 2:
                minTimer = 600f;
                maxTimer = 800f;
                break;
            case 3:
                minTimer = 500f;
                maxTimer = 700f;
                break;
            default:
                minTimer = 800f;
                maxTimer = 1000f;
                break;
        }
    }

    IEnumerator EventLoop()
    {
        while (true)
        {
            // While an event runs, or once the late event has fired, the loop only yields a frame,
            // so the countdown holds; after the late event it never resumes.
            if (!isEventActive && !hasLateEventTriggered)
            {
                yield return new WaitForSeconds(1f);
                nextEventTime -= 1f;
                if (nextEventTime <= 0)
                {
                    yield return StartCoroutine(TriggerRandomEvent());
                }
            }
            else
            {
                yield return null;
            }
        }
    }

    IEnumerator LateEventTimer()
    {
        // The 1200-second wait starts only once gc.spoopMode turns true, so the late event comes
        // twenty minutes after that point.
        yield return new WaitUntil(() => gc.spoopMode);

        yield return new WaitForSeconds(1200f);
        if (!hasLateEventTriggered)
        {
            hasLateEventTriggered = true;
            StartCoroutine(TriggerLateEvent());
        }
    }

    IEnumerator TriggerRandomEvent()
    {
        isEventActive = true;
        // Integer Random.Range excludes its upper bound, so eventType is 1 (lights out) or 2
        // (thunderstorm) with even odds.
        int eventType = Random.Range(1, 3);

        eventDisplayObject.SetActive(true);
        eventText.text = eventType == 1 ? "Oh, no. The lights are off! I can't see anything!" : "There's a thunderstorm and the school is getting flooded.";
        yield return new WaitForSeconds(5f);
        eventDisplayObject.SetActive(false);

        if (eventType == 1)
        {
            yield return StartCoroutine(LightsOutEvent());
        }
        else
        {
            yield return StartCoroutine(ThunderstormEvent());
        }

        SetTimerBasedOnDifficulty();
        nextEventTime = Random.Range(minTimer, maxTimer);
        isEventActive = false;
    }

    IEnumerator TriggerLateEvent()
    {
        eventDisplayObject.SetActive(true);
        eventText.text = "I'm late. School is over! I must hurry!";
        yield return new WaitForSeconds(5f);
        eventDisplayObject.SetActive(false);

        yield return StartCoroutine(LateEvent());
    }

    IEnumerator LightsOutEvent()
    {
        // Fog is restored to these values taken at event start, not to the Start defaults, so
        // whatever fog was on before the blackout returns.
        bool currentFogEnabled = RenderSettings.fog;
        float currentFogDensity = RenderSettings.fogDensity;
        if (sunLight != null)
        {
            sunLight.intensity = 0f;
        }
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
        RenderSettings.ambientIntensity = 0f;
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = 0.2f;

        yield return new WaitForSeconds(Random.Range(30f, 50f));

        float elapsedTime = 0f;

        // Over two seconds the fog density eases from 0.2 back to its prior value; at one second
        // elapsed it sits halfway between them.
        while (elapsedTime < 2f)
        {
            elapsedTime += Time.deltaTime;
            RenderSettings.fogDensity = Mathf.Lerp(0.2f, currentFogDensity, elapsedTime / 2f);
            yield return null;
        }
        if (sunLight != null)
        {
            sunLight.intensity = defaultLightIntensity;
        }
        // Ambient lighting goes to Trilight with the colours captured in Start, whatever mode was
        // in use before the event.
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = defaultSkyColor;
        RenderSettings.ambientEquatorColor = defaultEquatorColor;
        RenderSettings.ambientGroundColor = defaultGroundColor;
        RenderSettings.fog = currentFogEnabled;
        RenderSettings.fogDensity = currentFogDensity;
    }

    IEnumerator ThunderstormEvent()
    {
        floodEffectObject.SetActive(true);
        ThunderstormFlood = true;
        if (thunderstormAudio != null)
        {
            thunderstormAudio.Play();
        }

        yield return new WaitForSeconds(Random.Range(30f, 50f));

        floodEffectObject.SetActive(false);
        ThunderstormFlood = false;
        if (thunderstormAudio != null)
        {
            thunderstormAudio.Stop();
        }
    }

    IEnumerator LateEvent()
    {
        baldiScript = FindObjectOfType<BaldiScript>();
        if (baldiScript != null)
        {
            // Once Baldi is found his temporary anger grows by 0.1 every second with no end;
            // without him in the scene the coroutine just finishes.
            while (true)
            {
                baldiScript.baldiTempAnger += 0.1f;
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// Hiding the flood object and stopping its audio here keeps them from lingering if this
    /// component is disabled mid-storm.
    /// </summary>
    void OnDisable()
    {
        if (floodEffectObject != null)
        {
            floodEffectObject.SetActive(false);
        }
        if (thunderstormAudio != null && thunderstormAudio.isPlaying)
        {
            thunderstormAudio.Stop();
        }
    }
}
