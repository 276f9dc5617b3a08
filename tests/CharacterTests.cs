/*
 * Builds small scenes through TestScene's Start and helper factories, drives them with the Host's
 * simulated frames, keys, mouse and clicks, and asserts what the game's character, door, event and
 * UI scripts do. Each test wires the public fields a script reads inside a Start callback, keeps
 * the components it needs in outer locals, then steps or runs time and checks positions, agent
 * speeds and destinations, played clips, logs, PlayerPrefs and the active scene. Helpers such as
 * Teacher, Body, Door, Feeding, Kotti, Pig and Wanderer hold the shared wiring, so a test sets
 * only what differs. Several tests call a helper again to check a second setup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class CharacterTests
{
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    static GameObject At(string name, Vector3 p) => Obj(name, "Untagged", p);
    static NavMeshAgent Nav(Component c) => c.GetComponent<NavMeshAgent>();
    /// <summary>
    /// Finds the player by name on every read, so it follows whichever Player the latest setup
    /// made.
    /// </summary>
    static float Z => GameObject.Find("Player").transform.position.z;
    /// <summary>
    /// Compares within 0.01 world units, so small float drift in moved positions does not fail a
    /// test.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f);
    /// <summary>
    /// Button 1 is the right mouse button; a step after the press and another after the release
    /// give each edge a frame of its own.
    /// </summary>
    static void RightClick() { Host.MouseDown(1); Host.Step(); Host.MouseUp(1); Host.Step(); }

    // "Baldi" with his agent and feeding sounds.
    static BaldiScript Teacher(Vector3 position = default, float speed = 5f)
    {
        // The default speed is 5, and the feeding and death assertions look for the clips wired
        // here with PlayedClip.
        var b = At("Baldi", position).AddComponent<BaldiScript>();
        b.gameObject.AddComponent<NavMeshAgent>();
        b.speed = speed;
        b.FOOD = b.gameObject.AddComponent<AudioSource>();
        b.Meat1 = Clip("Meat1"); b.Meat4 = Clip("Meat4"); b.Regret = Clip("Regret"); b.DIE = Clip("DIE");
        return b;
    }

    // A character with a trigger box at the given place.
    static T Body<T>(string name, Vector3 p, float size = 1) where T : Component
    {
        var box = Box(name, p, Vector3.one * size);
        // As a trigger, the box reports overlaps without blocking the player who walks into it.
        box.isTrigger = true;
        return box.gameObject.AddComponent<T>();
    }

    // The player who walks (W/S through PlayerPhysicsScript) and sees through the main camera.
    static void Walker()
    {
        var ps = Player();
        ps.gameObject.AddComponent<PlayerPhysicsScript>();
        // Parenting the camera makes it move and turn with the player, as the look-based checks
        // need.
        MainCamera().transform.SetParent(ps.transform);
    }

    static void Walk(KeyCode key, System.Func<bool> until)
    {
        // Holds the key until the condition is true, failing if it takes longer than 10, then
        // releases it and runs 0.5 more; thresholds in the tests allow for that extra travel.
        Host.Press(key);
        Assert.True(Host.RunUntil(until, 10));
        Host.Release(key); Host.Run(0.5f);
    }

    static LastDoorScript Door(string name, float z, GameControllerScript gc, BaldiScript baldi)
    {
        // A trigger of size 4 at x 0 and the given z, so the player walking along z passes through
        // it. The three materials are separate instances, so Assert.Same can tell closed, open and
        // locked apart.
        var d = Body<LastDoorScript>(name, V(0, 0, z), 4);
        d.gameObject.AddComponent<AudioSource>();
        d.barrier = At(name + " Barrier", V(0, 0, z)).AddComponent<MeshCollider>();
        d.obstacle = Obj(name + " Obstacle");
        d.inside = Add<MeshRenderer>(name + " Inside"); d.outside = Add<MeshRenderer>(name + " Outside");
        d.closed = new Material((Shader)null); d.open = new Material((Shader)null); d.locked = new Material((Shader)null);
        d.inside.sharedMaterial = d.outside.sharedMaterial = d.closed;
        d.doorOpen = Clip("doorOpen");
        d.gc = gc; d.baldi = baldi;
        return d;
    }

    [Fact]
    public void HearingAndTape()
    {
        BaldiScript baldi = null; TapePlayerScript tape = null; LastDoorScript a = null, b = null;
        // Baldi starts 20 to the side, the tape player sits 3 ahead, and the doors lie at z 10 and
        // z 20 on the walking line.
        Start(() =>
        {
            var gc = Controller();
            gc.notebooks = 10;
            baldi = Teacher(V(20, 0, 0));
            Walker();
            tape = Box("TapePlayer", V(0, 0, 3), Vector3.one).gameObject.AddComponent<TapePlayerScript>();
            var src = tape.gameObject.AddComponent<AudioSource>();
            src.playOnAwake = false; src.clip = Clip("tape", 40);
            tape.sprite = Add<SpriteRenderer>("TapeSprite");
            tape.closedSprite = Sprite.Create(Tex("closed"), default, default);
            tape.baldi = baldi;
            a = Door("DoorA", 10, gc, baldi);
            b = Door("DoorB", 20, gc, baldi);
            var pause = Add<PauseMenu>("PauseMenu");
            pause.pauseSound = pause.selectedAudioSource = pause.gameObject.AddComponent<AudioSource>();
        });
        var audio = tape.GetComponent<AudioSource>();
        var gc = Object.FindObjectOfType<GameControllerScript>();
        Host.Step();
        // Item 2 used here is expected to stay in slot 0 and start no tape.
        gc.CollectItem(2);
        RightClick();
        Assert.Equal(2, gc.item[0]);
        Assert.False(audio.isPlaying);
        // Item 6 is expected to be consumed, switch the tape to its closed sprite, start its audio
        // and give Baldi 30 of anti-hearing time.
        gc.ResetItem(); gc.CollectItem(6);
        RightClick();
        Assert.Equal(0, gc.item[0]);
        Assert.Same(tape.closedSprite, tape.sprite.sprite);
        Assert.True(audio.isPlaying);
        Assert.Equal(30f, baldi.antiHearingTime, 1);
        // Two taps of Q are expected to stop and then resume the tape audio.
        Host.Tap(KeyCode.Q);
        Assert.False(audio.isPlaying);
        Host.Tap(KeyCode.Q);
        Assert.True(audio.isPlaying);
        // Passing door A plays its sound, yet Baldi is expected to get no path while anti-hearing
        // time remains.
        Walk(KeyCode.W, () => Z > 9);
        Assert.True(Host.PlayedClip(a.doorOpen));
        Assert.False(Nav(baldi).hasPath);
        // Once the anti-hearing time has run down to 0, within 31, passing door B sends Baldi to
        // that door.
        Assert.True(Host.RunUntil(() => baldi.antiHearingTime == 0, 31));
        Walk(KeyCode.W, () => Z > 19);
        Near(b.transform.position, Nav(baldi).destination);
    }

    [Fact]
    public void Clock()
    {
        ClockScript clock = null;
        Start(() =>
        {
            var bs = Teacher(V(20, 0, 20));
            // Anger is fixed at 3 plus 1 of temporary anger, since the clock's timing is asserted
            // with exact numbers below.
            bs.baldiAnger = 3; bs.baldiTempAnger = 1;
            clock = Add<ClockScript>("Clock");
            clock.gameObject.AddComponent<AudioSource>();
            clock.rawImage = Ui<RawImage>("ClockFace");
            clock.bs = bs; clock.baldi = bs.gameObject;
            clock.player = Player().gameObject;
            clock.rotationSound = Clip("tick");
            At("El_Door (1)", V(5, 0, 0)); At("El_Door (2)", V(50, 0, 0));
        });
        // After 10.7 the face is expected at 105 degrees with 17 tick clips played, and Baldi
        // still at his start; 0.6 later he stands at the first El_Door at x 5, not the one at x
        // 50.
        Host.Run(10.7f);
        Assert.Equal(105f, clock.rawImage.rectTransform.rotation.eulerAngles.z, 1);
        Assert.Equal(17, Host.Played.Count(p => p.clip == clock.rotationSound));
        Assert.Equal(V(20, 0, 20), clock.baldi.transform.position);
        Host.Run(0.6f);
        Assert.Equal(V(5, 0, 0), clock.baldi.transform.position);
        // With the clip removed, the next tick is expected to log a warning rather than throw.
        clock.rotationSound = null; Host.Run(0.6f);
        Assert.True(Host.Logged(LogType.Warning, "AudioClip or AudioSource is missing!"));
    }

    // The controller holding the items, the player, Baldi 5 away, and a feeding script with its two Baldi objects.
    static (GameControllerScript, BaldiScript, T) Feeding<T>(params int[] items) where T : MonoBehaviour
    {
        GameControllerScript gc = null; BaldiScript bs = null; T s = null;
        Start(() =>
        {
            gc = Controller();
            // Items fill the controller's slots from slot 0 in the order given.
            items.CopyTo(gc.item, 0);
            bs = Teacher(V(0, 0, 5), 6);
            // dynamic lets one helper set player, silinda, Baldi and NiceBaldi on all three script
            // types, which share those field names but no common type; a missing field fails only
            // at run time.
            dynamic d = s = Add<T>("Feeding");
            d.player = Player().gameObject; d.silinda = bs.gameObject;
            d.Baldi = Obj("BaldiModel"); d.NiceBaldi = Obj("NiceBaldi");
            if (s is AlbertSpawnScript al)
            {
                al.audioDevice = al.gameObject.AddComponent<AudioSource>();
                al.Spawn = Clip("Spawn");
                al.ALBRT = Obj("ALBRT"); al.ALBRT.SetActive(false);
            }
            else if (s is BaldiFoodScript) bs.FoodCounter = 3;
        });
        Host.Step();
        return (gc, bs, s);
    }

    [Fact]
    public void FeedingCharacters()
    {
        var (gc, bs, food) = Feeding<BaldiFoodScript>(12, 12);
        // Alpha3 selects an empty slot, so the right click must leave FoodCounter at 3; Alpha1
        // then selects the first 12 and feeds it.
        Host.Tap(KeyCode.Alpha3); RightClick();
        Assert.Equal(3, bs.FoodCounter);
        Host.Tap(KeyCode.Alpha1); RightClick();
        Assert.True(Host.PlayedClip(bs.Meat4) && bs.GivenFood && bs.FoodCounter == 4 && gc.item[0] == 0);
        // After 8.1 the fed state is expected to have ended with the DIE clip played.
        Host.Run(8.1f);
        Assert.False(bs.GivenFood);
        Assert.True(Host.PlayedClip(bs.DIE));
        // Feeding the second 12 is expected to play Regret and set Baldi's agent speed to 24, with
        // both models hidden.
        Host.Tap(KeyCode.Alpha2); RightClick();
        Assert.True(Host.PlayedClip(bs.Regret));
        Assert.Equal(24f, Nav(bs).speed);
        Assert.False(food.Baldi.activeSelf || food.NiceBaldi.activeSelf);
        // The number of notebooks picks the model: 1 shows Baldi, 20 shows NiceBaldi.
        gc.mnotebooks = 1; Host.Step();
        Assert.True(food.Baldi.activeSelf && !food.NiceBaldi.activeSelf);
        gc.mnotebooks = 20; Host.Step();
        Assert.True(!food.Baldi.activeSelf && food.NiceBaldi.activeSelf);

        (_, bs, _) = Feeding<SilindaFoodScript>(28);
        // For Silinda one 28 gives FoodCounter 1 and speed 2, and the speed is expected to stay 2
        // even after the fed state has ended.
        RightClick(); Host.Run(1);
        Assert.True(Host.PlayedClip(bs.Meat1) && bs.GivenFood && bs.FoodCounter == 1);
        Assert.Equal(2f, Nav(bs).speed, 3);
        Host.Run(25f);
        Assert.False(bs.GivenFood);
        Assert.Equal(2f, Nav(bs).speed, 3);

        var (gc3, _, albert) = Feeding<AlbertSpawnScript>(30);
        RightClick();
        // Item 30 is expected to start the Albert ending, show ALBRT and play its spawn clip.
        Assert.True(gc3.AlbertEnding && albert.ALBRT.activeSelf && Host.PlayedClip(albert.Spawn));
    }

    [Fact]
    public void Lisca()
    {
        LiscaScript lisca = null; BaldiScript bs = null;
        Start(() =>
        {
            var gc = Add<GameControllerScript>("GameController");
            // Difficulty 3 with spoop mode on and the player outside a room are the conditions
            // this chase runs under.
            gc.difficulty = 3; gc.spoopMode = true;
            Player(V(10, 0, 30)).OutsideRoom = true;
            bs = Teacher(V(50, 0, 50));
            lisca = Body<LiscaScript>("Lisca", Vector3.zero);
            lisca.gameObject.AddComponent<NavMeshAgent>().speed = 4;
            lisca.gameObject.AddComponent<AudioSource>();
            // Locations 1, 3 and 4 share one transform at the origin, so every pick except
            // location 2 leads back to the origin.
            lisca.location1 = lisca.location3 = lisca.location4 = Obj("L1").transform;
            lisca.location2 = At("L2", V(10, 0, 0)).transform;
            lisca.audioInitialWarning = Clip("initial"); lisca.audioCheckingWarning = Clip("checking");
            lisca.audioChaseWarning = Clip("chase"); lisca.Baldi = Clip("baldi");
            lisca.BaldiScript = bs;
        });
        var src = lisca.GetComponent<AudioSource>();
        Host.Step();
        // Lisca's source is expected to be muted on the first frame and unmuted by 10.1, with the
        // initial warning played.
        Assert.True(src.mute);
        Host.Run(10.1f);
        Assert.False(src.mute);
        Assert.True(Host.PlayedClip(lisca.audioInitialWarning));
        // After a further 345 no checking warning is expected; the chase warning must come within
        // 25, with Lisca then at location 2.
        Host.Run(60 + 285);
        Assert.False(Host.PlayedClip(lisca.audioCheckingWarning));
        Assert.True(Host.RunUntil(() => Host.PlayedClip(lisca.audioChaseWarning), 25));
        Near(V(10, 0, 0), lisca.transform.position);
        // In the chase she is renamed Liscar with speed 6; when she turns back to Lisca within 10,
        // Baldi is expected to have 5 of temporary anger, the baldi clip to have played and her
        // destination to be the origin again.
        Host.Run(5.1f);
        Assert.Equal("Liscar", lisca.name);
        Assert.Equal(6f, Nav(lisca).speed, 3);
        Assert.True(Host.RunUntil(() => lisca.name == "Lisca", 10));
        Assert.Equal(5f, bs.baldiTempAnger);
        Assert.True(Host.PlayedClip(lisca.Baldi));
        Near(Vector3.zero, Nav(lisca).destination);
    }

    static KottiScript Kotti(int item, bool spoop)
    {
        KottiScript k = null;
        Start(() =>
        {
            var gc = Controller();
            // Item 42, set in the second run, is the food Kotti is expected to eat on a right
            // click; 0 means an empty slot.
            gc.item[0] = item; gc.spoopMode = spoop;
            Player(V(0, 0, 100));
            var w = Add<AILocationSelectorScript>("Wanderer");
            w.hallwayLocation = new[] { At("Hall", V(0, 0, 70)).transform };
            k = Body<KottiScript>("Kotti", Vector3.zero);
            k.gameObject.AddComponent<NavMeshAgent>();
            k.audioSource = k.gameObject.AddComponent<AudioSource>();
            k.touchSound = Clip("touch"); k.eatSound = Clip("eat");
            k.wanderer = w; k.wanderTarget = w.transform; k.gc = gc;
        });
        // The first Kotti run ends on the GameOver scene, which is registered with the Host here.
        Host.Register("GameOver", () => { });
        Host.Step();
        return k;
    }

    [Fact]
    public void KottiChaseAndFood()
    {
        var k = Kotti(0, false);
        var player = GameObject.Find("Player").transform;
        // Outside spoop mode the agent is expected to be disabled and never to have logged a
        // SetDestination error.
        Assert.False(Nav(k).enabled || Host.Logged(LogType.Error, "SetDestination"));
        // Turning spoop mode on enables the agent, sends it to the hall at z 70 and gives it speed
        // 15, which must rise to 35 within 6.
        k.gc.spoopMode = true; Host.Step();
        Assert.True(Nav(k).enabled);
        Near(V(0, 0, 70), Nav(k).destination);
        Assert.Equal(15f, Nav(k).speed);
        Assert.True(Host.RunUntil(() => Nav(k).speed == 35f, 6));
        // Once the player starts shrinking, 4.9 later the CanvasGroup alpha is expected at 0.5 and
        // the player's y scale at 0.6, and 1.2 after that GameOver loads.
        Assert.True(Host.RunUntil(() => player.localScale.y < 1, 3));
        Host.Run(4.9f);
        Assert.Equal(0.5f, Object.FindObjectOfType<CanvasGroup>().alpha, 1);
        Assert.Equal(0.6f, player.localScale.y, 2);
        Host.Run(1.2f);
        Assert.Equal("GameOver", Host.Scene);

        k = Kotti(42, true);
        // With food in slot 0, the touch sound within 10 and a right click make Kotti eat: the
        // item is consumed and the agent stops.
        Assert.True(Host.RunUntil(() => Host.PlayedClip(k.touchSound), 10));
        RightClick();
        Assert.True(Host.PlayedClip(k.eatSound) && Nav(k).isStopped && k.gc.item[0] == 0);
        // After 3 the agent moves again and the player's scale is back to 1; 20 notebooks are
        // expected to remove Kotti.
        Host.Run(3);
        Assert.False(Nav(k).isStopped);
        Assert.Equal(1f, GameObject.Find("Player").transform.localScale.y);
        k.gc.notebooks = 20; Host.Step();
        Assert.False(GameObject.Find("Kotti"));
    }

    [Fact]
    public void Muti()
    {
        MutiScript muti = null;
        Start(() =>
        {
            muti = Body<MutiScript>("Muti", Vector3.zero);
            muti.gameObject.AddComponent<NavMeshAgent>();
            muti.gameObject.AddComponent<FlashEffectScript>().FlashTimer = 5;
            muti.player = Player(V(0, 0, 20)).gameObject;
        });
        Host.Register("GameOver", () => { });
        // Holding S for 1 is expected to leave Muti idle while FlashTimer drops from 5 to 4.
        Host.Press(KeyCode.S); Host.Run(1);
        Assert.False(muti.isChasing);
        Assert.Equal(4f, muti.GetComponent<FlashEffectScript>().FlashTimer, 1);
        // Two frames of W are expected to start the chase at speed 10.5 and reach GameOver within
        // 3.
        Host.Release(KeyCode.S); Host.Press(KeyCode.W); Host.Step(2);
        Assert.True(muti.isChasing);
        Assert.Equal(10.5f, Nav(muti).speed, 3);
        Assert.True(Host.RunUntil(() => Host.Scene == "GameOver", 3));
    }

    // An agent that AgentTest drives: to the player on sight, else between two points.
    static AgentTest Agent(string name, Vector3 position, Transform player)
    {
        var a = At(name, position).AddComponent<AgentTest>();
        a.gameObject.AddComponent<NavMeshAgent>();
        a.wanderer = Add<AILocationSelectorScript>(name + " Target");
        // The two wander points lie 1 to the left and 1 to the right of the origin.
        a.wanderer.newLocation = new[] { At("A", Vector3.left).transform, At("B", Vector3.right).transform };
        a.wanderTarget = a.wanderer.transform;
        a.player = player;
        return a;
    }

    [Fact]
    public void MrJumpscare()
    {
        MrJumpscareScript mj = null; PlayerScript ps = null;
        Start(() =>
        {
            ps = Player();
            // Sensitivity 1 makes the MouseAxes values below the turn the player takes.
            ps.mouseSensitivity = 1;
            mj = Agent("MrJumpscare, Its a Bully", V(0, 0, 20), ps.transform).gameObject.AddComponent<MrJumpscareScript>();
            mj.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            mj.gameObject.AddComponent<Rigidbody2D>();
            mj.gameObject.AddComponent<Animator>();
            mj.gameObject.AddComponent<AudioSource>();
            mj.jumpscareClip = Clip("scare");
            mj.jumpscareSprite = Sprite.Create(Tex("scare"), default, default);
            mj.spriteGameObject = Add<SpriteRenderer>("ScareSprite").gameObject;
        });
        var animator = mj.GetComponent<Animator>();
        Host.Step();
        // Speed 14 while the player looks one way, 3 after turning 180, then a jumpscare within 8
        // sets ExtraSpeed to -200.
        Assert.Equal(14f, Nav(mj).speed);
        Host.MouseAxes(180, 0); Host.Step();
        Assert.Equal(3f, Nav(mj).speed);
        Assert.True(Host.RunUntil(() => ps.ExtraSpeed == -200, 8));
        Assert.True(Host.PlayedClip(mj.jumpscareClip));
        Assert.Same(mj.jumpscareSprite, mj.spriteGameObject.GetComponent<SpriteRenderer>().sprite);
        Assert.False(Nav(mj).enabled || animator.enabled);
        // Agent and animator are expected to stay off through 9.9 and be back, with ExtraSpeed
        // reset to 0, by 10.1.
        Host.Run(9.9f);
        Assert.False(Nav(mj).enabled);
        Host.Run(0.2f);
        Assert.True(Nav(mj).enabled && !Nav(mj).isStopped && animator.enabled && ps.ExtraSpeed == 0);
    }

    static ProPigScript Pig(bool hardcore, bool touching)
    {
        ProPigScript pig = null;
        Start(() =>
        {
            // The player stands 0.5 from the pig when touching, else 30 away, and is made
            // non-kinematic.
            Player(V(0, 0, touching ? 0.5f : 30)).GetComponent<Rigidbody>().isKinematic = false;
            pig = Box("ProPig", Vector3.zero, Vector3.one).gameObject.AddComponent<ProPigScript>();
            pig.gameObject.AddComponent<NavMeshAgent>().speed = 10;
            pig.gameObject.AddComponent<AudioSource>();
            pig.maxHealth = 2; pig.Hardcore = hardcore;
            pig.healthSlider = Ui<Slider>("PigHealth");
            pig.achievementTextPrefab = Obj("AchievementText");
            pig.achievementTextPrefab.AddComponent<Text>();
            pig.achievementTextPrefab.SetActive(false);
            // Two AntiProPigObject boxes with rigidbodies are stacked at heights 2 and 4 above the
            // pig, which has 2 health.
            for (int i = 1; i <= 2; i++) Box("AntiProPigObject", V(0, 2 * i, 0), Vector3.one * 0.5f).gameObject.AddComponent<Rigidbody>();
        });
        Host.Register("Results4", () => { });
        Host.Register("Results5", () => { });
        return pig;
    }

    [Fact]
    public void ProPig()
    {
        var pig = Pig(false, false);
        // Health is expected to fall to 1 with speed 7, then to 0 with speed 0, the rename to
        // BossDefeated, both boxes gone, the five test5 floats and Planet2 saved, and the
        // achievement text shown.
        Assert.True(Host.RunUntil(() => pig.healthSlider.value == 1, 2));
        Assert.Equal(7f, Nav(pig).speed, 3);
        Assert.True(Host.RunUntil(() => pig.healthSlider.value == 0, 2));
        Assert.Equal(0f, Nav(pig).speed);
        Assert.Equal("BossDefeated", pig.name);
        Assert.False(GameObject.Find("AntiProPigObject"));
        Assert.True(new[] { 1, 2, 3, 4, 5 }.All(i => PlayerPrefs.GetFloat("test5" + i) == 1) && PlayerPrefs.GetInt("Planet2") == 1);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Achievement Get!");
        // Touching the defeated pig keeps the Test scene for 4.9 and loads Results4 by 5.1; in
        // hardcore, Results5 is expected by 7.
        GameObject.Find("Player").transform.position = V(0, 0, 0.5f);
        Host.Run(4.9f);
        Assert.True(PlayerPrefs.GetInt("Planet2") == 1 && Nav(pig).speed == 0);
        Assert.Equal("Test", Host.Scene);
        Host.Run(0.2f);
        Assert.Equal("Results4", Host.Scene);
        Pig(true, false); Host.Run(7);
        Assert.Equal("Results5", Host.Scene);

        Pig(false, true);
        // PlayerPrefs outlast each call to Pig, so Planet2 is set again here to show that touching
        // a pig that is still alive deletes it.
        PlayerPrefs.SetInt("Planet2", 1);
        Host.Step();
        Assert.False(PlayerPrefs.HasKey("Planet2"));
        // The default of 5 tells a stored 0 apart from a missing key, so test51 is expected to
        // have been set to 0.
        Assert.Equal(0, PlayerPrefs.GetFloat("test51", 5));
    }

    static AgentTest Wanderer(string name, float playerZ, bool wall)
    {
        AgentTest a = null;
        Start(() =>
        {
            a = Agent(name, Vector3.zero, Player(V(0, 0, playerZ)).transform);
            if (wall) Box("Wall", V(0, 0, 10), V(6, 4, 1));
        });
        // Two frames, so the agent has looked for the player and chosen a destination before the
        // test checks it.
        Host.Step(2);
        return a;
    }

    [Fact]
    public void WanderingAgents()
    {
        var a = Wanderer("Wanderer", 20, true);
        bool atA = false, atB = false;
        // With a wall between agent and player, db must stay false on every frame while the agent
        // visits both wander points within 30.
        Assert.True(Host.RunUntil(() =>
        {
            Assert.False(a.db);
            atA |= a.transform.position.x < -0.99f; atB |= a.transform.position.x > 0.99f;
            return atA && atB;
        }, 30));
        // Without the wall the Wanderer is expected to see the player and head to z 20, while
        // TutorBaldi with the player at z 10 and no wall is expected not to and heads to the
        // origin.
        a = Wanderer("Wanderer", 20, false);
        Assert.True(a.db);
        Near(V(0, 0, 20), Nav(a).destination);
        a = Wanderer("TutorBaldi", 10, false);
        Assert.False(a.db);
        Near(Vector3.zero, Nav(a).destination);
        // TutorBaldi with the player at z 30 behind the wall is expected to see the player and
        // head there.
        a = Wanderer("TutorBaldi", 30, true);
        Assert.True(a.db);
        Near(V(0, 0, 30), Nav(a).destination);
    }

    [Fact]
    public void Crafters()
    {
        CraftersTriggerScript trigger = null;
        Start(() =>
        {
            Walker();
            // The trigger spans z 6 to 10, so z 6.5 is inside it and z 11 is past it.
            trigger = Body<CraftersTriggerScript>("CraftersTrigger", V(0, 0, 8), 4);
            trigger.crafters = At("Crafters", V(30, 0, 0)).AddComponent<CraftersScript>();
            trigger.crafters.gameObject.AddComponent<NavMeshAgent>();
            trigger.goTarget = At("Go", V(0, 0, 20)).transform;
            trigger.fleeTarget = At("Flee", V(60, 0, 0)).transform;
        });
        var agent = Nav(trigger.crafters);
        Host.Step();
        Assert.False(agent.hasPath);
        // Entering the trigger is expected to send Crafters to Go, and leaving it to send them to
        // Flee.
        Walk(KeyCode.W, () => Z > 6.5f);
        Near(trigger.goTarget.position, agent.destination);
        Walk(KeyCode.W, () => Z > 11);
        Near(trigger.fleeTarget.position, agent.destination);
    }

    // The school before its last notebook, with the final chase manager and three listed characters: L (19 notebooks),
    // then E on the notebook opens the quiz, answered to problem 5.
    static FinalChaseManager FinalChase(float difficulty)
    {
        FinalChaseManager f = null;
        Start(() =>
        {
            var gc = Controller(difficulty);
            MainCamera(); Player();
            MathQuiz(gc);
            Box("Notebook", V(0, 0, 3), Vector3.one, "Notebook");
            Obj("FinalChaseDoor19"); Obj("Nawi").AddComponent<MeshRenderer>(); Obj("Liscar"); Obj("Its a Bully");
            f = Add<FinalChaseManager>("FinalChase");
            f.gc = gc;
            f.audioSource = f.gameObject.AddComponent<AudioSource>();
            f.firstVoiceline = Clip("first", 2); f.secondVoiceline = Clip("second", 3);
            f.activatableObject = Obj("FinalChaseObject"); f.activatableObject.SetActive(false);
            f.baldiObject = Obj("FinalBaldi"); f.baldiObject.SetActive(false);
        });
        Host.Step();
        Host.Tap(KeyCode.L);
        Assert.Equal(19, f.gc.notebooks);
        var quiz = OpenQuiz();
        Assert.Equal(20, f.gc.notebooks);
        for (int i = 0; i < 5; i++)
        {
            Assert.False(f.activatableObject.activeSelf);
            // Questions of three or more words are answered with the sum of the first and third,
            // so they must read as additions such as "3 + 4"; a two-word question gets 666.
            var p = quiz.questionText.text.Split(' ');
            Host.Type("AnswerField", p.Length == 2 ? "666" : (int.Parse(p[0]) + int.Parse(p[2])).ToString());
            // Each check must find the button, and the 0.5 run lets the quiz move to its next
            // problem before the loop reads the text again.
            Assert.True(Host.Click("CheckButton"));
            Host.Run(0.5f);
        }
        Assert.Equal(5, quiz.currentProblem);
        return f;
    }

    [Fact]
    public void FinalChaseByDifficulty()
    {
        // Run at difficulty 1 and -1, which differ only in when Baldi appears.
        foreach (float d in new[] { 1f, -1f })
        {
            var f = FinalChase(d);
            var nawi = GameObject.Find("Nawi"); var bully = GameObject.Find("Its a Bully");
            Assert.True(f.activatableObject.activeSelf);
            Assert.False(GameObject.Find("FinalChaseDoor19"));
            // All three listed characters are expected to be moved to the same point far outside
            // the school.
            Near(V(10000, 100, -6000), nawi.transform.position);
            Near(V(10000, 100, -6000), GameObject.Find("Liscar").transform.position);
            Near(V(10000, 100, -6000), bully.transform.position);
            // Nawi must be deactivated within 2.1, with its renderer off, Liscar destroyed, the
            // bully hidden and the second voiceline loaded.
            Assert.True(Host.RunUntil(() => !nawi.activeSelf, 2.1f));
            Assert.False(nawi.GetComponent<MeshRenderer>().enabled || GameObject.Find("Liscar") || bully.activeSelf);
            Assert.Same(f.secondVoiceline, f.audioSource.clip);
            // Baldi is expected between 13.9 and 14.1 later at difficulty 1, and between 14.9 and
            // 15.1 at difficulty -1.
            Host.Run(d == 1 ? 13.9f : 14.9f);
            Assert.False(f.baldiObject.activeSelf);
            Host.Run(0.2f);
            Assert.True(f.baldiObject.activeSelf);
        }
    }

    [Fact]
    public void Exits()
    {
        GameControllerScript gc = null; BaldiScript baldi = null; LastDoorScript door = null; NearExitTriggerScript exit = null;
        Start(() =>
        {
            gc = Controller();
            // exitsReached starts at -1 so the first exit is expected to bring it to 0;
            // doorLockTime 5 bounds the wait for the lock below.
            gc.notebooks = 9; gc.finaleMode = true; gc.exitsReached = -1; gc.doorLockTime = 5;
            gc.baldiScrpt = baldi = Teacher(V(30, 0, 0));
            Walker();
            door = Door("LastDoor", 6, gc, baldi);
            exit = Body<NearExitTriggerScript>("NearExit", V(0, 0, 20), 4);
            exit.gc = gc;
            exit.es = At("Entrance", V(0, 0, 25)).AddComponent<EntranceScript>();
        });
        Host.Step();
        Assert.True(door.barrier.enabled && door.obstacle.activeSelf);
        // The tenth notebook is expected to lift the door's barrier and obstacle.
        gc.notebooks = 10; Host.Step();
        Assert.False(door.barrier.enabled || door.obstacle.activeSelf);
        // Item 2 is expected to lock the door: locked material and barrier back on.
        gc.CollectItem(2);
        RightClick();
        Assert.Equal(0, gc.item[0]);
        Assert.True(door.inside.sharedMaterial == door.locked && door.barrier.enabled);
        Walk(KeyCode.W, () => Z > 3.6f);
        Assert.Same(door.locked, door.outside.sharedMaterial);
        Assert.False(Host.PlayedClip(door.doorOpen));
        // The lock is expected to lift within 5, opening the door without its sound; the outside
        // turns open 1 later.
        Assert.True(Host.RunUntil(() => door.inside.sharedMaterial == door.open, 5));
        Assert.False(door.barrier.enabled);
        Host.Run(1);
        Assert.Same(door.open, door.outside.sharedMaterial);
        Walk(KeyCode.W, () => Z > 9.5f);
        Assert.Same(door.open, door.inside.sharedMaterial);
        // 1.6 after going through, the door is closed and Baldi still has no path.
        Host.Run(1.6f);
        Assert.Same(door.closed, door.inside.sharedMaterial);
        Assert.False(Nav(baldi).hasPath);
        // Walking back through the door plays its sound and is expected to send Baldi there.
        Walk(KeyCode.S, () => Z < 8);
        Assert.True(Host.PlayedClip(door.doorOpen));
        Near(door.transform.position, Nav(baldi).destination);
        // The exit trigger spans z 18 to 22; reaching it counts one exit, lowers the entrance by
        // 10 and sends Baldi to it.
        Walk(KeyCode.W, () => Z > 18.5f);
        Assert.Equal(0, gc.exitsReached);
        Near(V(0, -10, 25), exit.es.transform.position);
        Near(exit.transform.position, Nav(baldi).destination);
        // Leaving and re-entering the same trigger must not count a second exit.
        Walk(KeyCode.S, () => Z < 16); Walk(KeyCode.W, () => Z > 18.5f);
        Assert.Equal(0, gc.exitsReached);
    }

    static EventsScript Events(bool spoop)
    {
        EventsScript ev = null;
        Start(() =>
        {
            Controller(3).spoopMode = spoop;
            Teacher();
            ev = Add<EventsScript>("Events");
            ev.eventDisplayObject = Obj("EventDisplay"); ev.eventDisplayObject.SetActive(false);
            ev.floodEffectObject = Obj("Flood"); ev.floodEffectObject.SetActive(false);
            ev.eventText = Ui<Text>("EventText");
            ev.thunderstormAudio = ev.gameObject.AddComponent<AudioSource>();
            ev.thunderstormAudio.clip = Clip("storm", 60); ev.thunderstormAudio.playOnAwake = false;
        });
        // Half-second frames keep the runs of hundreds of seconds below to few frames.
        Host.FrameTime = 0.5f;
        Host.Step();
        return ev;
    }

    [Fact]
    public void RandomEvents()
    {
        var ev = Events(false);
        var seen = new System.Collections.Generic.HashSet<bool>();
        // No event is expected in the first 499; after that, events must keep coming within 700
        // each.
        Assert.False(Host.RunUntil(() => ev.eventDisplayObject.activeSelf, 499));
        // Rounds continue until both kinds, lights-out and flood, have been seen, at most 20; the
        // count assert fails if only one ever appears.
        for (int i = 0; i < 20 && seen.Count < 2; i++)
        {
            Assert.True(Host.RunUntil(() => ev.eventDisplayObject.activeSelf, 700));
            bool lights = ev.eventText.text.Contains("lights are off");
            seen.Add(lights);
            // 6 after the event, the display is hidden and the effect is on: fog at 0.2 for
            // lights-out, else flood, flag and storm audio.
            Host.Run(6);
            Assert.False(ev.eventDisplayObject.activeSelf);
            if (lights) Assert.True(RenderSettings.fog && RenderSettings.fogDensity == 0.2f);
            else Assert.True(ev.floodEffectObject.activeSelf && ev.ThunderstormFlood && ev.thunderstormAudio.isPlaying);
            // 53 later everything is expected to be reset, with fog off and density back to 0.01.
            Host.Run(53);
            Assert.False(RenderSettings.fog || ev.floodEffectObject.activeSelf || ev.ThunderstormFlood);
            Assert.Equal(0.01f, RenderSettings.fogDensity);
        }
        Assert.Equal(2, seen.Count);

        ev = Events(true);
        var bs = Object.FindObjectOfType<BaldiScript>();
        Host.Run(1199);
        Assert.Equal(0f, bs.baldiTempAnger);
        Assert.True(Host.RunUntil(() => ev.eventText.text.StartsWith("I'm late"), 2));
        Assert.True(Host.RunUntil(() => bs.baldiTempAnger > 0, 6));
        Host.Run(10);
        Assert.Equal(1.1f, bs.baldiTempAnger, 3);
    }

    [Fact]
    public void Subtitles()
    {
        SubTitlesScript sub = null; BaldiScript bs = null;
        Start(() =>
        {
            Controller().spoopMode = true;
            Player();
            bs = Teacher();
            sub = Add<SubTitlesScript>("Subtitles");
            sub.bg = Ui<Image>("SubtitleBg").gameObject;
            sub.Sub = Add<Text>("Subtitle");
            sub.Sub.transform.SetParent(sub.bg.transform);
        });
        Host.Step();
        // On the first frame only "Hey," is shown, and the line grows word by word within 0.6.
        Assert.Equal("Hey,", sub.Sub.text);
        Assert.True(sub.bg.activeSelf);
        Assert.True(Host.RunUntil(() => sub.Sub.text.StartsWith("Hey, didn't I tell you"), 0.6f));
        // The line is expected to hold through 4.8 and change to "To Violence!" by 5.0; the
        // background goes between 8 and 8.3 later.
        Host.Run(4.8f);
        Assert.StartsWith("Hey, didn't", sub.Sub.text);
        Host.Run(0.2f);
        Assert.Equal("To Violence!", sub.Sub.text);
        Host.Run(8f);
        Assert.True(sub.bg.activeSelf);
        Host.Run(0.3f);
        Assert.False(sub.bg.activeSelf);
        // Talked 1 is expected to start the second line, hide its background between 9.8 and 10.1,
        // and leave Talked at 2.
        bs.Talked = 1; Host.Step();
        Assert.StartsWith("Hey, I want to make the game", sub.Sub.text);
        Host.Run(9.8f);
        Assert.True(sub.bg.activeSelf);
        Host.Run(0.3f);
        Assert.False(sub.bg.activeSelf);
        Assert.Equal(2, bs.Talked);
        Start(() =>
        {
            // With one notebook and no Baldi, the prize line is expected within 1.
            Controller().notebooks = 1;
            Player();
            sub = Add<SubTitlesScript>("Subtitles");
            (sub.bg, sub.Sub) = (Ui<Image>("SubtitleBg").gameObject, Add<Text>("Subtitle"));
        });
        Host.Run(1f);
        Assert.StartsWith("For a prize", sub.Sub.text);
        Assert.True(sub.bg.activeSelf);
    }

    [Fact]
    public void ModMenu()
    {
        Slider[] sliders = null; GameObject[] chars = null; GameObject menu = null;
        Start(() =>
        {
            Player();
            menu = Ui<Image>("ModMenu").gameObject;
            sliders = new[] { "Rat", "Rat1", "Rat2", "Rat3", "Rat4", "Rat5" }.Select(n => Ui<Slider>(n)).ToArray();
            // Sliders, parented to the menu, start at 0 and go to 2, and each index matches the
            // character at the same index.
            foreach (var s in sliders) { s.maxValue = 2; s.transform.SetParent(menu.transform); }
            Ui<Button>("DeactivateButton").transform.SetParent(menu.transform);
            chars = new[] { "Baldi", "Playtime", "Principal of the Thing", "1st Prize", "Gotta Sweep", "Nawi" }.Select(n => Obj(n)).ToArray();
            Add<CharacterActivator>("CharacterActivator");
        });
        Host.Step();
        Assert.DoesNotContain(chars, c => c.activeSelf);
        // Values of 1 on sliders 2 and 5 are expected to turn on Principal of the Thing and Nawi,
        // while 1.5 on slider 4 leaves Gotta Sweep off.
        sliders[2].value = 1; sliders[5].value = 1; sliders[4].value = 1.5f;
        Host.Step();
        Assert.Equal(new[] { false, false, true, false, false, true }, chars.Select(c => c.activeSelf));
        sliders[2].value = 0; Host.Step();
        Assert.False(chars[2].activeSelf);
        Assert.True(Host.Click("DeactivateButton"));
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void SilindaLook()
    {
        SilindaLookScript look = null;
        Start(() =>
        {
            var ps = Player();
            ps.mouseSensitivity = 1;
            look = Add<SilindaLookScript>("Silinda");
            look.mainCamera = MainCamera();
            look.mainCamera.transform.SetParent(ps.transform);
            // Baldi stands ahead of the player at z 20, so isLooking starts at 1.
            look.baldi = At("Baldi", V(3, 1, 20)).transform;
        });
        Host.Step();
        Assert.Equal(1, look.isLooking);
        // Turns add up: 90 looks away, -90 turns back to face Baldi, 180 looks away again.
        foreach (var (turn, seen) in new[] { (90, 0), (-90, 1), (180, 0) })
        {
            Host.MouseAxes(turn, 0); Host.Step();
            Assert.Equal(seen, look.isLooking);
        }
    }
}
