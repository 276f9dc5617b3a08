/*
 * Loads the scene named in the input field when the button is clicked. It warns on an empty name
 * and logs an error when no scene of that name is in the build.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public InputField sceneInputField;
    public Button loadSceneButton;

    void Start()
    {
        // With no button assigned, no listener is added and nothing triggers a load.
        if (loadSceneButton != null)
        {
            loadSceneButton.onClick.AddListener(OnLoadSceneButtonClicked);
        }
    }

    void OnLoadSceneButtonClicked()
    {
        string sceneName = sceneInputField.text;

        if (!string.IsNullOrEmpty(sceneName))
        {
            LoadScene(sceneName);
        }
        else
        {
            Debug.LogWarning("Scene name is empty. Please enter a valid scene name.");
        }
    }

    void LoadScene(string sceneName)
    {
        if (Application.CanStreamedLevelBeLoaded(sceneName))
        {
            SceneManager.LoadScene(sceneName);
        }
        else
        {
            Debug.LogError("Scene " + sceneName + " not found. Please make sure the scene is in the build settings.");
        }
    }
}
