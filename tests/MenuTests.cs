/*
 * Drives menu, title and end-screen components through the TestScene host. Each test passes a
 * build callback to Menu, which starts the scene, registers the scene names it may load and runs
 * one frame. The test then feeds clicks, key taps, scrolls and elapsed time through Host, and
 * asserts on the current scene, PlayerPrefs, active flags, logged messages, played clips, opened
 * URLs and quit requests. Cube, Point and ClickAt turn world positions into mouse input through
 * Camera.main, so the tests that click in 3D add MainCamera in their build callback first.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class MenuTests
{
    // Starts the scene, registers the scenes it may load, and runs its first frame.
    static void Menu(Action build, params string[] scenes)
    {
        Start(build);
        // Each name gets an empty build callback, so loading it only changes Host.Scene.
        // LoadSceneByName relies on a name left out of this list to get its not-found error.
        foreach (var s in scenes) Host.Register(s, () => { });
        // Because this frame runs before the test body, asserts made straight after Menu already
        // see first-frame work, such as the H that TutorialText checks.
        Host.Step();
    }

    static GameObject Cube(string name, Vector3 position, string tag = "Untagged") => Box(name, position, Vector3.one, tag).gameObject;

    /// <summary>
    /// Returns the button so a caller can keep it, as Cutscene does for skipButton. The name is
    /// what Host.Click looks up.
    /// </summary>
    static Button Btn(string name, UnityEngine.Events.UnityAction call)
    {
        var b = Ui<Button>(name);
        b.onClick.AddListener(call);
        return b;
    }

    // Moves the mouse over a world point through Camera.main.
    static void Point(Vector3 world) => Host.MoveMouse(Camera.main.WorldToScreenPoint(world));

    // A left click over a world point: press for a frame, release for a frame.
    static void ClickAt(Vector3 world)
    {
        Point(world);
        // Press and release each get their own Step, so components that poll the mouse once per
        // frame see both edges.
        Host.MouseDown(); Host.Step();
        Host.MouseUp(); Host.Step();
    }

    [Fact]
    public void WarningScreen()
    {
        Warning w = null;
        // OutsideMenu is the only registered scene, so the scene stays Test until the X tap loads
        // it.
        Menu(() => { Add<WarningScreenScript>("Screen"); w = Add<Warning>("Timer"); }, "OutsideMenu");
        Host.Step(2);
        Assert.Equal(3f, w.Timer);
        Assert.Equal("Test", Host.Scene);
        Host.Tap(KeyCode.X);
        Assert.Equal("OutsideMenu", Host.Scene);
    }

    [Fact]
    public void MenuButtonsByName()
    {
        Action build = () =>
        {
            MainCamera();
            // All four UI buttons carry the same StartButton, so the object's name alone decides
            // which scene and mode result.
            foreach (var n in new[] { "EndlessButton", "StoryNormalButton", "StButton", "Nothing" }) Ui<Button>(n).gameObject.AddComponent<StartButton>();
            Cube("ArtLevel", new Vector3(0, 0, 5)).AddComponent<StartButton>();
            Add<StartButton>("Plain");
        };
        Menu(build, "School", "FullMainMenu", "NormalArt");
        // Plain has neither a Button nor a collider, so StartButton is expected to warn on its
        // first frame.
        Assert.True(Host.Logged(LogType.Warning, "No Collider or Button found on Plain"));
        // CurrentMode lives in PlayerPrefs and so survives this reload. The StButton step depends
        // on that, expecting the endless value left by EndlessButton to be unchanged.
        void Back() { Host.Load("Test"); Host.Step(); }
        Assert.True(Host.Click("EndlessButton")); Host.Step();
        Assert.Equal("School", Host.Scene);
        Assert.Equal("endless", PlayerPrefs.GetString("CurrentMode"));
        Back();
        Host.Click("StButton"); Host.Step();
        Assert.Equal("FullMainMenu", Host.Scene);
        Assert.Equal("endless", PlayerPrefs.GetString("CurrentMode"));
        Back();
        Host.Click("StoryNormalButton"); Host.Step();
        Assert.Equal("School", Host.Scene);
        Assert.Equal("story", PlayerPrefs.GetString("CurrentMode"));
        Back();
        // The mode is reset to endless first, so seeing story afterwards shows that clicking the
        // 3D ArtLevel cube set it.
        PlayerPrefs.SetString("CurrentMode", "endless");
        ClickAt(new Vector3(0, 0, 5));
        Assert.Equal("NormalArt", Host.Scene);
        Assert.Equal("story", PlayerPrefs.GetString("CurrentMode"));
        Back();
        // Nothing matches no known name, so no scene loads and Test remains.
        Host.Click("Nothing"); Host.Step();
        Assert.Equal("Test", Host.Scene);
    }

    [Fact]
    public void DifficultyButtons3D()
    {
        GameControllerScript gc = null;
        Menu(() =>
        {
            gc = Controller();
            MainCamera();
            Cube("MathHardButton", new Vector3(0, 0, 5));
            Cube("Wall", new Vector3(3, 0, 5));
            // The handler gets the controller directly; after the first frame the controller's
            // Yeah is expected to be 1.
            Add<ButtonClickHandler>("Handler").gc = gc;
        }, "HardSchool");
        Assert.Equal(1f, gc.Yeah);
        // Wall has a collider but a name the handler does not know, so it warns and loads nothing;
        // MathHardButton then loads HardSchool.
        ClickAt(new Vector3(3, 0, 5));
        Assert.True(Host.Logged(LogType.Warning, "Unknown button clicked: Wall"));
        Assert.Equal("Test", Host.Scene);
        ClickAt(new Vector3(0, 0, 5));
        Assert.Equal("HardSchool", Host.Scene);
    }

    [Fact]
    public void ScreenCubeButton()
    {
        GameObject target = null, cube = null;
        Menu(() =>
        {
            MainCamera();
            target = Obj("Target");
            target.SetActive(false);
            cube = Cube("ScreenButton", new Vector3(0, 0, 5));
            cube.AddComponent<MeshRenderer>();
            cube.AddComponent<ScreenButtonScript>().targetGameObject = target;
        });
        var mat = cube.GetComponent<Renderer>().material;
        // Hovering alone is expected to tint the cube (3, 3, 1.5), above the usual 0 to 1 range,
        // and pressing turns it red.
        Point(new Vector3(0, 0, 5)); Host.Step();
        Assert.Equal(new Color(3f, 3f, 1.5f), mat.color);
        Host.MouseDown(); Host.Step();
        Assert.Equal(Color.red, mat.color);
        Host.MouseUp(); Host.Step();
        // Releasing over the cube starts a delay: the target is still off 0.46 s later and on by
        // 0.50 s.
        Host.Run(0.46f);
        Assert.False(target.activeSelf);
        Host.Run(0.04f);
        Assert.True(target.activeSelf);
        target.SetActive(false);
        // This time the mouse leaves the cube before release, and the target is expected to stay
        // off even after a full second.
        Host.MouseDown(); Host.Step();
        Host.MoveMouse(0, 0); Host.Step();
        Host.MouseUp(); Host.Step();
        Host.Run(1f);
        Assert.False(target.activeSelf);
    }

    [Fact]
    public void BackButtons()
    {
        GameObject ui = null, world = null;
        Menu(() =>
        {
            MainCamera();
            ui = Obj("UiScreen"); world = Obj("WorldScreen");
            Ui<Button>("Back").gameObject.AddComponent<BackButtonScript>().screen = ui;
            Cube("Back3D", new Vector3(0, 0, 5)).AddComponent<BackButtonScript>().screen = world;
            Ui<Button>("BackNone").gameObject.AddComponent<BackButtonScript>();
        });
        Host.Click("Back");
        ClickAt(new Vector3(0, 0, 5));
        // Both screens are still on at 0.44 s. The UI screen goes off by 0.48 s and the world
        // screen by 0.52 s, later because its click finished after ClickAt's two extra frames.
        Host.Run(0.44f);
        Assert.True(ui.activeSelf && world.activeSelf);
        Host.Run(0.04f);
        Assert.False(ui.activeSelf);
        Host.Run(0.04f);
        Assert.False(world.activeSelf);
        // BackButtonScript without a screen logs an error once the same delay has passed, instead
        // of hiding anything.
        Host.Click("BackNone");
        Host.Run(0.52f);
        Assert.True(Host.Logged(LogType.Error, "Screen GameObject is not assigned"));
    }

    [Fact]
    public void BasicButtons()
    {
        AudioClip pip = Clip("pip");
        GameObject screen = null, title = null, buildings = null;
        Menu(() =>
        {
            screen = Obj("Screen"); screen.SetActive(false);
            title = Obj("TitleScreen");
            buildings = Obj("Buildings"); buildings.SetActive(false);
            Obj("StartButton");
            var b = Ui<Button>("Open").gameObject.AddComponent<BasicButtonScript>();
            b.screen = screen; b.pip = pip; b.ButtonSounds = b.gameObject.AddComponent<AudioSource>();
            Ui<Button>("Unset").gameObject.AddComponent<BasicButtonScript>();
        });
        // Unset has no screen set, so it warns and plays no sound at all.
        Host.Click("Unset");
        Assert.True(Host.Logged(LogType.Warning, "Unset is trying to open a screen"));
        Assert.Empty(Host.Played);
        Host.Click("Open");
        Assert.True(Host.PlayedClip(pip));
        Assert.True(screen.activeSelf);
        // Opening a screen leaves the title active. Return then hides TitleScreen and shows
        // Buildings, objects the button script is never given.
        Assert.True(title.activeSelf);
        Host.Tap(KeyCode.Return);
        Assert.False(title.activeSelf);
        Assert.True(buildings.activeSelf);
    }

    [Fact]
    public void ExitAndLinks()
    {
        Menu(() =>
        {
            MainCamera();
            Add<EventSystem>("EventSystem");
            Ui<Image>("Panel");
            var exit = Ui<Button>("Exit");
            exit.gameObject.AddComponent<ExitButtonScript>().exitButton = exit;
            // UnderUI sits at the centre behind the Panel image. Its click is expected to open
            // nothing, so the UI in front is taken to block it.
            Cube("UnderUI", new Vector3(0, 0, 5)).AddComponent<OpenSiteButton>().discordCube = true;
            Cube("Discord", new Vector3(-2, 0, 5)).AddComponent<OpenSiteButton>().discordCube = true;
            Cube("YouTube", new Vector3(2, 0, 5)).AddComponent<OpenSiteButton>().youtubeCube = true;
            var both = Cube("Both", new Vector3(0, 2, 5)).AddComponent<OpenSiteButton>();
            both.discordCube = both.youtubeCube = true;
            var empty = Cube("Empty", new Vector3(0, -2, 5)).AddComponent<OpenSiteButton>();
            empty.discordCube = true; empty.discordInviteLink = "";
        });
        var d = GameObject.Find("Discord").GetComponent<OpenSiteButton>();
        // The three clicks under the panel, on the cube with both flags and on the cube with an
        // empty link are each expected to open no URL.
        foreach (var p in new[] { new Vector3(0, 0, 5), new Vector3(0, 2, 5), new Vector3(0, -2, 5) }) ClickAt(p);
        Assert.Empty(Host.OpenedURLs);
        Assert.True(Host.Logged(LogType.Warning, "Both Discord and YouTube are checked"));
        Assert.True(Host.Logged(LogType.Error, "Discord invite link is not set"));
        ClickAt(new Vector3(-2, 0, 5));
        ClickAt(new Vector3(2, 0, 5));
        // The expected URLs are read from the Discord cube's own fields, so the YouTube cube must
        // keep the same default youtubeLink.
        Assert.Equal(new[] { d.discordInviteLink, d.youtubeLink }, Host.OpenedURLs);
        Assert.False(Host.QuitRequested);
        Host.Click("Exit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void LoadSceneByName()
    {
        Menu(() =>
        {
            var l = Add<SceneLoader>("Loader");
            l.sceneInputField = Ui<InputField>("SceneField");
            l.loadSceneButton = Ui<Button>("Load");
        }, "Tutorial");
        // An empty field warns, an unregistered name logs an error and leaves the scene at Test,
        // and Tutorial, which Menu registered, loads.
        Host.Click("Load"); Host.Step();
        Assert.True(Host.Logged(LogType.Warning, "Scene name is empty"));
        Host.Type("SceneField", "Nowhere"); Host.Click("Load"); Host.Step();
        Assert.True(Host.Logged(LogType.Error, "Scene Nowhere not found"));
        Assert.Equal("Test", Host.Scene);
        Host.Type("SceneField", "Tutorial"); Host.Click("Load"); Host.Step();
        Assert.Equal("Tutorial", Host.Scene);
    }

    [Fact]
    public void TutorialText()
    {
        GameObject buildings = null, tutorial = null;
        Text text = null;
        Menu(() =>
        {
            buildings = Obj("Buildings");
            // The typer is never given this object; the test still expects it hidden at the end,
            // so the name TUTORIALOBJECT is what links them.
            tutorial = Obj("TUTORIALOBJECT");
            var t = Add<TypeWriterText>("Typer");
            t.Buildings = buildings; t.uiText = text = Ui<Text>("Line");
            t.lines = new() { "Hello", "Bye" };
        });
        Assert.Equal("H", text.text);
        Assert.False(buildings.activeSelf);
        Host.Run(0.1f);
        Assert.Equal("He", text.text);
        // Space while a line is typing completes it; Space on a finished line starts the next one,
        // and on the last line it shows Buildings.
        Host.Tap(KeyCode.Space);
        Host.Run(0.1f);
        Assert.Equal("Hello", text.text);
        Host.Tap(KeyCode.Space);
        Assert.Equal("B", text.text);
        // Bye has three characters: B on the tap, then one more every 0.1 s, so 0.4 s is enough to
        // finish.
        Host.Run(0.4f);
        Assert.Equal("Bye", text.text);
        Assert.False(buildings.activeSelf);
        Host.Tap(KeyCode.Space);
        Assert.True(buildings.activeSelf);
        Assert.False(tutorial.activeSelf);
    }

    [Fact]
    public void FirstLaunchTutorial()
    {
        GameObject show = null;
        Action build = () => { show = Obj("TutorShow"); Add<TutorialScript>("Tutorial").TutorShow = show; };
        Menu(build);
        Assert.True(show.activeSelf);
        Assert.Equal(1f, PlayerPrefs.GetFloat("TimesOpened"));
        // After Reset and a reload of Test with the same build, TimesOpened goes from 1 to 2 and
        // TutorShow is hidden, so the tutorial shows only on the first open.
        Host.Reset(Application.persistentDataPath);
        Host.Register("Test", build); Host.Load("Test"); Host.Step();
        Assert.False(show.activeSelf);
        Assert.Equal(2f, PlayerPrefs.GetFloat("TimesOpened"));
    }

    [Fact]
    public void TimedTitleScreens()
    {
        GameObject locked = null, ending = null, buttons = null;
        Menu(() =>
        {
            locked = Obj("Locked"); ending = Obj("Ending"); buttons = Obj("Buttons");
            ending.SetActive(false); buttons.SetActive(false);
            Add<HelpScreenDeactivator>("Help").Locked = locked;
            var h = Add<HardcoreEnding>("Hardcore");
            h.Ending = ending; h.Buttons = buttons;
        });
        // Counted from after Menu's first frame, Ending turns on between 0.9 and 1.1 s, Buttons
        // between 107.9 and 108.1 s, and Locked turns off between 108.9 and 109.1 s.
        Host.Run(0.9f);
        Assert.False(ending.activeSelf);
        Host.Run(0.2f);
        Assert.True(ending.activeSelf);
        Host.Run(106.8f);
        Assert.False(buttons.activeSelf);
        Host.Run(0.2f);
        Assert.True(buttons.activeSelf);
        Host.Run(0.8f);
        Assert.True(locked.activeSelf);
        Host.Run(0.2f);
        Assert.False(locked.activeSelf);
    }

    [Fact]
    public void TitleBackground()
    {
        TitleBGManager bg = null;
        SpriteRenderer sr = null;
        RawImage raw = null, hidden = null;
        var sprites = Enumerable.Range(0, 3).Select(i => Sprite.Create(Tex("s" + i), default, default)).ToArray();
        var texes = Enumerable.Range(0, 3).Select(i => (Texture)Tex("t" + i)).ToArray();
        Menu(() =>
        {
            // CatLock is set before the manager starts, so it begins at level 2 and gives index 2
            // to every TITLE_BG renderer, including the inactive BG3, without reactivating it.
            PlayerPrefs.SetFloat("CatLock", 2);
            sr = Add<SpriteRenderer>("BG1", "TITLE_BG");
            raw = Ui<RawImage>("BG2"); raw.tag = "TITLE_BG";
            hidden = Add<RawImage>("BG3", "TITLE_BG"); hidden.gameObject.SetActive(false);
            bg = Add<TitleBGManager>("TitleBG");
            bg.bgSprites = sprites; bg.bgTextures = texes;
            var lm = Add<LevelManager>("Levels");
            Btn("Level0", () => bg.SetLevel(0)); Btn("Level1", () => bg.SetLevel(1)); Btn("Level9", () => bg.SetLevel(9));
            Btn("Toggle", bg.ToggleIsOn); Btn("SaveLevel", () => lm.SetLevel(2));
        });
        Assert.Equal(2f, bg.Level);
        Assert.Same(sprites[2], sr.sprite);
        Assert.Same(texes[2], raw.texture);
        Assert.Same(texes[2], hidden.texture);
        Assert.False(hidden.gameObject.activeSelf);
        // SetLevel changes the images but leaves CatLock at 2 until Toggle is clicked; after that,
        // Level0 also stores 0.
        Host.Click("Level1");
        Assert.Same(sprites[1], sr.sprite);
        Assert.Same(texes[1], raw.texture);
        Assert.Equal(2f, PlayerPrefs.GetFloat("CatLock"));
        Host.Click("Toggle");
        Host.Click("Level0");
        Assert.Same(sprites[0], sr.sprite);
        Assert.Equal(0f, PlayerPrefs.GetFloat("CatLock"));
        // Index 9 is outside the three-element arrays, so the manager warns and keeps level 0 and
        // its images.
        Host.Click("Level9");
        Assert.True(Host.Logged(LogType.Warning, "Invalid Level"));
        Assert.Equal(0f, bg.Level);
        Assert.Same(sprites[0], sr.sprite);
        // LevelManager stores Level as an int, and the background manager is expected to follow it
        // to level 2.
        Host.Click("SaveLevel");
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal(2f, bg.Level);
    }

    [Fact]
    public void MenuToys()
    {
        Rigidbody rb = null;
        Menu(() =>
        {
            MainCamera();
            var toy = Box("Toy", new Vector3(0, 0, 5), new Vector3(2, 2, 2)).gameObject;
            rb = toy.AddComponent<Rigidbody>();
            rb.useGravity = false;
            toy.AddComponent<MenuInteractionScript>();
        });
        // The first click is 0.5 left of centre on the toy's front face at z 4 and is expected to
        // give a velocity of (-5, 0, 5). The second click is 0.5 right of centre and adds (5, 0,
        // 5), giving (0, 0, 10).
        ClickAt(new Vector3(-0.5f, 0, 4));
        Assert.Equal(-5f, rb.velocity.x, 3);
        Assert.Equal(5f, rb.velocity.z, 3);
        ClickAt(rb.position + new Vector3(0.5f, 0, -1));
        Assert.Equal(0f, rb.velocity.x, 3);
        Assert.Equal(10f, rb.velocity.z, 3);
        // Scrolling by 2 over the toy for two frames is expected to give an upward velocity of 10.
        Point(rb.position); Host.Scroll(2); Host.Step(2);
        Assert.Equal(10f, rb.velocity.y, 3);
    }

    /// <summary>
    /// Builds a cursor scene with an optional tagged cube at z 4. The cursor objects start active
    /// only when there is no cube, so each call shows what the script itself switched.
    /// </summary>
    static MouseAppearingScript Cursors(string tag)
    {
        MouseAppearingScript m = null;
        Menu(() =>
        {
            MainCamera();
            if (tag != null) Cube("Thing", new Vector3(0, 0, 4), tag);
            m = Add<MouseAppearingScript>("Cursors");
            m.MouseCursor = Obj("MouseCursor"); m.InteractCursor = Obj("InteractCursor");
            m.MouseCursor.SetActive(tag == null); m.InteractCursor.SetActive(tag == null);
            m.playerTransform = Obj("Player").transform;
            var c = Add<CursorControllerScript>("CursorControl");
            Btn("Lock", c.LockCursor); Btn("Unlock", c.UnlockCursor);
        });
        return m;
    }

    [Fact]
    public void CursorLockAndIcons()
    {
        // A Door under the mouse leaves both cursors on. Lock and Unlock then set the lock mode
        // and visibility as a pair.
        var m = Cursors("Door");
        Assert.True(m.MouseCursor.activeSelf && m.InteractCursor.activeSelf);
        Host.Click("Lock");
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        Host.Click("Unlock");
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        // An Item sets LBSS to 1 and keeps the mouse cursor on. With no cube at all, both cursors
        // are turned off.
        m = Cursors("Item");
        Assert.Equal(1f, m.LBSS);
        Assert.True(m.MouseCursor.activeSelf);
        m = Cursors(null);
        Assert.False(m.MouseCursor.activeSelf || m.InteractCursor.activeSelf);
        m = Cursors("Notebook");
        Assert.True(m.MouseCursor.activeSelf && m.InteractCursor.activeSelf);
    }

    // A game over screen whose random draw was the rare image, or not.
    static Image GameOver(bool rare, AudioClip scream)
    {
        Image img = null;
        var rareSprite = Sprite.Create(Tex("rare"), default, default);
        // Rebuilds the scene up to 5000 times until the random draw matches the rare flag, and
        // throws if it never does. This makes a random choice usable as a fixed case.
        for (int i = 0; i < 5000; i++)
        {
            Menu(() =>
            {
                img = Add<Image>("GameOver");
                var a = img.gameObject.AddComponent<AudioSource>();
                a.clip = scream; a.playOnAwake = false;
                var g = img.gameObject.AddComponent<GameOverScript>();
                g.images = Enumerable.Range(0, 5).Select(n => Sprite.Create(Tex("img" + n), default, default)).ToArray();
                g.rare = rareSprite;
            }, "BetaMainMenu");
            if ((img.sprite == rareSprite) == rare) return img;
        }
        throw new Exception("no draw");
    }

    [Fact]
    public void EndScreens()
    {
        var scream = Clip("scream");
        var img = GameOver(false, scream);
        Assert.Contains(img.sprite, img.GetComponent<GameOverScript>().images);
        // A normal image loads BetaMainMenu between 29.9 and 30.1 s.
        Host.Run(29.9f);
        Assert.Equal("Test", Host.Scene);
        Host.Run(0.2f);
        Assert.Equal("BetaMainMenu", Host.Scene);
        img = GameOver(true, scream);
        // At the same 30 s mark, the rare image turns red, scales to (5, 5, 1) and plays the
        // scream. It then requests quit about 5 s later without changing scene.
        Host.Run(29.9f);
        Assert.NotEqual(Color.red, img.color);
        Host.Run(0.2f);
        Assert.Equal(Color.red, img.color);
        Assert.Equal(new Vector3(5, 5, 1), img.transform.localScale);
        Assert.True(Host.PlayedClip(scream));
        Host.Run(4.8f);
        Assert.False(Host.QuitRequested);
        Host.Run(0.2f);
        Assert.True(Host.QuitRequested);
        Assert.Equal("Test", Host.Scene);

        // The cursor is locked and hidden before YouWon starts, so the assert shows that the
        // script freed it. Quit follows at 300 s, or Escape loads OutsideMenu.
        Action won = () => { Cursor.lockState = CursorLockMode.Locked; Cursor.visible = false; Add<YouWonScript>("YouWon"); };
        Menu(won, "OutsideMenu");
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Host.Run(299.9f);
        Assert.False(Host.QuitRequested);
        Host.Run(0.2f);
        Assert.True(Host.QuitRequested);
        Menu(won, "OutsideMenu");
        Host.Tap(KeyCode.Escape);
        Assert.Equal("OutsideMenu", Host.Scene);
    }

    static ObjectBehavior Cutscene(AudioClip clip)
    {
        ObjectBehavior ob = null;
        Menu(() =>
        {
            var player = Obj("Player", "Player", new Vector3(0, 0, 10));
            ob = Add<ObjectBehavior>("Cutscene");
            ob.gameObject.AddComponent<AudioSource>();
            ob.soundEffect = clip; ob.player = player.transform;
            ob.skipButton = Btn("Skip", ob.OnSkipButtonPressed);
        }, "OutsideMenu");
        return ob;
    }

    [Fact]
    public void CutsceneAndSkip()
    {
        var clip = Clip("voice");
        var ob = Cutscene(clip);
        // After the first frame, the cutscene has moved 0.1 toward the player at z 10, and the
        // skip button is not yet clickable.
        Assert.Equal(0.1f, ob.transform.position.z, 3);
        Assert.False(Host.Click("Skip"));
        // RunUntil allows up to 3 s for the skip button to appear. By then the object is near the
        // player and the voice has played, and OutsideMenu loads about a second later, with the
        // object back at the origin.
        Assert.True(Host.RunUntil(() => ob.skipButton.gameObject.activeSelf, 3f));
        Assert.True(ob.transform.position.z > 9.8f);
        Assert.True(Host.PlayedClip(clip));
        Host.Run(0.9f);
        Assert.Equal("Test", Host.Scene);
        Host.Run(0.2f);
        Assert.Equal("OutsideMenu", Host.Scene);
        Assert.Equal(Vector3.zero, ob.transform.position);
        ob = Cutscene(clip);
        Assert.True(Host.RunUntil(() => ob.skipButton.gameObject.activeSelf, 3f));
        // Skipping puts the object back at the origin at once, hides the button, and loads
        // OutsideMenu on the next frame.
        Assert.True(Host.Click("Skip"));
        Assert.Equal(Vector3.zero, ob.transform.position);
        Assert.False(ob.skipButton.gameObject.activeSelf);
        Host.Step();
        Assert.Equal("OutsideMenu", Host.Scene);
        // With no sound clip set, the cutscene still reaches OutsideMenu within 3 s.
        ob = Cutscene(null);
        Assert.True(Host.RunUntil(() => Host.Scene == "OutsideMenu", 3f));
    }
}
