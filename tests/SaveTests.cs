/*
 * Checks the saved-progress and menu scripts: coins, the beta button, the shop, the daily gift,
 * trophies, options, the pause menu, graphics and difficulty settings, and frame-rate displays.
 * Coins are read straight from the "BCoins" PlayerPrefs key, so each assertion sees what a script
 * saved. Relaunch resets the host while keeping the persistent data path, then loads a registered
 * scene, which tests how scripts read values saved in an earlier run. Tests that depend on a scene
 * change register the target scene first and check Host.Scene afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class SaveTests
{
    static int Coins => PlayerPrefs.GetInt("BCoins");

    // The game started again over the same saves, with the scene built by build.
    static void Relaunch(string scene, System.Action build)
    {
        Host.Reset(Application.persistentDataPath);
        Host.Register(scene, build);
        Host.Load(scene);
    }

    [Fact]
    public void CoinPickup()
    {
        BCoin coin = null;
        Start(() =>
        {
            MainCamera();
            // The coin sits 5 units in front of a camera at the origin, which the E pickup uses
            // for distance.
            coin = Box("Coin", new Vector3(0, 0, 5), Vector3.one).gameObject.AddComponent<BCoin>();
            coin.pickupSound = Clip("pick", 0.5f);
            coin.coinText = Ui<Text>("CoinText");
        });
        Host.Step();
        // Before any pickup, the first frame already leaves 3 coins saved and hides the coin text.
        Assert.Equal(3, Coins);
        Assert.False(coin.coinText.gameObject.activeSelf);
        Camera.main.transform.position = new Vector3(0, 0, -6);
        // From 11 units away, E does not collect the coin.
        Host.Tap(KeyCode.E);
        Assert.Equal(3, Coins);
        Camera.main.transform.position = Vector3.zero;
        Host.Tap(KeyCode.E);
        // At 5 units, E adds one coin, from 3 to 4, shows the text and plays the pickup clip.
        Assert.Equal(4, Coins);
        Assert.Equal("BCoin +1\nCurrent BCoins: 4", coin.coinText.text);
        Assert.True(coin.coinText.gameObject.activeSelf && Host.PlayedClip(coin.pickupSound));
        Host.Run(0.4f);
        // The pickup clip is made with length 0.5. The coin still exists at 0.4 s and is gone by
        // 0.6 s.
        Assert.True(coin);
        Host.Run(0.2f);
        Assert.False(coin);
    }

    [Fact]
    public void BetaButton()
    {
        // The beta button costs 999: 1000 coins leave 1 and load BetaMainMenu. With 5 coins,
        // nothing is spent and the scene stays "Test", with a log message.
        foreach (var (had, left) in new[] { (1000, 1), (5, 5) })
        {
            Start(() =>
            {
                PlayerPrefs.SetInt("BCoins", had);
                MainCamera();
                Add<BCoin>("Coin").startBetaButton = Ui<Button>("BetaButton");
            });
            // Registering BetaMainMenu lets the scene load take place when the button succeeds.
            Host.Register("BetaMainMenu", () => { });
            Host.Step();
            Assert.True(Host.Click("BetaButton"));
            Host.Step();
            Assert.Equal(left, Coins);
            Assert.Equal(had > 999 ? "BetaMainMenu" : "Test", Host.Scene);
        }
        Assert.True(Host.Logged(LogType.Log, "You need at least 999 BCoins"));
    }

    [Fact]
    public void Shop()
    {
        // Sodas cost 20: 25 coins leave 5, set Givesodas to 1 and destroy the panel. With 10
        // coins, nothing changes and a log line is written.
        foreach (var (had, left) in new[] { (25, 5), (10, 10) })
        {
            GameObject panel = null;
            Start(() =>
            {
                PlayerPrefs.SetInt("BCoins", had);
                panel = Ui<Image>("SodaPanel").gameObject;
                var shop = Add<ButtonManager>("Shop");
                shop.items.Add(new ButtonManager.ItemData { itemId = "sodas", cost = 20, button = Ui<Button>("BuySodas"), panelToDestroy = panel });
                // The camera entry has no button, which must produce only a warning.
                shop.items.Add(new ButtonManager.ItemData { itemId = "camera" });
            });
            Host.Step();
            Assert.True(Host.Click("BuySodas"));
            Host.Step();
            Assert.Equal(left, Coins);
            Assert.Equal(had >= 20 ? 1 : 0, PlayerPrefs.GetInt("Givesodas"));
            Assert.Equal(had < 20, (bool)panel);
        }
        Assert.True(Host.Logged(LogType.Log, "Not enough BCoins for sodas"));
        Assert.True(Host.Logged(LogType.Warning, "Missing button for item: camera"));
    }

    /// <summary>
    /// Builds a DailyGiftManager wired to a "GiftButton" UI button. It is used both in the first
    /// scene and in the relaunch scene.
    /// </summary>
    static void Gift() => Add<DailyGiftManager>("Gift").dailyGiftButton = Ui<Button>("GiftButton");

    [Fact]
    public void DailyGift()
    {
        TMPro.TextMeshProUGUI won = null, timer = null;
        GameObject rocket = null;
        Start(() =>
        {
            rocket = Obj("ROCKET");
            Gift();
            var g = Object.FindObjectOfType<DailyGiftManager>();
            g.giftWonText = won = Ui<TMPro.TextMeshProUGUI>("Won");
            g.timerText = timer = Ui<TMPro.TextMeshProUGUI>("Timer");
        });
        Host.Step(2);
        // The ROCKET object stays hidden until Planet2 is saved as 1.
        Assert.False(rocket.activeSelf);
        Assert.Equal("Daily Gift Ready!", timer.text);
        // Claimed on a device whose culture writes times as 10.30.00; the next start still reads it.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fi-FI");
        // The culture is put back right after the click, so only the saving of the claim uses the
        // Finnish format.
        bool claimed = Host.Click("GiftButton");
        System.Globalization.CultureInfo.CurrentCulture = culture;
        Assert.True(claimed);
        // A claim awards between 1 and 20 coins and reports the amount. A second click is refused
        // at once.
        Assert.InRange(Coins, 1, 20);
        Assert.Equal($"You won {Coins} BCoins!", won.text);
        Assert.False(Host.Click("GiftButton"));
        Host.Step();
        // After one step, the countdown reads just under 24 hours.
        Assert.StartsWith("Next Gift: 23:59:5", timer.text);
        PlayerPrefs.SetInt("Planet2", 1);
        Host.Step();
        Assert.True(rocket.activeSelf);
        string saved = PlayerPrefs.GetString("DailyGiftLastClaimed");
        // The claim time is stored as a string ending in " UTC".
        Assert.EndsWith(" UTC", saved);
        // Next start: a fresh claim keeps the gift locked; an unreadable one counts as a day ago.
        foreach (var (claim, ready) in new[] { (saved, false), ("soon", true) })
        {
            // The second manager, "NoButton", has no button assigned and must log its error.
            Relaunch("Menu", () => { PlayerPrefs.SetString("DailyGiftLastClaimed", claim); Gift(); Add<DailyGiftManager>("NoButton"); });
            Host.Step();
            // The just-saved claim keeps the gift locked on relaunch. The unreadable string "soon"
            // logs a parse error and leaves the gift ready.
            Assert.Equal(ready, Host.Click("GiftButton"));
        }
        Assert.True(Host.Logged(LogType.Error, "Failed to parse last claimed time string: soon"));
        Assert.True(Host.Logged(LogType.Error, "Daily Gift Button not assigned"));
    }

    static MouseSliderScript CoinPanel(int coins, float fieldTrips)
    {
        MouseSliderScript m = null;
        Start(() =>
        {
            PlayerPrefs.SetInt("BCoins", coins);
            // Saved sensitivity 0 and the "test51" flag go into a scene with a 0–20 slider and six
            // trophy objects.
            PlayerPrefs.SetFloat("test51", 1);
            PlayerPrefs.SetFloat("MouseSensitivity", 0);
            var slider = Ui<Slider>("Sensitivity");
            slider.maxValue = 20;
            m = slider.gameObject.AddComponent<MouseSliderScript>();
            m.Yens = Ui<Text>("Yens");
            m.HowMuch = 3; m.MMS = 1; m.FieldTrips = fieldTrips;
            m.T1 = Obj("T1"); m.T2 = Obj("T2"); m.T3 = Obj("T3"); m.T4 = Obj("T4"); m.T5 = Obj("T5"); m.T6 = Obj("T6");
        });
        // Field1 is registered so a scene change from this panel can be observed.
        Host.Register("Field1", () => { });
        Host.Step();
        return m;
    }

    [Fact]
    public void CoinsAndTrophies()
    {
        var m = CoinPanel(0, 1);
        // The panel replaces the saved sensitivity of 0 with 8, in both PlayerPrefs and the
        // slider. Coins go from 0 to 20 and only trophy T1 is shown.
        Assert.Equal(8, PlayerPrefs.GetFloat("MouseSensitivity"));
        Assert.Equal(8, m.slider.value);
        Assert.Equal(20, Coins);
        Assert.True(m.T1.activeSelf);
        Assert.False(m.T2.activeSelf);
        // Y adds one coin, from 20 to 21, updates the "Yens" text, and keeps the scene.
        Host.Tap(KeyCode.Y);
        Host.Step(5);
        Assert.Equal(21, Coins);
        Assert.Equal("21 BCoins", m.Yens.text);
        Assert.Equal("Test", Host.Scene);
        // Starting with 980 coins, the panel loads Field1.
        CoinPanel(980, 1);
        Assert.Equal("Field1", Host.Scene);
    }

    static GameObject Trophy(string id)
    {
        // Each trophy object is named "Trophy" plus its id and carries that id for the keeper to
        // match.
        var t = Add<AchievementObject>("Trophy" + id);
        t.achievementId = id;
        return t.gameObject;
    }

    [Fact]
    public void Achievements()
    {
        AchievementScript keeper = null;
        GameObject a = null, b = null;
        Start(() =>
        {
            a = Trophy("a"); b = Trophy("b");
            keeper = Add<AchievementScript>("Achievements");
            // Achievement "a" unlocks itself at start. "b" has no unlock settings.
            keeper.allAchievements.Add(new AchievementScript.Achievement { id = "a", unlockThisAchievement = true, achievementIdToUnlock = "a" });
            keeper.allAchievements.Add(new AchievementScript.Achievement { id = "b" });
        });
        Host.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("ACHV_a"));
        Assert.True(a.activeSelf);
        Assert.False(b.activeSelf);
        Assert.True(keeper.IsAchievementUnlocked("a") && !keeper.IsAchievementUnlocked("b"));
        // With only "a" unlocked, Math category progress is 0.5, and it drops to 0 after a full
        // reset.
        Assert.Equal(0.5f, keeper.GetCategoryProgress(AchievementScript.AchievementCategory.Math));
        int logs = Host.Log.Count;
        keeper.UnlockAchievement("a");
        keeper.UnlockAchievement("");
        // Unlocking "a" again, or an empty id, must not log anything.
        Assert.Equal(logs, Host.Log.Count);
        keeper.ResetAllAchievements();
        Assert.False(PlayerPrefs.HasKey("ACHV_a") || a.activeSelf);
        Assert.Equal(0f, keeper.GetCategoryProgress(AchievementScript.AchievementCategory.Math));
        keeper.UnlockAchievement("a");
        keeper.UnlockAchievement("b");
        Assert.True(b.activeSelf);
        // The "b" key is deleted so the relaunch below starts with "b" locked.
        PlayerPrefs.DeleteKey("ACHV_b");
        Host.Build(() => Add<AchievementScript>("Copy"));
        Host.Step();
        // A second AchievementScript is removed on its next frame, and Instance still points to
        // the first one.
        Assert.Null(GameObject.Find("Copy"));
        Assert.Same(keeper, AchievementScript.Instance);
        // Next launch, the keeper in "OutsideMenu": the objects are bound by id as the scene loads, then it goes.
        Relaunch("OutsideMenu", () =>
        {
            a = Trophy("a"); b = Trophy("b");
            keeper = Add<AchievementScript>("Achievements");
            keeper.allAchievements.Add(new AchievementScript.Achievement { id = "a" });
            keeper.allAchievements.Add(new AchievementScript.Achievement { id = "b" });
        });
        Assert.True(a.activeSelf && !b.activeSelf);
        // Before any step, the scene load has already bound the "a" entry to its trophy and set
        // each trophy's visibility from the saves.
        Assert.Same(a, keeper.allAchievements[0].achievementObject);
        Host.Step();
        // One step later, the keeper in OutsideMenu has destroyed itself.
        Assert.False(keeper);
    }

    [Fact]
    public void OptionsPanel()
    {
        PlayerScript ps = null;
        Start(() => { ps = Player(); Add<OptionsScript>("Options"); });
        Host.Step();
        // Without saved values, sensitivity starts at 0.5. Setting GUI slider 1 to 0.8 updates the
        // player and the saved value.
        Assert.Equal(0.5f, ps.mouseSensitivity);
        Host.SetGUI("slider", 1, 0.8f);
        Host.Step();
        Assert.Equal(0.8f, ps.mouseSensitivity);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("MouseSensitivity"));
        // The third "Change" button, index 2, rebinds Jump. The next key, K, is saved, while
        // Horizontal stays A.
        Assert.True(Host.ClickGUI("Change", 2));
        Host.Step();
        Assert.Contains("Jump: Press a key...", Host.GuiTexts);
        Host.Tap(KeyCode.K);
        Assert.Equal("K", PlayerPrefs.GetString("Jump"));
        Assert.Equal("A", PlayerPrefs.GetString("Horizontal"));
        Assert.Contains("Jump: K", Host.GuiTexts);
        // Clearing PlayerPrefs removes the saved keys and shows Jump back at Space.
        Assert.True(Host.ClickGUI("Clear PlayerPrefs"));
        Host.Step();
        Assert.False(PlayerPrefs.HasKey("Jump") || PlayerPrefs.HasKey("MouseSensitivity"));
        Assert.Contains("Jump: Space", Host.GuiTexts);
        // OptionsScript without a PlayerScript shows this text in its GUI instead of logging it.
        Start(() => Add<OptionsScript>("Options"));
        Host.Step(2);
        Assert.Contains("PlayerScript not found.", Host.GuiTexts);
    }

    static AudioSource Source(string name, bool loop = false)
    {
        var a = Add<AudioSource>(name);
        // Clips are 60 s long. Looping sources also play on awake, which is how the music is
        // already playing before the pause.
        a.clip = Clip(name, 60); a.loop = loop; a.playOnAwake = loop;
        return a;
    }

    [Fact]
    public void PauseMenuActions()
    {
        Start(() =>
        {
            Controller(); Player(); MainCamera();
            Source("Music", true);
            // The saved resolution index is 5, so the pause menu starts with that value already
            // saved.
            PlayerPrefs.SetInt("ResolutionIndex", 5);
            var p = Add<PauseMenu>("Pause");
            p.pauseSound = Source("PauseSound"); p.selectedAudioSource = Source("Select");
            p.guiOpenSound = Clip("open"); p.buttonPressSound = Clip("press");
        });
        Host.Register("OutsideMenu", () => { });
        Host.Step();
        var gc = Object.FindObjectOfType<GameControllerScript>();
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Host.Tap(KeyCode.Q);
        // Pausing sets timeScale to 0, marks the game paused and stops the music.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gc.gamePaused && !music.isPlaying);
        Host.Tap(KeyCode.Q);
        Assert.Equal(1f, Time.timeScale);
        // Unpausing restores timeScale 1 and the music, and locks and hides the cursor.
        Assert.True(music.isPlaying && !gc.gamePaused && Cursor.lockState == CursorLockMode.Locked && !Cursor.visible);
        Host.Tap(KeyCode.Q);
        Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None);
        Assert.True(Host.ClickGUI("RESUME"));
        Assert.Equal(1f, Time.timeScale);
        Host.Tap(KeyCode.Q);
        Assert.True(Host.ClickGUI("OPTIONS"));
        Host.SetGUI("slider", 0, 1.5f);
        Host.Step();
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("MouseSensitivity"));
        // After BACK, RESTART reloads the scene: the old game controller is destroyed, timeScale
        // is 1, and the new player reads the saved 1.5 sensitivity.
        Assert.True(Host.ClickGUI("BACK") && Host.ClickGUI("RESTART"));
        Assert.False(gc);
        Assert.Equal(1f, Time.timeScale);
        Host.Tap(KeyCode.Q);
        Assert.Equal(1.5f, Object.FindObjectOfType<PlayerScript>().mouseSensitivity);
        Assert.True(Host.ClickGUI("MENU"));
        // MENU loads OutsideMenu with timeScale set back to 1.
        Assert.Equal("OutsideMenu", Host.Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LearningClosesPause()
    {
        Start(() =>
        {
            Controller(); Player(); MainCamera();
            var p = Add<PauseMenu>("Pause");
            p.pauseSound = Source("PauseSound"); p.selectedAudioSource = Source("Select");
        });
        Host.Step();
        Host.Tap(KeyCode.Q);
        Assert.Contains("PAUSED", Host.GuiTexts);
        // A MathGameScript appearing while paused closes the pause menu: timeScale returns to 1
        // and no GUI is drawn.
        Host.Build(() => Add<MathGameScript>("MathGame"));
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.Gui);
    }

    static Slider[] Graphics(bool relaunch)
    {
        var gra = new Slider[5];
        System.Action build = () =>
        {
            // Only the first launch presets Gra1 to 0.3 and creates the Settings object.
            if (!relaunch) { PlayerPrefs.SetFloat("Gra1", 0.3f); Obj("Settings"); }
            for (int i = 0; i < gra.Length; i++) { gra[i] = Ui<Slider>("Gra" + (i + 1)); gra[i].value = 0.7f; }
            var o = Add<GameOptimizer>("Optimizer");
            o.qualityLevel = 2; o.lightSourceDistance = 35; o.anisoLevel = 4;
            Add<Light>("Lamp"); Add<Light>("Sun").type = LightType.Directional;
            Ui<RawImage>("Poster").texture = new Texture2D(512, 512);
            Ui<RawImage>("Strip").texture = new Texture2D(300, 512);
        };
        // The first call starts a new "Menu" scene. The second relaunches over the saves from the
        // first.
        if (relaunch) Relaunch("Menu", build); else Start(build, "Menu");
        Host.Step();
        return gra;
    }

    [Fact]
    public void GraphicsSettings()
    {
        var gra = Graphics(false);
        // On first launch, the preset 0.3 is kept and the other sliders keep their 0.7. Quality is
        // 0, not the configured 2.
        Assert.Equal(new[] { 0.3f, 0.7f }, new[] { gra[0].value, gra[1].value });
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        // Every light gets range 35. The 512×512 poster gets anisoLevel 4, while the 300×512 strip
        // stays at 1.
        Assert.All(Object.FindObjectsOfType<Light>(), l => Assert.Equal(35, l.range));
        Assert.Equal(new[] { 4, 1 }, new[] { "Poster", "Strip" }.Select(n => GameObject.Find(n).GetComponent<RawImage>().texture.anisoLevel));
        // P destroys or recreates the Settings object each time it is pressed.
        Host.Tap(KeyCode.P);
        Assert.Null(GameObject.Find("Settings"));
        Host.Tap(KeyCode.P);
        Assert.NotNull(GameObject.Find("Settings"));
        gra[1].value = 0.1f;
        Host.Quit();
        // Next launch: no longer the first, the sliders come back; without "Settings" P only warns.
        gra = Graphics(true);
        // On relaunch, quality level 2 is applied and the changed 0.1 slider value comes back.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(0.1f, gra[1].value);
        Host.Tap(KeyCode.P);
        Assert.True(Host.Logged(LogType.Warning, "Settings GameObject not found!"));
    }

    [Fact]
    public void DifficultySlider()
    {
        DifficultySliderScript d = null;
        Start(() =>
        {
            var slider = Ui<Slider>("Difficulty");
            slider.maxValue = 10; slider.value = 4;
            d = Add<DifficultySliderScript>("Setter");
            d.slider = slider;
            // The second setter has no slider, so it should warn.
            Add<DifficultySliderScript>("NoSlider");
        });
        Host.Step();
        Assert.Equal(4, d.Difficulty);
        Assert.True(Host.Logged(LogType.Warning, "Slider not assigned!"));
        d.slider.value = 5;
        Assert.Equal(5, d.Difficulty);
        d.slider.value = 9;
        // Slider 9 gives Difficulty 6 and YourAnswer 9, so Difficulty does not go above 6.
        Assert.Equal(6, d.Difficulty);
        Assert.Equal(9, d.YourAnswer);
        d.SetDifficulty(7);
        // SetDifficulty(7) changes nothing, while SetDifficulty(4) sets all three values to 4.
        Assert.Equal((6f, 9f, 9f), (d.Difficulty, d.YourAnswer, d.slider.value));
        d.SetDifficulty(4);
        Assert.Equal((4f, 4f, 4f), (d.Difficulty, d.YourAnswer, d.slider.value));
    }

    [Fact]
    public void FrameRates()
    {
        Start(() =>
        {
            Add<FPS60>("Fps60");
            Add<FPSCounter>("Counter").FPSCounterText = Ui<TMPro.TextMeshProUGUI>("FpsText");
            Add<TrueClouds.FPSDisplay>("Display");
        });
        Host.Step();
        // FPS60 leaves the frame rate uncapped at −1.
        Assert.Equal(-1, Application.targetFrameRate);
        // At the 0.02 s frame time, both counters read 50 fps, which is 20.0 ms.
        Assert.Equal("FPS: 50", Object.FindObjectOfType<FPSCounter>().FPSCounterText.text);
        Assert.Contains("20.0 ms (50 fps)", Host.GuiTexts);
        Host.FrameTime = 0.04f;
        // Nine frames at 0.04 s bring both counters to 25 fps, which is 40.0 ms.
        Host.Step(9);
        Assert.Equal("FPS: 25", Object.FindObjectOfType<FPSCounter>().FPSCounterText.text);
        Assert.Contains("40.0 ms (25 fps)", Host.GuiTexts);
        Host.FrameTime = 0.02f;
        Host.Step();
        // One faster frame does not change the counter. After 5 s at 0.02 s, it reads 50 again.
        Assert.Equal("FPS: 25", Object.FindObjectOfType<FPSCounter>().FPSCounterText.text);
        Host.Run(5);
        Assert.Equal("FPS: 50", Object.FindObjectOfType<FPSCounter>().FPSCounterText.text);
        Assert.DoesNotContain(Host.Log, e => e.type == LogType.Error);
    }
}
