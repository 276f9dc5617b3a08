/*
 * Builds small scenes through TestScene, advances Host by steps or seconds, then checks the
 * scenery scripts' effects: transforms, colours, textures, mesh data, logged messages, audio plays
 * and objects switched on, off or destroyed. Each test calls Start, which resets Host, before
 * building its scene, and several tests call it again to begin another scene. Scene objects are
 * captured in locals declared outside the build lambdas so the assertions can read them after
 * loading. Expected values are traced from the inputs, such as angle rates, fog factors and
 * timings.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class SceneryTests
{
    /// <summary>
    /// Passes when actual lies in [expected - tol, expected + tol]; for example, Near(100, 100.03f,
    /// 0.05f) passes.
    /// </summary>
    static void Near(float expected, float actual, float tol = 0.01f) => Assert.InRange(actual, expected - tol, expected + tol);
    /// <summary>
    /// Maps an Euler angle in [0, 360) to (-180, 180], so 350 becomes -10 while 180 stays 180,
    /// letting a swing either side of zero be compared.
    /// </summary>
    static float Signed(float a) => a > 180 ? a - 360 : a;
    /// <summary>
    /// Writes a field by name through reflection, including non-public instance fields. A wrong
    /// name makes GetField return null, so the call throws and the test fails.
    /// </summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

    // The player, walking through PlayerPhysicsScript.
    static PlayerScript Walker(Vector3 position)
    {
        var ps = Player(position);
        ps.gameObject.AddComponent<PlayerPhysicsScript>();
        return ps;
    }

    /// <summary>
    /// Holds the key until the condition holds, asserting that it does within a limit of 5 run
    /// time, then releases it. The final step lets the scene run one frame with the key up before
    /// the caller's next check.
    /// </summary>
    static void Walk(KeyCode key, Func<bool> until)
    {
        Host.Press(key);
        Assert.True(Host.RunUntil(until, 5));
        Host.Release(key);
        Host.Step();
    }

    [Fact]
    public void Spinners()
    {
        // Declared null here and assigned inside the build lambda, because the scene is only built
        // when Start loads it.
        rotation spin = null; FanScript fan = null; animate bob = null; TestScript sine = null;
        PickupAnimationScript icon = null; randomParticleRotation turn = null; SpecialEndingAnimationScript swing = null;
        Start(() =>
        {
            spin = Add<rotation>("Spinner"); spin.yRotation = 2;
            Ui<Button>("StopButton").onClick.AddListener(spin.clickOff);
            fan = Add<FanScript>("Fan");
            bob = Add<animate>("Bob", position: new Vector3(5, 0, 5)); bob.amp = 2; bob.freq = 3;
            sine = Add<TestScript>("Sine", position: new Vector3(5, 0, 5));
            icon = Add<PickupAnimationScript>("Icon");
            icon.transform.SetParent(Obj("Pickup", position: new Vector3(3, 0, 3)).transform);
            turn = Add<randomParticleRotation>("Sparks"); turn.y = true;
            swing = Add<SpecialEndingAnimationScript>("Ending");
            swing.changeTextColor = true; swing.textComponent = Ui<Text>("EndingText");
        });
        // The first step starts the scene; a0 is read afterwards, so the ten steps below are
        // measured from a running spinner.
        Host.Step();
        float a0 = spin.transform.localEulerAngles.y;
        Host.Step(10);
        // With yRotation 2, ten steps add 2 × 10 = 20 degrees.
        Near(a0 + 20, spin.transform.localEulerAngles.y);
        Assert.True(Host.Click("StopButton"));
        float a1 = spin.transform.localEulerAngles.y;
        Host.Step(5);
        // After the StopButton click, five more steps leave the angle where it was.
        Near(a1, spin.transform.localEulerAngles.y);
        Host.Step(34);
        // Steps so far total 1 + 10 + 5 + 34 = 50, and the fan is expected at 100 degrees, i.e. 2
        // per step over these frames.
        Near(100, fan.transform.localEulerAngles.y, 0.05f);
        // Vector3 == compares approximately. The x and z are 0 even though Bob and Sine were
        // placed at (5, 0, 5), so each script sets the whole position rather than adding an
        // offset.
        Assert.True(bob.transform.position == new Vector3(0, Mathf.Sin(Time.time * 3) * 2, 0));
        Assert.True(sine.transform.position == new Vector3(0, Mathf.Sin(Time.time), 0));
        // Local to the Pickup parent, the sine term divided by 1000 keeps y within 0.001 of 0.5.
        Assert.True(icon.transform.localPosition == new Vector3(0, Mathf.Sin(Time.frameCount * 2f) / 1000 + 0.5f, 0));
        Near(0.5f, icon.transform.localPosition.y, 0.001f);
        Assert.NotEqual(0f, turn.transform.localEulerAngles.y);
        Assert.Equal(0f, turn.transform.localEulerAngles.x);
        // min and max start at 0 and gather the signed y angle over 100 steps; the swing should
        // reach +10 and -10.
        float min = 0, max = 0;
        for (int i = 0; i < 100; i++)
        {
            Host.Step();
            float a = Signed(swing.transform.eulerAngles.y);
            min = Math.Min(min, a); max = Math.Max(max, a);
        }
        Near(10, max); Near(-10, min);
        // Red is expected within 0.4, then green, white and red again, each within 0.13 of the
        // previous colour.
        Assert.True(Host.RunUntil(() => swing.textComponent.color == Color.red, 0.4f));
        foreach (var c in new[] { Color.green, Color.white, Color.red })
            Assert.True(Host.RunUntil(() => swing.textComponent.color == c, 0.13f));
    }

    [Fact]
    public void BillboardInFog()
    {
        SpriteRenderer sprite = null;
        Start(() =>
        {
            // The camera sits 10 units along x from the sprite at the origin, so the fog distance
            // is 10.
            MainCamera(new Vector3(10, 0, 0));
            sprite = Add<SpriteRenderer>("Sprite");
            sprite.color = Color.red;
            sprite.transform.rotation = Quaternion.Euler(0, 45, 0);
            sprite.gameObject.AddComponent<Billboard>();
            RenderSettings.fog = true; RenderSettings.fogMode = FogMode.Exponential;
            RenderSettings.fogDensity = 0.1f; RenderSettings.fogColor = Color.black;
        });
        Host.Step();
        // The 45-degree start rotation is replaced by the billboard's own.
        Near(270, sprite.transform.eulerAngles.y);
        // Exponential fog: exp(-0.1 × 10) = e^-1 ≈ 0.368. The fog colour is black, so the red
        // channel equals the fog factor.
        Near(Mathf.Exp(-1), sprite.color.r, 1e-4f);
        RenderSettings.fogMode = FogMode.ExponentialSquared; Host.Step();
        // ExponentialSquared gives exp(-(0.1 × 10)²), which is again e^-1 because density times
        // distance is exactly 1.
        Near(Mathf.Exp(-1), sprite.color.r, 1e-4f);
        RenderSettings.fogMode = FogMode.Linear; RenderSettings.fogEndDistance = 20; Host.Step();
        // Linear fog with end 20 at distance 10 gives (20 - 10) / 20 = 0.5, matching a start of 0.
        Near(0.5f, sprite.color.r, 1e-4f);
    }

    [Fact]
    public void Clouds()
    {
        CloudsGenerator clouds = null;
        Start(() =>
        {
            // Columns x 0–4 get green 0.5 and columns 5–9 get green 0.8; red stays 0 and blue 0.5.
            var map = new Texture2D(10, 10);
            for (int x = 0; x < 10; x++)
                for (int y = 0; y < 10; y++) map.SetPixel(x, y, new Color(0, x >= 5 ? 0.8f : 0.5f, 0.5f));
            clouds = Add<CloudsGenerator>("Clouds");
            clouds.HeightMap = map;
            // The prefab sits at y -500, so a clone at local y 150 shows that the generator sets
            // the height itself.
            clouds.Prefabs = new[] { Obj("Cloud", position: new Vector3(0, -500, 0)) };
        });
        Host.Step();
        // Enumerating a Transform yields its direct children, here the spawned clones.
        var all = clouds.transform.Cast<Transform>().ToList();
        Assert.NotEmpty(all);
        Assert.True(Host.Logged(LogType.Log, all.Count.ToString()));
        foreach (var c in all)
        {
            Assert.Equal("Cloud(Clone)", c.name);
            // Every clone lies at local x 50–100, matching the half of the map whose green is 0.8.
            Assert.InRange(c.localPosition.x, 50f, 100f);
            Near(150, c.localPosition.y);
            Assert.True(c.localScale == new Vector3(100, 10, 100));
        }
        float z = all[0].position.z;
        Host.Step();
        // One more step moves the first cloud 2 units along -z.
        Near(z - 2, all[0].position.z, 1e-3f);
    }

    [Fact]
    public void ImageAnimation()
    {
        var frames = new[] { Tex("f0"), Tex("f1"), Tex("f2") };
        var sprites = new[] { Sprite.Create(frames[0], default, default), Sprite.Create(frames[1], default, default) };
        // Kept as the shared material; it is later checked to still have no texture, so the
        // flipper writes to the renderer's own material instance.
        Material asset = new Material(Shader.Find("Standard"));
        MeshRenderer screen = null; RawImage cycled = null, moved = null; SpriteRenderer face = null; MeshFilter sky = null;
        // One triangle whose three normals all point back; ReverseNormals is expected to turn them
        // forward and swap the winding.
        var dome = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up }, normals = new[] { Vector3.back, Vector3.back, Vector3.back }, triangles = new[] { 0, 1, 2 } };
        Start(() =>
        {
            screen = Add<MeshRenderer>("Screen"); screen.sharedMaterial = asset;
            var flip = screen.gameObject.AddComponent<TextureFlipper>(); flip.targetRenderer = screen; flip.frames = frames;
            // Flipper, mover and cycler copies with empty or unset inputs, checked below for their
            // error logs and for the absence of exceptions.
            Add<TextureFlipper>("EmptyFlipper").frames = new Texture2D[0];
            cycled = Ui<RawImage>("Cycled");
            var cycler = cycled.gameObject.AddComponent<RawImageTextureCycler>(); cycler.targetImage = cycled; cycler.textures = frames;
            moved = Ui<RawImage>("Moved");
            var mover = moved.gameObject.AddComponent<RawImageMover>(); mover.rawImage = moved; mover.maxY = 5;
            Add<RawImageMover>("NoImage");
            Add<RawImageTextureCycler>("EmptyCycler").textures = new Texture[0];
            face = Add<SpriteRenderer>("Face");
            face.gameObject.AddComponent<RandomSprite>().sprites = sprites;
            sky = Add<MeshFilter>("Sky"); sky.sharedMesh = dome;
            sky.gameObject.AddComponent<MeshCollider>();
            sky.gameObject.AddComponent<ReverseNormals>();
        });
        Host.Step();
        Assert.True(Host.Logged(LogType.Error, "Renderer or texture frames not assigned."));
        Assert.True(Host.Logged(LogType.Error, "RawImage not assigned!"));
        Assert.DoesNotContain(Host.Log, e => e.type == LogType.Exception);
        Assert.Null(asset.mainTexture);
        Assert.Same(frames[0], screen.material.mainTexture);
        // The cycler shows frame 0 at first and moves one frame on every 0.1 s, wrapping from 2
        // back to 0.
        foreach (int i in new[] { 0, 1, 2, 0 }) { Assert.Same(frames[i], cycled.texture); Host.Run(0.1f); }
        // After the 0.4 s run above, the flipper is on frame 1, and each further 0.25 s moves it
        // one frame on, wrapping to 0.
        foreach (int i in new[] { 1, 2, 0 }) { Assert.Same(frames[i], screen.material.mainTexture); Host.Run(0.25f); }
        Assert.Contains(face.sprite, sprites);
        Assert.Equal(new[] { Vector3.forward, Vector3.forward, Vector3.forward }, sky.mesh.normals);
        Assert.Equal(new[] { 1, 0, 2 }, sky.mesh.triangles);
        Assert.Same(sky.mesh, sky.GetComponent<MeshCollider>().sharedMesh);
        // The original mesh keeps its winding, while the filter's mesh, also set on the collider,
        // has it reversed.
        Assert.Equal(new[] { 0, 1, 2 }, dome.triangles);
        var rt = moved.rectTransform;
        Assert.InRange(rt.anchoredPosition.y, -5f, -1f);
        // The mover starts between -5 and -1; the first positive y it reaches is maxY (5), and one
        // step later it is 0.04 lower, at 4.96.
        Assert.True(Host.RunUntil(() => rt.anchoredPosition.y > 0, 5));
        Near(5, rt.anchoredPosition.y);
        Host.Step();
        Near(4.96f, rt.anchoredPosition.y);
    }

    [Fact]
    public void UICircles()
    {
        RectTransform dot = null, other = null, hidden = null;
        Start(() =>
        {
            dot = Ui<Image>("Dot").rectTransform;
            Add<UICircleMovement>("Orbit").uiElement = dot;
        });
        Host.Step(10);
        // After ten steps the dot lies on a radius-5 circle at angle 0.2 rad.
        Assert.True(dot.anchoredPosition == new Vector2(Mathf.Cos(0.2f) * 5, Mathf.Sin(0.2f) * 5));
        Start(() =>
        {
            dot = Ui<Image>("Dot").rectTransform; other = Ui<Text>("Label").rectTransform;
            hidden = Ui<Image>("Hidden").rectTransform; hidden.anchoredPosition = new Vector2(7, 7); hidden.gameObject.SetActive(false);
            // No target is set here, yet the active Dot and Label both move the same way, while
            // the inactive Hidden keeps (7, 7).
            Add<UICircleMovementa>("Orbit");
        });
        Host.Step(10);
        Assert.True(dot.anchoredPosition == new Vector2(Mathf.Cos(0.2f) * 5, Mathf.Sin(0.2f) * 5));
        Assert.True(other.anchoredPosition == dot.anchoredPosition);
        Assert.True(hidden.anchoredPosition == new Vector2(7, 7));
        RectTransform centre = null;
        Start(() =>
        {
            centre = Ui<Image>("Centre").rectTransform; centre.anchoredPosition = new Vector2(100, 50);
            centre.gameObject.AddComponent<CircularMotion>().referenceRect = centre;
            dot = Ui<Image>("Dot").rectTransform; dot.anchoredPosition = new Vector2(130, 50);
            // Without a reference rect this copy logs the error checked below.
            Add<CircularMotion>("Unset");
            Add<CircularMotion>("Mover").referenceRect = centre;
        });
        Host.Step();
        Assert.True(Host.Logged(LogType.Error, "Reference RectTransform not assigned!"));
        // One full turn per second: angle is 2π × time. Centre stays at (100, 50) while Dot moves
        // on a radius-10 circle around its start (130, 50).
        float angle = Time.time * 2 * Mathf.PI;
        Assert.True(centre.anchoredPosition == new Vector2(100, 50));
        Near(130 + 10 * Mathf.Cos(angle), dot.anchoredPosition.x, 1e-3f);
        Near(50 + 10 * Mathf.Sin(angle), dot.anchoredPosition.y, 1e-3f);
    }

    [Fact]
    public void TimedSceneChanges()
    {
        Light lamp = null; GameObject[] blurs = null; GameObject on1 = null, on2 = null, old = null, wall = null, marzia = null;
        DebugFirstPrizeScript prize = null;
        Start(() =>
        {
            lamp = Add<Light>("Lamp");
            Add<LightController>("LampControl").pointLight = lamp;
            blurs = Enumerable.Range(1, 6).Select(i => Obj("Blur" + i)).ToArray();
            var blur = Add<Blur>("BlurFX");
            blur.Blur1 = blurs[0]; blur.Blur2 = blurs[1]; blur.Blur3 = blurs[2]; blur.Blur4 = blurs[3]; blur.Blur5 = blurs[4]; blur.Blur6 = blurs[5];
            RenderSettings.fog = true;
            on1 = Obj("Show1"); on1.SetActive(false); on2 = Obj("Show2"); on2.SetActive(false); old = Obj("Old");
            var tfe = Add<TFE1Manager>("TFE1");
            tfe.objectToActivate1 = on1; tfe.objectToActivate2 = on2; tfe.objectToDestroy = old;
            wall = Obj("Wall"); marzia = Obj("Marzia"); marzia.SetActive(false);
            var level = Add<MarziaLevelController>("Level"); level.Wall = wall; level.Marzia = marzia;
            Obj("MapCamera"); Add<MapCamera>("MapRemover");
            var first = Obj("First", position: new Vector3(10, 0, 0)); first.transform.rotation = Quaternion.Euler(0, 70, 0);
            prize = Add<DebugFirstPrizeScript>("Prize"); prize.first = first.transform;
        });
        Host.Step();
        Assert.False(GameObject.Find("MapCamera"));
        Assert.True(Host.Logged(LogType.Log, "MapCamera has been destroyed."));
        // First sits at (10, 0, 0) and is turned 70 degrees, yet the prize lands 3 units along
        // world x, so the rotation does not turn the offset.
        Assert.True(prize.transform.position == new Vector3(13, 0, 0));
        Assert.Equal(444f, lamp.range);
        Host.Step(7);
        Assert.False(blurs[0].activeSelf); Assert.True(blurs[1].activeSelf);
        float max = 0;
        // Over 110 steps the range peaks near 555 and then ends at 1, with intensity 0.1.
        for (int i = 0; i < 110; i++) { Host.Step(); max = Math.Max(max, lamp.range); }
        Near(555, max);
        Assert.Equal(1f, lamp.range); Assert.Equal(0.1f, lamp.intensity);
        Assert.All(blurs, b => Assert.False(b.activeSelf));
        // Runs up to time 13.9, just before the manager's switch; by about 14.05 fog is off and
        // both objects are on, and the old object is gone by about 14.15.
        Host.Run(13.9f - Time.time);
        Assert.True(RenderSettings.fog); Assert.False(on1.activeSelf);
        Host.Run(0.15f);
        Assert.False(RenderSettings.fog); Assert.True(on1.activeSelf && on2.activeSelf); Assert.True(old);
        Host.Run(0.1f);
        // A destroyed object compares false through UnityEngine.Object's bool conversion.
        Assert.False(old);
        // The wall and Marzia swap between time 19.9 and 20.1.
        Host.Run(19.9f - Time.time);
        Assert.True(wall.activeSelf); Assert.False(marzia.activeSelf);
        Host.Run(0.2f);
        Assert.False(wall.activeSelf); Assert.True(marzia.activeSelf);

        Start(() => Add<MapCamera>("MapRemover"));
        Host.Step();
        Assert.True(Host.Logged(LogType.Log, "MapCamera not found."));

        GameObject target = null;
        Start(() =>
        {
            var toggle = Add<ToggleVisibility>("Toggle");
            toggle.player = Walker(Vector3.zero).gameObject;
            toggle.target = target = Obj("Target", position: new Vector3(0, 0, 10));
            target.SetActive(false);
        });
        // Standing at z 0, 10 units from the target, leaves it hidden; past z 3.2 it shows, it
        // stays shown at z 18, and past 21.5 it hides again.
        Host.Step(5);
        Assert.False(target.activeSelf);
        var player = GameObject.Find("Player").transform;
        Walk(KeyCode.W, () => player.position.z > 3.2f);
        Assert.True(target.activeSelf);
        Walk(KeyCode.W, () => player.position.z > 18);
        Assert.True(target.activeSelf);
        Walk(KeyCode.W, () => player.position.z > 21.5f);
        Assert.False(target.activeSelf);
    }

    [Fact]
    public void Sounds()
    {
        AmbienceScript amb = null; Transform spot = null; AudioClip[] tracks = { Clip("t0"), Clip("t1") };
        AudioClip step = Clip("step");
        Start(() =>
        {
            amb = Add<AmbienceScript>("Ambience");
            amb.audioDevice = amb.gameObject.AddComponent<AudioSource>();
            amb.sounds = new[] { Clip("s0"), Clip("s1"), Clip("s2") };
            var selector = Add<AILocationSelectorScript>("AILocation");
            selector.newLocation = new[] { spot = Obj("Spot", position: new Vector3(4, 0, 9)).transform };
            selector.ambience = amb;
            amb.aiLocation = selector.transform;
            var music = Add<AudioSource>("Music");
            music.gameObject.AddComponent<RandomMusicPlayer>().musicTracks = tracks;
            // Both trigger boxes span ±1 around the origin, where the player starts. MuteSpeaker
            // has no AudioSource, which produces the warning checked below.
            var speaker = Box("Speaker", Vector3.zero, new Vector3(2, 2, 2)); speaker.isTrigger = true;
            speaker.gameObject.AddComponent<AudioSource>();
            speaker.gameObject.AddComponent<PlaySoundOnTouch>().soundClip = step;
            var mute = Box("MuteSpeaker", Vector3.zero, new Vector3(2, 2, 2)); mute.isTrigger = true;
            mute.gameObject.AddComponent<PlaySoundOnTouch>().soundClip = step;
            Walker(Vector3.zero);
        });
        Host.Step();
        var wanderer = UnityEngine.Object.FindObjectOfType<AILocationSelectorScript>();
        // New targets are requested until the ambience plays (at most 200 times), then 50 more.
        // Only one ambient play is recorded, so no further sound starts on the device during these
        // calls.
        for (int i = 0; i < 200 && !amb.audioDevice.isPlaying; i++) wanderer.GetNewTarget();
        for (int i = 0; i < 50; i++) wanderer.GetNewTarget();
        var ambient = Host.Played.Where(p => p.source == amb.audioDevice).ToList();
        Assert.Single(ambient);
        Assert.Contains(ambient[0].clip, amb.sounds);
        Assert.True(amb.transform.position == spot.position);
        var songs = Host.Played.Where(p => tracks.Contains(p.clip)).ToList();
        Assert.Single(songs);
        // Tracks last 1 s, so after 1.1 s a second track has started.
        Host.Run(1.1f);
        Assert.Equal(2, Host.Played.Count(p => tracks.Contains(p.clip)));
        Assert.Equal(1, Host.Played.Count(p => p.clip == step));
        Assert.True(Host.Logged(LogType.Warning, "AudioSource or AudioClip is missing!"));
        var player = GameObject.Find("Player").transform;
        // Walking out past z 2 leaves the speaker box and walking back in below z 0 plays the step
        // sound a second time.
        Walk(KeyCode.W, () => player.position.z > 2);
        Walk(KeyCode.S, () => player.position.z < 0);
        Assert.Equal(2, Host.Played.Count(p => p.clip == step));
    }

    [Fact]
    public void Teleports()
    {
        GameObject silinda = null, other = null; AudioClip zap = Clip("zap");
        var spot = new Vector3(-340.652f, 39.93f, 1854.43f);
        Start(() =>
        {
            // The pad spans z from spot - 8 to spot + 2, so Silinda and Other both start inside
            // it, and spot itself is inside too.
            var pad = Box("Pad", spot + new Vector3(0, 0, -3), new Vector3(4, 4, 10)); pad.isTrigger = true;
            var tp = pad.gameObject.AddComponent<TeleportOnTouch>();
            silinda = Box("Silinda", spot + new Vector3(0, 0, -6), Vector3.one).gameObject;
            silinda.AddComponent<Rigidbody>().isKinematic = true;
            other = Box("Other", spot + new Vector3(1, 0, -6), Vector3.one).gameObject;
            other.AddComponent<Rigidbody>().isKinematic = true;
            Set(tp, "silinda", silinda); Set(tp, "teleportSound", zap);
        });
        Host.Step(5);
        // Only Silinda is moved, exactly to spot. The zap plays once, yet at least four teleport
        // messages are logged over five steps while it stays on the pad.
        Assert.True(silinda.transform.position == spot);
        Assert.True(other.transform.position == spot + new Vector3(1, 0, -6));
        Assert.Equal(1, Host.Played.Count(p => p.clip == zap));
        Assert.True(Host.Log.Count(e => e.message.StartsWith("Silinda teleported")) >= 4);

        // Each case pairs the item in slot 0 and the special value with the destination expected
        // for both the player and the camera.
        foreach (var (held, special, to) in new[] { (31, 1f, new Vector3(-678.6f, 0.8f, 1501.7f)), (0, 1f, new Vector3(-317f, 0.8f, 1177f)), (0, 0f, new Vector3(-702.6f, 0.8f, 1481.7f)) })
        {
            Start(() =>
            {
                var gc = Controller();
                gc.item[0] = held;
                var trigger = Box("Teleporter", Vector3.zero, new Vector3(3, 3, 3)); trigger.isTrigger = true;
                var tt = trigger.gameObject.AddComponent<TeleportTrigger>(); tt.gc = gc; tt.specialTeleportValue = special;
                // The player starts inside the 3-unit trigger at the origin.
                Player(Vector3.zero);
                Obj("MainCamera", position: new Vector3(0, 1, 0));
            });
            Host.Step();
            Assert.True(GameObject.Find("Player").transform.position == to);
            // The camera, placed 1 unit above, lands on the same point as the player, not at its
            // old offset.
            Assert.True(GameObject.Find("MainCamera").transform.position == to);
        }
    }

    [Fact]
    public void Clickable()
    {
        GameObject hint = null;
        Start(() =>
        {
            MainCamera();
            Box("Wall", new Vector3(5, 0, 5), Vector3.one);
            Box("MathNotebook", new Vector3(0, 0, 5), Vector3.one);
            hint = Add<ClickableTest>("Hint").gameObject;
        });
        Host.Step();
        // Points at the Wall and clicks; Hint, which is active from the start, stays active.
        Host.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(5, 0, 5)));
        Host.MouseDown(); Host.Step(); Host.MouseUp(); Host.Step();
        Assert.True(hint.activeSelf);
        // Pressing at (960, 540), with the notebook straight ahead of the camera, deactivates
        // Hint.
        Host.MoveMouse(960, 540);
        Host.MouseDown(); Host.Step();
        Assert.False(hint.activeSelf);
    }
}
