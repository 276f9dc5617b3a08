/*
 * Maps six UI sliders to six scene characters, showing a character only while its slider sits at
 * exactly 1, and lets a button hide the mod menu. Start must run first: it fills both arrays by
 * index, so slot i of the sliders drives slot i of the game objects. Each slider's change listener
 * applies the new value at once, and Update re-applies every pairing each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterActivator : MonoBehaviour
{
    private Slider[] sliders;
    private GameObject[] gameObjects;
    private Button deactivateButton;
    private GameObject modMenu;
    private PlayerScript ps;

    void Start()
    {
        sliders = new Slider[6];
        sliders[0] = GameObject.Find("Rat").GetComponent<Slider>();
        sliders[1] = GameObject.Find("Rat1").GetComponent<Slider>();
        sliders[2] = GameObject.Find("Rat2").GetComponent<Slider>();
        sliders[3] = GameObject.Find("Rat3").GetComponent<Slider>();
        sliders[4] = GameObject.Find("Rat4").GetComponent<Slider>();
        sliders[5] = GameObject.Find("Rat5").GetComponent<Slider>();

        gameObjects = new GameObject[6];
        gameObjects[0] = GameObject.Find("Baldi");
        gameObjects[1] = GameObject.Find("Playtime");
        gameObjects[2] = GameObject.Find("Principal of the Thing");
        gameObjects[3] = GameObject.Find("1st Prize");
        gameObjects[4] = GameObject.Find("Gotta Sweep");
        gameObjects[5] = GameObject.Find("Nawi");

        deactivateButton = GameObject.Find("DeactivateButton").GetComponent<Button>();
        modMenu = GameObject.Find("ModMenu");
        ps = FindObjectOfType<PlayerScript>();

        for (int i = 0; i < sliders.Length; i++)
        {
            // Each lambda captures its own copy of the index; capturing i directly would leave
            // every listener reading its final value of 6, which is past the end of gameObjects.
            int index = i;
            sliders[i].onValueChanged.AddListener((value) => OnSliderValueChanged(index, value));
        }

        deactivateButton.onClick.AddListener(OnDeactivateButtonClicked);
    }

    void Update()
    {
        for (int i = 0; i < sliders.Length; i++)
        {
            // The test is exact equality, so a slider at 0.99 keeps its character inactive.
            // Because this runs every frame, any other code that toggles these objects is
            // overridden.
            gameObjects[i].SetActive(sliders[i].value == 1f);
        }
    }

    private void OnSliderValueChanged(int index, float value)
    {
        gameObjects[index].SetActive(value == 1f);
    }

    void OnDeactivateButtonClicked()
    {
        modMenu.SetActive(false);
    }
}
