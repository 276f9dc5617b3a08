using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class CharacterTests
{
    // "Baldi" with his agent and feeding sounds.
    static BaldiScript Teacher(Vector3 position = default, float speed = 5f)
    {
        var b = Add<BaldiScript>("Baldi", "Untagged", position);
        b.gameObject.AddComponent<NavMeshAgent>();
        b.speed = speed;
        b.FOOD = b.gameObject.AddComponent<AudioSource>();
        b.Meat1 = Clip("Meat1"); b.Meat2 = Clip("Meat2"); b.Meat3 = Clip("Meat3"); b.Meat4 = Clip("Meat4");
        b.Regret = Clip("Regret"); b.DIE = Clip("DIE");
        return b;
    }

    // The player who walks (W/S) and sees through the main camera.
    static PlayerScript Walker(Vector3 position = default)
    {
        var ps = Player(position);
        ps.gameObject.AddComponent<PlayerPhysicsScript>();
        ps.mouseSensitivity = 1f;
        MainCamera(position).transform.SetParent(ps.transform);
        return ps;
    }

    static void Walk(KeyCode key, System.Func<bool> until)
    {
        Host.Press(key);
        Assert.True(Host.RunUntil(until, 10));
        Host.Release(key);
        Host.Run(0.5f);
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " vs " + actual);

    static float Z => GameObject.Find("Player").transform.position.z;

    static LastDoorScript Door(string name, float z, GameControllerScript gc, BaldiScript baldi)
    {
        var d = Add<LastDoorScript>(name, "Untagged", new Vector3(0, 0, z));
        d.transform.localScale = new Vector3(4, 4, 4);
        d.gameObject.AddComponent<AudioSource>();
        d.trigger = d.gameObject.AddComponent<MeshCollider>();
        d.trigger.isTrigger = true;
        d.barrier = Add<MeshCollider>(name + " Barrier", "Untagged", new Vector3(0, 0, z));
        d.obstacle = Obj(name + " Obstacle");
        d.inside = Add<MeshRenderer>(name + " Inside");
        d.outside = Add<MeshRenderer>(name + " Outside");
        d.closed = new Material((Shader)null) { name = "closed" };
        d.open = new Material((Shader)null) { name = "open" };
        d.locked = new Material((Shader)null) { name = "locked" };
        d.inside.sharedMaterial = d.outside.sharedMaterial = d.closed;
        d.doorOpen = Clip("doorOpen");
        d.gc = gc; d.baldi = baldi;
        return d;
    }

    [Fact]
    public void C1_HearingAndTape()
    {
        BaldiScript baldi = null; TapePlayerScript tape = null; LastDoorScript a = null, b = null;
        Start(() =>
        {
            var gc = Controller();
            gc.notebooks = 10; gc.item[0] = 6;
            baldi = Teacher(new Vector3(20, 0, 0));
            Walker();
            tape = Add<TapePlayerScript>("TapePlayer", "Untagged", new Vector3(0, 0, 3));
            tape.gameObject.AddComponent<BoxCollider>();
            var src = tape.gameObject.AddComponent<AudioSource>();
            src.playOnAwake = false; src.clip = Clip("tape", 40);
            tape.sprite = Add<SpriteRenderer>("TapeSprite");
            tape.closedSprite = Sprite.Create(Tex("closed"), default, default);
            tape.baldi = baldi;
            a = Door("DoorA", 10, gc, baldi);
            b = Door("DoorB", 20, gc, baldi);
        });
        Host.Step();
        var audio = tape.GetComponent<AudioSource>();
        Host.Tap(KeyCode.Alpha2); Host.Tap(KeyCode.E);
        Assert.False(audio.isPlaying);
        Host.Tap(KeyCode.Alpha1); Host.Tap(KeyCode.E);
        Assert.Same(tape.closedSprite, tape.sprite.sprite);
        Assert.True(audio.isPlaying);
        Assert.Equal(30f, baldi.antiHearingTime, 1);
        Time.timeScale = 0; Host.Step();
        Assert.False(audio.isPlaying);
        Time.timeScale = 1; Host.Step();
        Assert.True(audio.isPlaying);
        Walk(KeyCode.W, () => Z > 9);
        Assert.True(Host.PlayedClip(a.doorOpen));
        Assert.False(baldi.GetComponent<NavMeshAgent>().hasPath);
        Assert.True(Host.RunUntil(() => baldi.antiHearingTime == 0, 31));
        Walk(KeyCode.W, () => Z > 19);
        Assert.Equal(b.transform.position, baldi.GetComponent<NavMeshAgent>().destination);
        Host.Run(1);
        Assert.True(Vector3.Distance(baldi.transform.position, b.transform.position) < 25);
    }

    [Fact]
    public void C2_Clock()
    {
        ClockScript clock = null;
        Start(() =>
        {
            var bs = Teacher(new Vector3(20, 0, 20));
            bs.baldiAnger = 3; bs.baldiTempAnger = 1;
            clock = Add<ClockScript>("Clock");
            clock.gameObject.AddComponent<AudioSource>();
            clock.rawImage = Ui<RawImage>("ClockFace");
            clock.bs = bs; clock.baldi = bs.gameObject;
            clock.player = Player().gameObject;
            clock.rotationSound = Clip("tick");
            Obj("El_Door (1)", "Untagged", new Vector3(5, 0, 0));
            Obj("El_Door (2)", "Untagged", new Vector3(50, 0, 0));
        });
        Host.Run(0.61f);
        Assert.Equal(345f, clock.rawImage.rectTransform.rotation.eulerAngles.z, 1);
        Assert.Single(Host.Played, p => p.clip == clock.rotationSound);
        Host.Run(10.1f);
        Assert.Equal(17, Host.Played.Count(p => p.clip == clock.rotationSound));
        Assert.Equal(new Vector3(20, 0, 20), clock.baldi.transform.position);
        Host.Run(0.6f);
        Assert.True(clock.isRotationBetween85And95);
        Assert.Equal(new Vector3(5, 0, 0), clock.baldi.transform.position);
        clock.rotationSound = null;
        Host.Run(0.6f);
        Assert.True(Host.Logged(LogType.Warning, "AudioClip or AudioSource is missing!"));
    }

    // A feeding scene: the controller holding items, the player, Baldi 5 away and the two Baldi objects.
    static (GameControllerScript, BaldiScript) Feeding(System.Action<GameObject, BaldiScript> add, params int[] items)
    {
        GameControllerScript gc = null; BaldiScript bs = null;
        Start(() =>
        {
            gc = Controller();
            items.CopyTo(gc.item, 0);
            bs = Teacher(new Vector3(0, 0, 5), 6);
            add(Player().gameObject, bs);
        });
        Host.Step();
        return (gc, bs);
    }

    static void RightClick() { Host.MouseDown(1); Host.Step(); Host.MouseUp(1); Host.Step(); }

    [Fact]
    public void C3_Feeding()
    {
        BaldiFoodScript food = null;
        var (gc, bs) = Feeding((player, bs) =>
        {
            food = Add<BaldiFoodScript>("BaldiFood");
            food.player = player; food.silinda = bs.gameObject;
            food.Baldi = Obj("BaldiModel"); food.NiceBaldi = Obj("NiceBaldi");
            bs.FoodCounter = 3;
        }, 12, 12);
        Host.Tap(KeyCode.Alpha3); RightClick();
        Assert.Equal(3, bs.FoodCounter);
        Host.Tap(KeyCode.Alpha1); RightClick();
        Assert.True(Host.PlayedClip(bs.Meat4));
        Assert.Equal(4, bs.FoodCounter);
        Assert.True(bs.GivenFood);
        Assert.Equal(0, gc.item[0]);
        Host.Run(8.1f);
        Assert.False(bs.GivenFood);
        Assert.True(Host.PlayedClip(bs.DIE));
        Host.Tap(KeyCode.Alpha2); RightClick();
        Assert.True(Host.PlayedClip(bs.Regret));
        Assert.Equal(24f, bs.GetComponent<NavMeshAgent>().speed);
        Assert.False(food.Baldi.activeSelf || food.NiceBaldi.activeSelf);
        gc.mnotebooks = 1; Host.Step();
        Assert.True(food.Baldi.activeSelf && !food.NiceBaldi.activeSelf);
        gc.mnotebooks = 20; Host.Step();
        Assert.True(!food.Baldi.activeSelf && food.NiceBaldi.activeSelf);

        (gc, bs) = Feeding((player, bs) =>
        {
            var s = Add<SilindaFoodScript>("SilindaFood");
            s.player = player; s.silinda = bs.gameObject;
            s.Baldi = Obj("BaldiModel"); s.NiceBaldi = Obj("NiceBaldi");
        }, 28);
        RightClick();
        Assert.True(Host.PlayedClip(bs.Meat1));
        Assert.Equal(1, bs.FoodCounter);
        Host.Run(1);
        Assert.True(bs.GivenFood);
        Assert.Equal(60f, bs.GetComponent<NavMeshAgent>().speed);

        AlbertSpawnScript albert = null;
        (gc, bs) = Feeding((player, bs) =>
        {
            albert = Add<AlbertSpawnScript>("AlbertSpawn");
            albert.player = player; albert.silinda = bs.gameObject;
            albert.Baldi = Obj("BaldiModel"); albert.NiceBaldi = Obj("NiceBaldi");
            albert.audioDevice = albert.gameObject.AddComponent<AudioSource>();
            albert.Spawn = Clip("Spawn");
            albert.ALBRT = Obj("ALBRT");
            albert.ALBRT.SetActive(false);
        }, 30);
        RightClick();
        Assert.True(gc.AlbertEnding && albert.ALBRT.activeSelf);
        Assert.True(Host.PlayedClip(albert.Spawn));
    }

    [Fact]
    public void C4_Lisca()
    {
        LiscaScript lisca = null; BaldiScript bs = null; PlayerScript ps = null;
        Start(() =>
        {
            var gc = Add<GameControllerScript>("GameController");
            gc.difficulty = 3; gc.spoopMode = true;
            ps = Player(new Vector3(10, 0, 30));
            ps.OutsideRoom = true;
            bs = Teacher(new Vector3(50, 0, 50));
            lisca = Add<LiscaScript>("Lisca");
            lisca.gameObject.AddComponent<NavMeshAgent>().speed = 4;
            lisca.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            lisca.gameObject.AddComponent<AudioSource>();
            lisca.location1 = Obj("L1").transform;
            lisca.location2 = Obj("L2", "Untagged", new Vector3(10, 0, 0)).transform;
            lisca.location3 = lisca.location4 = lisca.location1;
            lisca.audioInitialWarning = Clip("initial"); lisca.audioCheckingWarning = Clip("checking");
            lisca.audioChaseWarning = Clip("chase"); lisca.audioPlayerInsideClass = Clip("inside");
            lisca.Baldi = Clip("baldi");
            lisca.BaldiScript = bs;
        });
        var src = lisca.GetComponent<AudioSource>();
        var agent = lisca.GetComponent<NavMeshAgent>();
        Host.Step();
        Assert.True(src.mute);
        Host.Run(10.1f);
        Assert.False(src.mute);
        Assert.True(Host.PlayedClip(lisca.audioInitialWarning));
        Host.Run(60 + 285);
        Assert.False(Host.PlayedClip(lisca.audioCheckingWarning));
        Assert.True(Host.RunUntil(() => Host.PlayedClip(lisca.audioChaseWarning), 25));
        Near(new Vector3(10, 0, 0), lisca.transform.position);
        Host.Run(5.1f);
        Assert.Equal("Liscar", lisca.name);
        Assert.Equal(6f, agent.speed, 3);
        Assert.True(Host.RunUntil(() => lisca.name == "Lisca", 10));
        Assert.Equal(5f, bs.baldiTempAnger);
        Assert.True(Host.PlayedClip(lisca.Baldi));
        Assert.Equal(Vector3.zero, agent.destination);
        Assert.Equal(4f, agent.speed, 3);
    }

    static KottiScript Kotti(int item, bool spoop)
    {
        KottiScript k = null;
        Start(() =>
        {
            var gc = Controller();
            gc.item[0] = item; gc.spoopMode = spoop;
            Player(new Vector3(0, 0, 100));
            var w = Add<AILocationSelectorScript>("Wanderer");
            w.hallwayLocation = new[] { Obj("Hall").transform };
            w.hallwayLocation[0].position = new Vector3(0, 0, 70);
            k = Add<KottiScript>("Kotti");
            k.gameObject.AddComponent<NavMeshAgent>();
            k.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            k.audioSource = k.gameObject.AddComponent<AudioSource>();
            k.touchSound = Clip("touch"); k.eatSound = Clip("eat");
            k.wanderer = w; k.wanderTarget = w.transform; k.gc = gc;
        });
        Host.Register("GameOver", () => { });
        Host.Step();
        return k;
    }

    [Fact]
    public void C5_Kotti()
    {
        var k = Kotti(0, false);
        var agent = k.GetComponent<NavMeshAgent>();
        var player = GameObject.Find("Player").transform;
        Assert.False(agent.enabled);
        k.gc.spoopMode = true; Host.Step();
        Assert.True(agent.enabled);
        Near(new Vector3(0, 0, 70), agent.destination);
        Assert.Equal(15f, agent.speed);
        Assert.True(Host.RunUntil(() => agent.speed == 35f, 6));
        Assert.True(k.transform.position.z > 59);
        Assert.True(Host.RunUntil(() => player.localScale.y < 1, 3));
        Assert.True(Host.PlayedClip(k.touchSound));
        Host.Run(4.9f);
        Assert.Equal(0.5f, Object.FindObjectOfType<CanvasGroup>().alpha, 1);
        Assert.Equal(0.6f, player.localScale.y, 2);
        Host.Run(1.2f);
        Assert.Equal("GameOver", Host.Scene);

        k = Kotti(42, true);
        agent = k.GetComponent<NavMeshAgent>();
        Assert.True(Host.RunUntil(() => Host.PlayedClip(k.touchSound), 10));
        RightClick();
        Assert.True(Host.PlayedClip(k.eatSound));
        Assert.True(agent.isStopped);
        Assert.Equal(0, k.gc.item[0]);
        Host.Run(3);
        Assert.False(agent.isStopped);
        Assert.Equal(1f, GameObject.Find("Player").transform.localScale.y);
        k.gc.notebooks = 20; Host.Step();
        Assert.False(GameObject.Find("Kotti"));
    }

    [Fact]
    public void C6_Muti()
    {
        MutiScript muti = null;
        Start(() =>
        {
            muti = Add<MutiScript>("Muti");
            muti.gameObject.AddComponent<NavMeshAgent>();
            muti.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            muti.gameObject.AddComponent<FlashEffectScript>().FlashTimer = 5;
            muti.player = Player(new Vector3(0, 0, 20)).gameObject;
        });
        Host.Register("GameOver", () => { });
        var agent = muti.GetComponent<NavMeshAgent>();
        Host.Press(KeyCode.S); Host.Run(1);
        Assert.False(muti.isChasing);
        Assert.Equal(4f, muti.GetComponent<FlashEffectScript>().FlashTimer, 1);
        Host.Release(KeyCode.S); Host.Press(KeyCode.W); Host.Step(2);
        Assert.True(muti.isChasing);
        Assert.Equal(10.5f, agent.speed, 3);
        Assert.True(Host.RunUntil(() => Host.Scene == "GameOver", 3));
    }

    // A NavMeshAgent character that AgentTest drives toward the player on sight, else around two points.
    static AgentTest Agent(string name, Vector3 position, Transform player)
    {
        var a = Add<AgentTest>(name, "Untagged", position);
        a.gameObject.AddComponent<NavMeshAgent>();
        a.wanderer = Add<AILocationSelectorScript>(name + " Target");
        a.wanderer.newLocation = new[] { Obj("Point A", "Untagged", new Vector3(-1, 0, 0)).transform, Obj("Point B", "Untagged", new Vector3(1, 0, 0)).transform };
        a.wanderTarget = a.wanderer.transform;
        a.player = player;
        return a;
    }

    [Fact]
    public void C7_MrJumpscare()
    {
        MrJumpscareScript mj = null; PlayerScript ps = null;
        Start(() =>
        {
            ps = Player();
            ps.mouseSensitivity = 1;
            mj = Agent("MrJumpscare, Its a Bully", new Vector3(0, 0, 20), ps.transform).gameObject.AddComponent<MrJumpscareScript>();
            mj.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            mj.gameObject.AddComponent<Rigidbody2D>();
            mj.gameObject.AddComponent<Animator>();
            mj.gameObject.AddComponent<AudioSource>();
            mj.jumpscareClip = Clip("scare");
            mj.jumpscareSprite = Sprite.Create(Tex("scare"), default, default);
            mj.spriteGameObject = Add<SpriteRenderer>("ScareSprite").gameObject;
        });
        var agent = mj.GetComponent<NavMeshAgent>();
        Host.Step();
        Assert.Equal(14f, agent.speed);
        Host.MouseAxes(180, 0); Host.Step();
        Assert.Equal(3f, agent.speed);
        Assert.True(Host.RunUntil(() => ps.ExtraSpeed == -200, 8));
        Assert.True(Host.PlayedClip(mj.jumpscareClip));
        Assert.Same(mj.jumpscareSprite, mj.spriteGameObject.GetComponent<SpriteRenderer>().sprite);
        Assert.False(agent.enabled || mj.GetComponent<Animator>().enabled);
        Host.Run(9.9f);
        Assert.False(agent.enabled);
        Host.Run(0.2f);
        Assert.True(agent.enabled && !agent.isStopped && mj.GetComponent<Animator>().enabled);
        Assert.Equal(0, ps.ExtraSpeed);
    }

    static ProPigScript Pig(bool hardcore, bool touching)
    {
        ProPigScript pig = null;
        Start(() =>
        {
            Player(new Vector3(0, 0, touching ? 0.5f : 30));
            pig = Box("ProPig", Vector3.zero, Vector3.one).gameObject.AddComponent<ProPigScript>();
            pig.gameObject.AddComponent<NavMeshAgent>().speed = 10;
            pig.gameObject.AddComponent<AudioSource>();
            pig.maxHealth = 2; pig.Hardcore = hardcore;
            pig.healthSlider = Ui<Slider>("PigHealth");
            pig.achievementTextPrefab = Obj("AchievementText");
            pig.achievementTextPrefab.AddComponent<Text>();
            pig.achievementTextPrefab.SetActive(false);
            for (int i = 1; i <= 2; i++)
                Box("AntiProPigObject", new Vector3(0, 2 * i, 0), Vector3.one * 0.5f).gameObject.AddComponent<Rigidbody>();
        });
        Host.Register("Results4", () => { });
        Host.Register("Results5", () => { });
        return pig;
    }

    [Fact]
    public void C8_ProPig()
    {
        var pig = Pig(false, false);
        var agent = pig.GetComponent<NavMeshAgent>();
        Assert.True(Host.RunUntil(() => pig.healthSlider.value == 1, 2));
        Assert.Equal(7f, agent.speed, 3);
        Assert.True(Host.RunUntil(() => pig.healthSlider.value == 0, 2));
        Assert.Equal(0f, agent.speed);
        Assert.Equal("BossDefeated", pig.name);
        Assert.False(GameObject.Find("AntiProPigObject"));
        Assert.True(new[] { "test51", "test52", "test53", "test54", "test55" }.All(k => PlayerPrefs.GetFloat(k) == 1));
        Assert.Equal(1, PlayerPrefs.GetInt("Planet2"));
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Achievement Get!");
        Host.Run(4.9f);
        Assert.Equal("Test", Host.Scene);
        Host.Run(0.2f);
        Assert.Equal("Results4", Host.Scene);
        Pig(true, false);
        Host.Run(7);
        Assert.Equal("Results5", Host.Scene);

        Pig(false, true);
        PlayerPrefs.SetInt("Planet2", 1);
        Host.Step();
        Assert.False(PlayerPrefs.HasKey("Planet2"));
        Assert.Equal(0, PlayerPrefs.GetFloat("test51", 5));
    }

    static AgentTest Wanderer(string name, float playerZ, bool wall)
    {
        AgentTest a = null;
        Start(() =>
        {
            a = Agent(name, Vector3.zero, Player(new Vector3(0, 0, playerZ)).transform);
            if (wall) Box("Wall", new Vector3(0, 0, 10), new Vector3(6, 4, 1));
        });
        Host.Step(2);
        return a;
    }

    [Fact]
    public void C9_Wanderer()
    {
        var a = Wanderer("Wanderer", 20, true);
        bool atA = false, atB = false;
        Assert.True(Host.RunUntil(() =>
        {
            Assert.False(a.db);
            atA |= a.transform.position.x < -0.99f; atB |= a.transform.position.x > 0.99f;
            return atA && atB;
        }, 30));
        a = Wanderer("Wanderer", 20, false);
        Assert.True(a.db);
        Near(new Vector3(0, 0, 20), a.GetComponent<NavMeshAgent>().destination);
        a = Wanderer("TutorBaldi", 10, false);
        Assert.False(a.db);
        Near(Vector3.zero, a.GetComponent<NavMeshAgent>().destination);
        a = Wanderer("TutorBaldi", 30, true);
        Assert.True(a.db);
        Near(new Vector3(0, 0, 30), a.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void C10_Crafters()
    {
        CraftersTriggerScript trigger = null;
        Start(() =>
        {
            Walker();
            trigger = Box("CraftersTrigger", new Vector3(0, 0, 8), new Vector3(4, 4, 4)).gameObject.AddComponent<CraftersTriggerScript>();
            trigger.GetComponent<BoxCollider>().isTrigger = true;
            trigger.crafters = Add<CraftersScript>("Crafters", "Untagged", new Vector3(30, 0, 0));
            trigger.crafters.gameObject.AddComponent<NavMeshAgent>();
            trigger.goTarget = Obj("Go", "Untagged", new Vector3(0, 0, 20)).transform;
            trigger.fleeTarget = Obj("Flee", "Untagged", new Vector3(60, 0, 0)).transform;
        });
        var agent = trigger.crafters.GetComponent<NavMeshAgent>();
        Host.Step();
        Assert.False(agent.hasPath);
        Walk(KeyCode.W, () => Z > 6.5f);
        Near(trigger.goTarget.position, agent.destination);
        Walk(KeyCode.W, () => Z > 11);
        Near(trigger.fleeTarget.position, agent.destination);
    }

    // The school at its last notebook: the quiz solved to problem 5, the final chase manager and the listed characters.
    static FinalChaseManager FinalChase(float difficulty)
    {
        FinalChaseManager f = null; MathProblemGames quiz = null;
        Start(() =>
        {
            var gc = Controller(difficulty);
            MainCamera(); Player();
            var answer = Ui<InputField>("AnswerField");
            Add<MathGameScript>("MathGame").playerAnswer = answer;
            quiz = Add<MathProblemGames>("MathProblems");
            quiz.questionText = Ui<Text>("Question");
            quiz.playerAnswer = answer;
            quiz.checkButton = Ui<Button>("CheckButton");
            quiz.resultList = Ui<Text>("Results");
            Box("Notebook", new Vector3(0, 0, 3), Vector3.one, "Notebook");
            Obj("FinalChaseDoor19"); Obj("Nawi").AddComponent<MeshRenderer>(); Obj("Liscar");
            f = Add<FinalChaseManager>("FinalChase");
            f.gc = gc;
            f.audioSource = f.gameObject.AddComponent<AudioSource>();
            f.firstVoiceline = Clip("first", 2); f.secondVoiceline = Clip("second", 3);
            f.activatableObject = Obj("FinalChaseObject"); f.activatableObject.SetActive(false);
            f.baldiObject = Obj("FinalBaldi"); f.baldiObject.SetActive(false);
        });
        Host.Step();
        for (int i = 0; i < 5; i++)
        {
            var p = quiz.questionText.text.TrimEnd('=', ' ').Split(' ');
            int a = p.Length == 1 ? 666 : p[1] == "+" ? int.Parse(p[0]) + int.Parse(p[2]) : int.Parse(p[0]) - int.Parse(p[2]);
            Host.Type("AnswerField", a.ToString());
            Assert.True(Host.Click("CheckButton"));
            Host.Run(0.5f);
        }
        Assert.Equal(5, quiz.currentProblem);
        return f;
    }

    [Fact]
    public void C11_FinalChase()
    {
        foreach (float d in new[] { 1f, -1f })
        {
            var f = FinalChase(d);
            var nawi = GameObject.Find("Nawi");
            Host.Tap(KeyCode.L);
            Assert.Equal(19, f.gc.notebooks);
            Assert.False(f.activatableObject.activeSelf);
            Host.Tap(KeyCode.E);
            Assert.Equal(20, f.gc.notebooks);
            Assert.True(f.activatableObject.activeSelf);
            Assert.False(GameObject.Find("FinalChaseDoor19"));
            Near(new Vector3(10000, 100, -6000), nawi.transform.position);
            Near(new Vector3(10000, 100, -6000), GameObject.Find("Liscar").transform.position);
            Assert.True(f.audioSource.isPlaying);
            Assert.True(Host.RunUntil(() => !nawi.activeSelf, 2.1f));
            Assert.False(nawi.GetComponent<MeshRenderer>().enabled || GameObject.Find("Liscar"));
            Assert.Same(f.secondVoiceline, f.audioSource.clip);
            Host.Run(d == 1 ? 13.9f : 14.9f);
            Assert.False(f.baldiObject.activeSelf);
            Host.Run(0.2f);
            Assert.True(f.baldiObject.activeSelf);
        }
    }

    [Fact]
    public void C12_Exits()
    {
        GameControllerScript gc = null; BaldiScript baldi = null; LastDoorScript door = null; NearExitTriggerScript exit = null;
        Start(() =>
        {
            gc = Controller();
            gc.notebooks = 9; gc.item[0] = 2; gc.finaleMode = true; gc.exitsReached = -1;
            gc.baldiScrpt = baldi = Teacher(new Vector3(30, 0, 0));
            Walker();
            door = Door("LastDoor", 6, gc, baldi);
            exit = Box("NearExit", new Vector3(0, 0, 20), Vector3.one * 4).gameObject.AddComponent<NearExitTriggerScript>();
            exit.GetComponent<BoxCollider>().isTrigger = true;
            exit.gc = gc;
            exit.es = Add<EntranceScript>("Entrance", "Untagged", new Vector3(0, 0, 25));
        });
        var agent = baldi.GetComponent<NavMeshAgent>();
        Host.Step();
        Assert.True(door.barrier.enabled && door.obstacle.activeSelf);
        gc.notebooks = 10; Host.Step();
        Assert.False(door.barrier.enabled || door.obstacle.activeSelf);
        Host.Tap(KeyCode.E);
        Assert.Same(door.locked, door.inside.sharedMaterial);
        Assert.True(door.barrier.enabled);
        Assert.Equal(0, gc.item[0]);
        Walk(KeyCode.W, () => Z > 3.6f);
        Assert.Same(door.locked, door.outside.sharedMaterial);
        Assert.False(Host.PlayedClip(door.doorOpen));
        Assert.True(Host.RunUntil(() => door.inside.sharedMaterial == door.open, 5));
        Assert.False(door.barrier.enabled);
        Host.Run(1);
        Assert.Same(door.open, door.outside.sharedMaterial);
        Walk(KeyCode.W, () => Z > 9.5f);
        Assert.Same(door.open, door.inside.sharedMaterial);
        Host.Run(1.6f);
        Assert.Same(door.closed, door.inside.sharedMaterial);
        Assert.False(agent.hasPath);
        Walk(KeyCode.S, () => Z < 8);
        Assert.True(Host.PlayedClip(door.doorOpen));
        Near(door.transform.position, agent.destination);
        Walk(KeyCode.W, () => Z > 18.5f);
        Assert.Equal(0, gc.exitsReached);
        Near(new Vector3(0, -10, 25), exit.es.transform.position);
        Near(exit.transform.position, agent.destination);
        Walk(KeyCode.S, () => Z < 16); Walk(KeyCode.W, () => Z > 18.5f);
        Assert.Equal(0, gc.exitsReached);
    }

    static EventsScript Events(bool spoop)
    {
        EventsScript ev = null;
        Start(() =>
        {
            var gc = Controller(3);
            gc.spoopMode = spoop;
            Teacher();
            ev = Add<EventsScript>("Events");
            ev.eventDisplayObject = Obj("EventDisplay");
            ev.eventDisplayObject.SetActive(false);
            ev.eventText = Ui<Text>("EventText");
            ev.floodEffectObject = Obj("Flood");
            ev.floodEffectObject.SetActive(false);
            ev.thunderstormAudio = ev.gameObject.AddComponent<AudioSource>();
            ev.thunderstormAudio.clip = Clip("storm", 60); ev.thunderstormAudio.playOnAwake = false;
        });
        Host.FrameTime = 0.5f;
        Host.Step();
        return ev;
    }

    [Fact]
    public void C13_RandomEvents()
    {
        var ev = Events(false);
        var seen = new System.Collections.Generic.HashSet<bool>();
        Assert.False(Host.RunUntil(() => ev.eventDisplayObject.activeSelf, 499));
        for (int i = 0; i < 20 && seen.Count < 2; i++)
        {
            Assert.True(Host.RunUntil(() => ev.eventDisplayObject.activeSelf, 700));
            bool lights = ev.eventText.text.Contains("lights are off");
            seen.Add(lights);
            Host.Run(6);
            Assert.False(ev.eventDisplayObject.activeSelf);
            if (lights) Assert.True(RenderSettings.fog && RenderSettings.fogDensity == 0.2f);
            else Assert.True(ev.floodEffectObject.activeSelf && ev.ThunderstormFlood && ev.thunderstormAudio.isPlaying);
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
    public void C14_Subtitles()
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
        Assert.Equal("Hey,", sub.Sub.text);
        Assert.True(sub.bg.activeSelf);
        Assert.True(Host.RunUntil(() => sub.Sub.text.StartsWith("Hey, didn't I tell you"), 0.6f));
        Host.Run(4.8f);
        Assert.StartsWith("Hey, didn't", sub.Sub.text);
        Host.Run(0.2f);
        Assert.Equal("To Violence!", sub.Sub.text);
        Host.Run(8f);
        Assert.True(sub.bg.activeSelf);
        Host.Run(0.3f);
        Assert.False(sub.bg.activeSelf);
        Assert.Equal(0, sub.Subt);
        bs.Talked = 1; Host.Step();
        Assert.StartsWith("Hey, I want to make the game", sub.Sub.text);
        Host.Run(9.8f);
        Assert.True(sub.bg.activeSelf);
        Host.Run(0.3f);
        Assert.False(sub.bg.activeSelf);
        Assert.Equal(2, bs.Talked);
    }

    [Fact]
    public void C15_ModMenu()
    {
        var names = new[] { "Baldi", "Playtime", "Principal of the Thing", "1st Prize", "Gotta Sweep", "Nawi" };
        Slider[] sliders = null; GameObject[] chars = null; GameObject menu = null;
        Start(() =>
        {
            Player();
            menu = Ui<Image>("ModMenu").gameObject;
            sliders = new[] { "Rat", "Rat1", "Rat2", "Rat3", "Rat4", "Rat5" }.Select(n => Ui<Slider>(n)).ToArray();
            foreach (var s in sliders) { s.maxValue = 2; s.transform.SetParent(menu.transform); }
            Ui<Button>("DeactivateButton").transform.SetParent(menu.transform);
            chars = names.Select(n => Obj(n)).ToArray();
            Add<CharacterActivator>("CharacterActivator");
        });
        Host.Step();
        Assert.DoesNotContain(chars, c => c.activeSelf);
        sliders[2].value = 1; sliders[5].value = 1; sliders[4].value = 1.5f;
        Host.Step();
        Assert.Equal(new[] { false, false, true, false, false, true }, chars.Select(c => c.activeSelf));
        sliders[2].value = 0; Host.Step();
        Assert.False(chars[2].activeSelf);
        Assert.True(Host.Click("DeactivateButton"));
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void C16_SilindaLook()
    {
        SilindaLookScript look = null;
        Start(() =>
        {
            var ps = Player();
            ps.mouseSensitivity = 1;
            look = Add<SilindaLookScript>("Silinda");
            look.mainCamera = MainCamera();
            look.mainCamera.transform.SetParent(ps.transform);
            look.baldi = Obj("Baldi", "Untagged", new Vector3(3, 1, 20)).transform;
        });
        Host.Step();
        Assert.Equal(1, look.isLooking);
        Host.MouseAxes(90, 0); Host.Step();
        Assert.Equal(0, look.isLooking);
        Host.MouseAxes(-90, 0); Host.Step();
        Assert.Equal(1, look.isLooking);
        Host.MouseAxes(180, 0); Host.Step();
        Assert.Equal(0, look.isLooking);
    }
}
