/*
 * Maps the name of the GameObject this component sits on to a scene, records a play mode under the
 * PlayerPrefs key "CurrentMode", and starts loading that scene. StartGame is reached either from a
 * UI Button click, wired up in Start, or from OnMouseDown on an object with a Collider. It
 * compares gameObject.name against a fixed list of names; most set mode "story", a few set
 * "endless", and some leave the stored mode as it was. The chosen name is then handed to
 * SceneManager through LoadSceneAsync.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour
{
    private Button button;

    void Start()
    {
        
        // Clicks can arrive two ways, so a warning is logged only when the object has neither a
        // Collider for OnMouseDown nor a UI Button; Start still carries on afterwards.
        if (GetComponent<Collider>() == null && GetComponent<Button>() == null)
        {
            Debug.LogWarning($"StartButton: No Collider or Button found on {gameObject.name}. Cannot detect clicks or UI clicks.");
        }

        Button button = GetComponent<Button>();
        
        // Only a UI Button gets StartGame as a click listener; objects without one rely on
        // OnMouseDown instead.
        if (button != null)
        {
            // Start runs once per component instance, so the listener is registered once.
            button.onClick.AddListener(StartGame);
        }
    }

    /// <summary>
    /// Unity sends OnMouseDown only when the object has a Collider and the mouse is pressed over
    /// it, giving world-space objects the same behavior as UI buttons.
    /// </summary>
    void OnMouseDown()
    {
        // Trigger scene load on mouse click on the object with a collider
        StartGame();
    }

    /// <summary>
    /// Being async void, it fits the parameterless signature used by Button.onClick and
    /// OnMouseDown; callers cannot await it or catch its exceptions.
    /// </summary>
    async void StartGame()
    {
        // Names are compared with ==, which is ordinal and case-sensitive, so "Hardcore" and
        // "HARDCORE" are matched by separate branches, both loading SchoolH.
        string sceneName = string.Empty;

        // This if stands apart from the else-if chain that begins below, so for any name the chain
        // is still evaluated afterwards.
        if (gameObject.name == "ArtLevel")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "ArtSchool";
        }
        
        // Head of the single else-if chain: at most one branch from here on runs, and the first
        // matching name wins.
        if (gameObject.name == "StoryNormalButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "School";
        }
        else if (gameObject.name == "EndlessButton")
        {
            // Only EndlessButton, ParkourButton, LanguageEndlessButton, Yes, EndlessArtButton,
            // EndlessScienceButton and Untitled5 store "endless"; StButton, Warning and OldMain
            // store nothing; every other branch stores "story". This branch shares School with
            // StoryNormalButton.
            PlayerPrefs.SetString("CurrentMode", "endless");
            sceneName = "School";
        }
        else if (gameObject.name == "NightButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "School2";
        }
        else if (gameObject.name == "GoldButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "GoldenSchool";
        }
        else if (gameObject.name == "NullButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "NullStyle";
        }
        else if (gameObject.name == "BossfightButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // Scene names are passed verbatim, so names with spaces such as "Bossfight Mode" must
            // match the scene's name exactly as listed in the build settings.
            sceneName = "Bossfight Mode";
        }
        else if (gameObject.name == "FastButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "FastMode";
        }
        else if (gameObject.name == "HorrorButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Horror";
        }
        else if (gameObject.name == "NextBotButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "NextBot";
        }
        else if (gameObject.name == "Brainiacbutton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // Note the lowercase b in "Brainiacbutton": the object must be named exactly this to
            // match, unlike the other names ending in "Button".
            sceneName = "Brainiac";
        }
        else if (gameObject.name == "SlowButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "SlowSchool";
        }
        else if (gameObject.name == "FarmButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Farm";
        }
        else if (gameObject.name == "PartyButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Party";
        }
        else if (gameObject.name == "DarkButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "DarkSchool";
        }
        else if (gameObject.name == "SFButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "SuperFast";
        }
        else if (gameObject.name == "StButton")
        {
            // StButton, Warning and OldMain set no mode, so whatever CurrentMode was stored
            // earlier carries over into the next scene; FMM further down loads the same
            // FullMainMenu but also stores story mode.
            sceneName = "FullMainMenu";
        }
        else if (gameObject.name == "MusicButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Music";
        }
        else if (gameObject.name == "RustButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Rust";
        }
        else if (gameObject.name == "PussButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "PussMode";
        }
        else if (gameObject.name == "SmallButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "SmallMode";
        }
        else if (gameObject.name == "Hardcore")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "SchoolH";
        }
        else if (gameObject.name == "BBS1")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // BaldiMode further down loads this same BaldiStyleFloor1 scene with the same mode.
            sceneName = "BaldiStyleFloor1";
        }
        else if (gameObject.name == "BBS2")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BaldiStyleFloor2";
        }
        else if (gameObject.name == "BBS3")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BaldiStyleFloor3";
        }
        else if (gameObject.name == "RemenButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Remen";
        }
        else if (gameObject.name == "ParkourButton")
        {
            PlayerPrefs.SetString("CurrentMode", "endless");
            sceneName = "Parkour";
        }
        else if (gameObject.name == "StoryEasyButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "EasySchool";
        }
        else if (gameObject.name == "StoryHardButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "HardSchool";
        }
        else if (gameObject.name == "StoryBrainiacButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BrainiacSchool";
        }
        else if (gameObject.name == "LanguageNormalButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Language";
        }
        else if (gameObject.name == "LanguageEasyButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "EasyLanguage";
        }
        else if (gameObject.name == "ArtLevel")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "NormalArt";
        }
        else if (gameObject.name == "LanguageHardButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Hard Language";
        }
        else if (gameObject.name == "LanguageBrainiacButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BrainiacLanguage";
        }
        else if (gameObject.name == "NextLevel")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // NextLevel, LanguageNormalButton and LanguageEndlessButton all open Language; only
            // LanguageEndlessButton stores "endless".
            sceneName = "Language";
        }
        else if (gameObject.name == "LanguageEndlessButton")
        {
            PlayerPrefs.SetString("CurrentMode", "endless");
            sceneName = "Language";
        }
        else if (gameObject.name == "Yes")
        {
            PlayerPrefs.SetString("CurrentMode", "endless");
            sceneName = "Tutorial";
        }
        else if (gameObject.name == "ArtButton" || gameObject.name == "ArtSchool")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "ArtSchool";
            sceneName = "NormalArt";
        }
        else if (gameObject.name == "EasyArtButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "EasyArt";
        }
        else if (gameObject.name == "HardArtButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "HardArt";
        }
        else if (gameObject.name == "BrainiacArtButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BrainiacArt";
        }
        else if (gameObject.name == "EndlessArtButton")
        {
            PlayerPrefs.SetString("CurrentMode", "endless");
            // EndlessArtButton loads ArtSchool, while the story art buttons load NormalArt,
            // EasyArt, HardArt or BrainiacArt.
            sceneName = "ArtSchool";
        }
        else if (gameObject.name == "Untitled1")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "AirTest";
        }
        
        else if (gameObject.name == "Untitled2")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Viktor"; 
        }
        else if (gameObject.name == "Warning")
        {
            sceneName = "WarningVideo";
        }
        else if (gameObject.name == "OldMain")
        {
            sceneName = "VeryOldMainMenu";
        }
        else if (gameObject.name == "Trainer")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Trainer";
        }
        else if (gameObject.name == "Untitled4")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BaldViktor";
        }
        else if (gameObject.name == "NormalScienceButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "NormalScience";
        }
        else if (gameObject.name == "EndlessScienceButton")
        {
            PlayerPrefs.SetString("CurrentMode", "endless");
            // Shares NormalScience with NormalScienceButton; only the stored mode differs.
            sceneName = "NormalScience";
        }
        else if (gameObject.name == "Untitled5")
        {
            PlayerPrefs.SetString("CurrentMode", "endless");
            // Untitled5 is the only Untitled entry stored as endless.
            sceneName = "Untitled5";
        }
        else if (gameObject.name == "HARDCORE")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "SchoolH";
        }
        else if (gameObject.name == "Speedy")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // Speedy loads SpeedySchool, a separate scene from FastMode and SuperFast, which
            // FastButton and SFButton reach.
            sceneName = "SpeedySchool";   
        }
        else if (gameObject.name == "BigSchool")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BigSchool";   
        }
        else if (gameObject.name == "WIP")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // WIP loads ArtSchool2, a different scene from ArtSchool.
            sceneName = "ArtSchool2";  
        }
        else if (gameObject.name == "ArtLevel")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "ArtSchool";   
        }
        else if (gameObject.name == "OldBeta")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "MainMenu";   
        }
        else if (gameObject.name == "FieldTrips")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "FieldTrips";   
        }
        else if (gameObject.name == "LanguagePussButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "LanguagePuss";  
        }
        else if (gameObject.name == "PussArtButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // Word order differs between object and scene names here: PussArtButton loads ArtPuss
            // and PussScienceButton loads PussScience, so each pair must be matched as written.
            sceneName = "ArtPuss";  
        }
        else if (gameObject.name == "PussScienceButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "PussScience";  
        }
        else if (gameObject.name == "Quit")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // This branch does not exit the application; it loads a scene named "Quit" like any
            // other branch.
            sceneName = "Quit";  
        }
        else if (gameObject.name == "HistoryButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "HistoryLevel";  
        }
        else if (gameObject.name == "CampingTrips")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "CampingTrips";  
        }
        else if (gameObject.name == "Untitled6")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // Untitled6 and OM both lead to OutsideMenu.
            sceneName = "OutsideMenu";  
        }
        else if (gameObject.name == "MarziaButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Marzia";  
        }
        else if (gameObject.name == "GeographyButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Geography";  
        }
        else if (gameObject.name == "PhysicsButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Physics";  
        }
        else if (gameObject.name == "BrainiacScienceButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BrainiacScience";  
        }
        else if (gameObject.name == "FMM")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "FullMainMenu";  
        }
        else if (gameObject.name == "U7")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // Short names such as U7, U9, OLA and OLC map to scenes whose names differ from the
            // object name, so searching by scene name will not find the matching button.
            sceneName = "Untitled7";  
        }
        else if (gameObject.name == "OldLanguageFC")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // Scene names may contain underscores, spaces and dots, as with Language_ESCAPE and
            // "Baldi 1.3.2"; each is matched as an exact string.
            sceneName = "Language_ESCAPE";  
        }
        else if (gameObject.name == "OLA")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "ArtB";  
        }
        else if (gameObject.name == "OLC")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "ScienceB";  
        }
        else if (gameObject.name == "OldButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // OldButton loads Starting, and OldButton2 below loads School2, the same scene as
            // NightButton.
            sceneName = "Starting";  
        }
        else if (gameObject.name == "OldButton2")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "School2";  
        }
        else if (gameObject.name == "BaldiMode")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BaldiStyleFloor1";  
        }
        else if (gameObject.name == "U9")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Baldi 1.3.2";  
        }
        else if (gameObject.name == "OM")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "OutsideMenu";  
        }
        else if (gameObject.name == "SurvivalButton")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Survival";  
        }
        
        else if (gameObject.name == "startBeta")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "BetaMainMenu";  
        }
        else if (gameObject.name == "Untitled11")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Untitled11";  
        }
        else if (gameObject.name == "Astronomy")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Astronomy";  
        }
        else if (gameObject.name == "ICT")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "ICT";  
        }
        else if (gameObject.name == "Geometry")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Geometry";  
        }
        else if (gameObject.name == "ROCKET")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "Menu2";  
        }
        else if (gameObject.name == "usurebro")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // Note the space: "Old MainMenu" is a different scene name from MainMenu, which
            // OldBeta loads, and from VeryOldMainMenu, which OldMain loads.
            sceneName = "Old MainMenu";  
        }
        else if (gameObject.name == "TFE2")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // TFE2 loads BigSchool2, while the BigSchool object loads BigSchool.
            sceneName = "BigSchool2";  
        }
        else if (gameObject.name == "EasyScience")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            sceneName = "EasyScience";  
        }
        else if (gameObject.name == "HardScience")
        {
            PlayerPrefs.SetString("CurrentMode", "story");
            // Last branch; a new menu object needs its own branch added to this chain before the
            // final call, or its name falls through without setting sceneName.
            sceneName = "HardScience";  
        }
        
        // The await completes at once because LoadSceneAsync contains no await of its own; the
        // scene load continues in Unity's background operation after StartGame returns.
        await LoadSceneAsync(sceneName);
    }

    private async Task LoadSceneAsync(string sceneName)
    {
        // SceneManager.LoadSceneAsync starts loading and switches scenes when done; its
        // AsyncOperation is discarded, so no progress or completion is observed here.
        SceneManager.LoadSceneAsync(sceneName);
    }
}
