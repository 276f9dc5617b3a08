/*
 * Drives the player-side scripts through a scripted scene: walking, crouching, stamina, jumps,
 * mouse look, cameras, sweeping, conveyor belts, doors and a tilting desk. Each test builds its
 * objects inside Start, then advances time with Step, Run or RunUntil while pressing keys and
 * moving mouse axes, and asserts positions, speeds, GUI texts, played clips and log entries.
 * Walker, Jumper and Door are shared scene builders, and Opens is the shared check for whether a
 * door has slid. Later Start calls in a test build a fresh scene, and those blocks check the error
 * or warning each script logs when a needed object is absent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class PlayerTests
{
    // "Player" on a floor, walked by PlayerPhysicsScript, which ActivatePlayerHeightControl turns on at 0.5 s.
    static PlayerScript Walker(System.Action<GameObject> more = null)
    {
        PlayerScript ps = null;
        Start(() =>
        {
            Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
            ps = Player(new Vector3(0, 1, 0));
            // The body is made non-kinematic so physics can move it. PlayerPhysicsScript is added
            // disabled so that the test can see ActivatePlayerHeightControl switch it on.
            ps.GetComponent<Rigidbody>().isKinematic = false;
            ps.gameObject.AddComponent<PlayerPhysicsScript>().enabled = false;
            Add<ActivatePlayerHeightControl>("HeightControl");
            Ui<InputField>("SpeedInputField");
            Ui<Button>("ApplySpeedButton");
            // The optional callback lets a test add components to the player before the first
            // frame runs.
            more?.Invoke(ps.gameObject);
        });
        // Running 0.6 s passes the 0.5 s point, so callers get a player whose physics script is
        // already enabled.
        Host.Run(0.6f);
        return ps;
    }

    [Fact]
    public void Walking()
    {
        var ps = Walker();
        var pp = ps.GetComponent<PlayerPhysicsScript>();
        Assert.True(pp.enabled);
        Host.Press(KeyCode.W);
        // A few steps let the speed build up before the reference z is taken, so the next second
        // measures steady walking.
        Host.Step(5);
        float z = ps.transform.position.z;
        Host.Run(1);
        Assert.Equal(10f, ps.playerSpeed, 0.5f);
        // At a speed of about 10 for 1 s, the player should cover at least 9 units forward.
        Assert.True(ps.transform.position.z > z + 9);
        // Strafing with A while W is held must leave the overall speed at about 10.
        Host.Press(KeyCode.A); Host.Run(1); Host.Release(KeyCode.A);
        Assert.Equal(10f, ps.playerSpeed, 0.5f);
        Host.Press(KeyCode.LeftControl);
        // Holding LeftControl for 2 s should crouch the player: walkSpeed drops to 5, the actual
        // speed follows it, and the height scale settles at 0.5.
        Host.Run(2);
        Assert.Equal(5f, ps.walkSpeed);
        Assert.Equal(5f, ps.playerSpeed, 0.5f);
        Assert.Equal(0.5f, ps.transform.localScale.y, 0.02f);
        Host.Release(KeyCode.LeftControl); Host.Release(KeyCode.W);
        Host.Run(2);
        // After release, 2 s is long enough for the height scale to return to 1.
        Assert.Equal(1f, ps.transform.localScale.y, 0.02f);
        Host.Tap(KeyCode.Space);
        Host.Step(5);
        Assert.True(ps.transform.position.y > 1.5f);
        // One jump at a 0.02 s frame time should leave stamina between 80 and 82.
        Assert.InRange(ps.stamina, 80f, 82f);
        float top = 0, top2 = 0;
        // The highest y of the first jump is recorded until the player lands, with up to 30 s
        // allowed.
        Assert.True(Host.RunUntil(() => { top = Mathf.Max(top, ps.transform.position.y); return ps.transform.position.y < 1.01f; }, 30));
        Host.Step();
        float s = ps.stamina;
        // The second jump runs at half the frame time. Its peak is compared within 20% of the
        // first jump's peak, so jump height must not depend on frame rate.
        Host.FrameTime = 0.01f;
        Host.Tap(KeyCode.Space);
        Host.Step(5);
        Assert.True(ps.transform.position.y > 1.5f);
        // Stamina after this second jump must not be lower than the value read just before it.
        Assert.True(ps.stamina >= s);
        Assert.True(Host.RunUntil(() => { top2 = Mathf.Max(top2, ps.transform.position.y); return ps.transform.position.y < 1.01f; }, 30));
        Assert.Equal(top, top2, top * 0.2f);
        // Restores the 0.02 s frame time the rest of the test assumes.
        Host.FrameTime = 0.02f;
        Host.Type("SpeedInputField", "5");
        Assert.True(Host.Click("ApplySpeedButton"));
        Assert.Equal(5f, pp.AddSpeed);
        // Typing 5 and applying sets AddSpeed to 5 and raises walkSpeed from 10 to 15. The value
        // still holds one frame later, so nothing resets it.
        Assert.Equal(15f, ps.walkSpeed);
        Host.Step();
        Assert.Equal(15f, ps.walkSpeed);
        // Non-numeric input must log an "Invalid input" warning and leave walkSpeed at 15.
        Host.Type("SpeedInputField", "abc");
        Host.Click("ApplySpeedButton");
        Assert.True(Host.Logged(LogType.Warning, "Invalid input"));
        Assert.Equal(15f, ps.walkSpeed);
        // A fresh scene with a player and physics script but no ApplySpeedButton should produce
        // only a warning.
        Start(() => { Player(); Add<PlayerPhysicsScript>("Physics"); });
        Host.Step();
        Assert.True(Host.Logged(LogType.Warning, "ApplySpeedButton not found"));
        // HeightControl alone, with no PlayerPhysicsScript anywhere, must log an error.
        Start(() => Add<ActivatePlayerHeightControl>("HeightControl"));
        Host.Step();
        Assert.True(Host.Logged(LogType.Error, "PlayerPhysicsScript component not found!"));
    }

    [Fact]
    public void CrouchAndStamina()
    {
        PlayerScript ps = null;
        // Stamina starts at 50 so both the rise while crouching and the later drop are visible.
        // Frame time is 0.01 s for finer steps.
        Start(() => { ps = Player(); ps.stamina = 50; Add<PlayerHeightControlScript>("HeightControl"); });
        Host.FrameTime = 0.01f;
        Host.Press(KeyCode.LeftControl);
        Host.Run(2);
        Assert.Equal(0.5f, ps.transform.localScale.y, 0.01f);
        // Two seconds of crouching should raise stamina from 50 to about 54, set walkSpeed to 5
        // and halve the height scale.
        Assert.Equal(54f, ps.stamina, 0.1f);
        Assert.Equal(5f, ps.walkSpeed);
        Host.Release(KeyCode.LeftControl);
        Host.Run(2);
        Assert.Equal(1f, ps.transform.localScale.y, 0.01f);
        // Standing up must restore walkSpeed 10 and runSpeed 16 exactly.
        Assert.True(ps.walkSpeed == 10 && ps.runSpeed == 16);
        Host.Press(KeyCode.W);
        Host.Run(1);
        // After a second of walking with W, stamina is back to about 50.
        Assert.Equal(50f, ps.stamina, 0.1f);
        ps.stamina = 1;
        Host.Run(1);
        // Starting from 1, a further second brings stamina exactly to 0, so it must stop there and
        // not go negative.
        Assert.Equal(0f, ps.stamina);
        // PlayerHeightControlScript in a scene without a "Player" object logs this error.
        Start(() => Add<PlayerHeightControlScript>("HeightControl"));
        Host.Step();
        Assert.True(Host.Logged(LogType.Error, "Player GameObject not found!"));
    }

    [Fact]
    public void MouseLookAndSpeed()
    {
        var ps = Walker();
        ps.mouseSensitivity = 2;
        Host.MouseAxes(10, 0);
        Host.Step();
        // With mouseSensitivity 2 and a horizontal axis of 10, the yaw becomes 2 × 10 = 20
        // degrees.
        Assert.Equal(20f, ps.transform.eulerAngles.y, 0.01f);
        Host.Press(KeyCode.W);
        Host.Run(1);
        Assert.Equal(10f, ps.playerSpeed, 0.5f);
        Host.Release(KeyCode.W);
        Host.Run(1);
        // One second after W is released, the speed should be back to about 0.
        Assert.Equal(0f, ps.playerSpeed, 0.5f);
        // With NumberPad set to 1, the same mouse input leaves the yaw at 20, so mouse look must
        // not turn the player in that mode.
        ps.NumberPad = 1;
        Host.MouseAxes(10, 0);
        Host.Step();
        Assert.Equal(20f, ps.transform.eulerAngles.y, 0.01f);
        ps.NumberPad = 0;
        // A trigger box named "Baldi" placed one unit ahead overlaps the player and must set
        // gameOver on the next step.
        Host.Build(() => Box("Baldi", ps.transform.position + Vector3.forward, Vector3.one * 2).isTrigger = true);
        Host.Step();
        Assert.True(ps.gameOver);
        Host.MouseAxes(10, 0);
        Host.Step();
        // Once gameOver is set, mouse input again leaves the yaw at 20.
        Assert.Equal(20f, ps.transform.eulerAngles.y, 0.01f);
    }

    // A player whose pivot is 0.5 above the floor, with a falling body.
    static PlayerScript Jumper()
    {
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        var ps = Player(new Vector3(0, 0.5f, 0));
        // The controller height of 1 matches the pivot at 0.5, so the body rests on the floor's
        // top face at y 0.
        ps.GetComponent<CharacterController>().height = 1;
        ps.GetComponent<Rigidbody>().isKinematic = false;
        return ps;
    }

    [Fact]
    public void Jumps()
    {
        PlayerScript ps = null;
        Start(() => { ps = Jumper(); ps.gameObject.AddComponent<JumpScript>(); });
        var rb = ps.GetComponent<Rigidbody>();
        Host.Press(KeyCode.Space);
        Host.Run(0.5f);
        // While Space is held, JumpScript shows the held time, here "▲ 0.50s". The "Max Hold Time"
        // text must not appear yet.
        Assert.Contains("▲ 0.50s", Host.GuiTexts);
        Assert.DoesNotContain("Max Hold Time", Host.GuiTexts);
        Host.Release(KeyCode.Space);
        Host.Step(2);
        // Releasing after 0.5 s gives an upward velocity of about 130 and costs 10 stamina,
        // leaving 90.
        Assert.Equal(130f, rb.velocity.y, 2f);
        Assert.Equal(90f, ps.stamina, 0.01f);
        // The next jump waits for the player to land back near the resting y of 0.5.
        Assert.True(Host.RunUntil(() => ps.transform.position.y < 0.51f, 60));
        Host.Press(KeyCode.Space);
        Host.Run(1.2f);
        // Holding for 1.2 s shows "Max Hold Time". The jump gives about 255 and costs 20 more
        // stamina, from 90 down to 70.
        Assert.Contains("Max Hold Time", Host.GuiTexts);
        Host.Release(KeyCode.Space);
        Host.Step(2);
        Assert.Equal(255f, rb.velocity.y, 3f);
        Assert.Equal(70f, ps.stamina, 0.01f);

        // PlayerController is tested on a fresh Jumper with groundLayer 1.
        Start(() => { ps = Jumper(); Add<PlayerController>("Controller").groundLayer = 1; });
        rb = ps.GetComponent<Rigidbody>();
        Host.Tap(KeyCode.Space);
        // A single tap gives an upward velocity of about 10 straight away, with no extra step.
        Assert.Equal(10f, rb.velocity.y, 0.5f);
        Host.Run(0.3f);
        float vy = rb.velocity.y;
        Host.Tap(KeyCode.Space);
        // A second tap 0.3 s later, while airborne, must not raise the velocity, so there is no
        // double jump.
        Assert.True(rb.velocity.y < vy);
        // Neither object here is named "Player", so both scripts must log their missing-object
        // errors.
        Start(() => { Add<PlayerController>("Controller"); Add<Rigidbody>("Body").gameObject.AddComponent<JumpScript>(); });
        Host.Step();
        Assert.True(Host.Logged(LogType.Error, "Player GameObject not found!"));
        Assert.True(Host.Logged(LogType.Error, "PlayerScript not found"));
    }

    [Fact]
    public void SecondController()
    {
        SPlayerScript sp = null; SCameraScript cam = null;
        var wood = Clip("wood");
        Start(() =>
        {
            // The floor gets the "Wood" tag, which should make footsteps play the woodStep clip.
            Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200), "Wood");
            var body = Obj("Player", "Player", new Vector3(0, 0.2f, 0));
            body.AddComponent<Rigidbody>();
            // The capsule centre at 0.8 puts the collider's base near the floor when the body sits
            // at y 0.2.
            body.AddComponent<CapsuleCollider>().center = new Vector3(0, 0.8f, 0);
            sp = body.AddComponent<SPlayerScript>();
            sp.woodStep = wood;
            sp.staminaSlider = Ui<Slider>("Stamina");
            cam = Add<SCameraScript>("Camera");
            // The camera is parented to the body so its local pitch can be checked apart from the
            // body's yaw.
            cam.transform.SetParent(body.transform);
            cam.player = body.transform;
        });
        var t = sp.transform;
        // A few steps let the rigidbody settle on the floor before input starts.
        Host.Step(5);
        Host.Press(KeyCode.W);
        Host.Run(1);
        // One second of walking moves about 4 units and plays the wood footstep clip.
        Assert.Equal(4f, t.position.z, 0.2f);
        Assert.True(Host.PlayedClip(wood));
        Host.Press(KeyCode.LeftShift);
        Host.Run(1);
        // Sprinting with LeftShift adds about 7 units in the next second, from about 4 to about
        // 11, and lowers the stamina slider to about 90.
        Assert.Equal(11f, t.position.z, 0.3f);
        Assert.Equal(90f, sp.staminaSlider.value, 0.5f);
        Host.Release(KeyCode.LeftShift); Host.Release(KeyCode.W);
        Host.Press(KeyCode.LeftControl);
        Host.Step();
        // Crouching halves the capsule height from 2 to 1 within one step.
        Assert.Equal(1f, t.GetComponent<CapsuleCollider>().height);
        Host.Run(0.5f);
        Host.Release(KeyCode.LeftControl);
        Host.Run(0.5f);
        Assert.Equal(2f, t.GetComponent<CapsuleCollider>().height);
        Assert.Equal(0.2f, t.position.y, 0.01f);
        // Standing restores height 2 with the body still at y 0.2. Stamina recovers to about 95
        // during the crouch and stand.
        Assert.Equal(95f, sp.staminaSlider.value, 0.5f);
        Host.Tap(KeyCode.Space);
        Assert.True(t.GetComponent<Rigidbody>().velocity.y > 4);
        Host.Run(2);
        Host.MouseAxes(10, 5);
        Host.Step();
        Assert.Equal(20f, t.eulerAngles.y, 0.01f);
        // Mouse axes (10, 5) yaw the body to 20 degrees and pitch the child camera to 350, which
        // is −10 degrees.
        Assert.Equal(350f, cam.transform.localEulerAngles.x, 0.01f);
    }

    [Fact]
    public void FollowCamera()
    {
        CameraScript cs = null; Animator anim = null;
        Start(() =>
        {
            var ps = Player(new Vector3(0, 1, 0));
            cs = MainCamera(new Vector3(0, 2, -3)).gameObject.AddComponent<CameraScript>();
            cs.player = ps.gameObject; cs.ps = ps;
            // This Baldi object is only a position target for the game-over camera. It has no
            // collider.
            cs.baldi = Obj("Baldi", position: new Vector3(10, 0, 10)).transform;
            var ud = Add<PlayUDScript>("Hand");
            // The hand animator is captured so its speed can be compared with the player's speed.
            anim = ud.animator = ud.gameObject.AddComponent<Animator>();
        });
        var player = cs.player.transform;
        Host.Press(KeyCode.W);
        float roll = 0;
        // The largest absolute camera roll is tracked over 50 frames of walking, about 1 s at 0.02
        // s per frame.
        for (int i = 0; i < 50; i++) { Host.Step(); roll = Mathf.Max(roll, Mathf.Abs(Mathf.DeltaAngle(0, cs.transform.eulerAngles.z))); }
        Assert.Equal(5f, player.position.z, 0.1f);
        // The camera keeps an exact offset of (0, 1, −3) from the player.
        Assert.Equal(player.position + new Vector3(0, 1, -3), cs.transform.position);
        // Walking must produce a small roll between 0.5 and 0.75 degrees.
        Assert.InRange(roll, 0.5f, 0.75f);
        // The hand animator speed follows the movement: 10 walking, 16 sprinting, and 0.4 after
        // stopping.
        Assert.Equal(10f, anim.speed);
        Host.Press(KeyCode.LeftShift);
        Host.Step();
        Assert.Equal(16f, anim.speed);
        Host.Release(KeyCode.W); Host.Release(KeyCode.LeftShift);
        Host.Run(2);
        Assert.Equal(0.4f, anim.speed);
        // Roll returns to 0 two seconds after the player stops.
        Assert.Equal(0f, Mathf.DeltaAngle(0, cs.transform.eulerAngles.z), 0.01f);
        cs.ps.gameOver = true;
        Host.Step();
        // On game over, the camera moves to the Baldi position (10, 0, 10) plus (0, 5, 3), giving
        // (10, 5, 13), and turns to a yaw of 180.
        Assert.Equal(new Vector3(10, 5, 13), cs.transform.position);
        Assert.Equal(180f, cs.transform.eulerAngles.y, 0.01f);

        Start(() => MainCamera().gameObject.AddComponent<RotateCamera>());
        Host.MouseAxes(10, 5);
        Host.Step();
        // RotateCamera on its own turns mouse axes (10, 5) into euler angles (352, 16, 0). The
        // exact equality allows no tolerance.
        Assert.True(Camera.main.transform.eulerAngles == new Vector3(352, 16, 0));
    }

    [Fact]
    public void Sweep()
    {
        SweepScript1 sw = null;
        Start(() =>
        {
            sw = Add<SweepScript1>("Sweep");
            sw.ps = Player(); sw.ps.sweeping = true;
            sw.SweepSpace = Obj("SweepSpace");
            // A slider maxValue of 4 bounds the Space value the sweep script writes into it.
            sw.spaceSlider = Ui<Slider>("SpaceSlider"); sw.spaceSlider.maxValue = 4;
        });
        Host.Step();
        // While sweeping is true, the SweepSpace panel is shown after one step.
        Assert.True(sw.SweepSpace.activeSelf);
        Host.Press(KeyCode.Space);
        Host.Run(0.2f);
        // Holding Space for 0.2 s builds Space to about 0.14.
        Assert.Equal(0.14f, sw.Space, 0.01f);
        Host.Release(KeyCode.Space);
        Host.Step();
        // Six taps keep sweeping on. The seventh ends it, sets Sweeper to 3, copies Space into the
        // slider and hides the panel.
        for (int i = 0; i < 6; i++) Host.Tap(KeyCode.Space);
        Assert.True(sw.ps.sweeping);
        Host.Tap(KeyCode.Space);
        Assert.False(sw.ps.sweeping);
        Assert.Equal(3f, sw.ps.Sweeper);
        Assert.Equal(sw.Space, sw.spaceSlider.value);
        Assert.False(sw.SweepSpace.activeSelf);
    }

    [Fact]
    public void RunningSound()
    {
        var clip = Clip("run");
        var ps = Walker(p =>
        {
            // Guilt is set to 1 because the running clip only plays while guilt is non-zero. The
            // test checks this by setting guilt to 0 at the end.
            p.GetComponent<PlayerScript>().guilt = 1;
            p.AddComponent<AudioSource>();
            p.AddComponent<PhysicsScript>().soundClip = clip;
        });
        var audio = ps.GetComponent<AudioSource>();
        // Adding 5 to the speed lets the player go over 11. The clip should start within 1 s of
        // holding W.
        Host.Type("SpeedInputField", "5"); Host.Click("ApplySpeedButton");
        Host.Press(KeyCode.W);
        Assert.True(Host.RunUntil(() => audio.isPlaying, 1));
        Assert.True(ps.playerSpeed >= 11);
        Host.Run(2);
        // After 2 more seconds, only one play was recorded and the source is looping, so the clip
        // is not restarted every frame.
        Assert.Single(Host.Played);
        Assert.True(audio.isPlaying && audio.loop);
        Host.Release(KeyCode.W);
        // Releasing W stops the sound once the speed drops below 11.
        Assert.True(Host.RunUntil(() => !audio.isPlaying, 1));
        Assert.True(ps.playerSpeed < 11);
        ps.guilt = 0;
        Host.Press(KeyCode.W);
        Host.Run(1);
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void ConveyorBelt()
    {
        Conveyor belt = null; Rigidbody crate = null;
        Start(() =>
        {
            var box = Box("Belt", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
            // The belt is rotated 90 degrees about y, which makes its push along world x rather
            // than z.
            box.transform.rotation = Quaternion.Euler(0, 90, 0);
            box.gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            belt = box.gameObject.AddComponent<Conveyor>();
            belt.speed = 20; belt.visualSpeedScalar = 0.1f;
            crate = Box("Crate", new Vector3(0, 0.5f, 0), Vector3.one).gameObject.AddComponent<Rigidbody>();
            // A CharacterController named "Player" is placed off the crate's path. The test checks
            // that its presence causes no exceptions.
            Add<CharacterController>("Player", "Player", new Vector3(5, 1, 5));
        });
        Host.Run(1);
        Assert.DoesNotContain(Host.Log, e => e.type == LogType.Exception);
        // After 1 s, the texture offset x is −2, matching speed 20 × visualSpeedScalar 0.1 × 1 s,
        // negated.
        Assert.Equal(-2f, belt.GetComponent<Renderer>().material.mainTextureOffset.x, 0.001f);
        // The crate is carried more than 1 unit along x, with no drift in z and no change in
        // height.
        Assert.True(crate.position.x > 1);
        Assert.Equal(0f, crate.position.z, 0.001f);
        Assert.Equal(0.5f, crate.position.y, 0.001f);
    }

    // A sliding door 2 ahead of the player and the camera, with its sounds.
    static DoorMovement Door(System.Action<DoorMovement> set = null)
    {
        DoorMovement d = null;
        Start(() =>
        {
            // Controller() supplies the scene's game controller, which the door reads through d.gc
            // in later tests.
            Controller();
            var cam = MainCamera(new Vector3(0, 1, -2));
            var box = Box("Door", new Vector3(0, 1, 0), new Vector3(2, 2, 0.2f));
            box.gameObject.AddComponent<AudioSource>();
            d = box.gameObject.AddComponent<DoorMovement>();
            d.player = Player(new Vector3(0, 1, -2)).transform; d.mainCamera = cam;
            d.doorOpenSound = Clip("open"); d.doorCloseSound = Clip("close"); d.Inactive = Clip("inactive"); d.DoorBreaking = Clip("break");
            set?.Invoke(d);
        });
        // One step runs the door's setup before the caller starts asserting.
        Host.Step();
        return d;
    }

    /// <summary>
    /// Counts how many recorded plays used the given clip, so a test can check a sound played an
    /// exact number of times.
    /// </summary>
    static int Count(AudioClip clip) => Host.Played.Count(p => p.clip == clip);

    static void Opens(DoorMovement d, bool opens = true)
    {
        // After 1.1 s the door has finished moving. An open door sits at x 0.349 and a shut one at
        // 0.
        Host.Run(1.1f);
        Assert.Equal(opens ? 0.349f : 0f, d.transform.position.x, 0.001f);
    }

    [Fact]
    public void SlidingDoor()
    {
        // Requiring 2 notebooks keeps the door locked while the game controller has fewer.
        var d = Door(x => x.OpenAtNotebooks = 2);
        Assert.Contains("E: Locked", Host.GuiTexts);
        Host.Tap(KeyCode.E);
        // Pressing E on a locked door plays the Inactive clip once and leaves the door shut.
        Assert.Equal(1, Count(d.Inactive));
        Opens(d, false);
        d.gc.notebooks = 2;
        Host.Step();
        Assert.Contains("E: Open", Host.GuiTexts);
        Host.Tap(KeyCode.E);
        Opens(d);
        Assert.Equal(1, Count(d.doorOpenSound));
        // Moving the player 8 units further away closes the open door and plays the close clip
        // once.
        d.player.position = new Vector3(0, 1, -10);
        Opens(d, false);
        Assert.Equal(1, Count(d.doorCloseSound));
        d.player.position = new Vector3(0, 1, -2);
        // While LockedFor is positive, E is refused with the Inactive clip again, bringing its
        // count to 2.
        d.LockedFor = 5;
        Host.Tap(KeyCode.E);
        Assert.Equal(2, Count(d.Inactive));
        Opens(d, false);
        d.LockedFor = 0;
        // Item slot 0 is set to 8. A right mouse click then empties the slot, and afterwards E
        // opens the door.
        d.gc.item[0] = 8;
        Host.MouseDown(1);
        Host.Step();
        Assert.Equal(0, d.gc.item[0]);
        Host.Tap(KeyCode.E);
        Opens(d);
        // The open clip count is still 1 after this second opening.
        Assert.Equal(1, Count(d.doorOpenSound));
    }

    [Fact]
    public void DoorKeysLocksAndCharacters()
    {
        // A door in a scene without a GameControllerScript logs this error.
        Start(() => Add<DoorMovement>("Door"));
        Host.Step();
        Assert.True(Host.Logged(LogType.Error, "GameControllerScript not found in the scene."));
        var d = Door(x => x.RequiredKey = true);
        Assert.Contains("E: Need Key", Host.GuiTexts);
        Host.Tap(KeyCode.E);
        Opens(d, false);
        // With 3 in item slot 0, the required key is satisfied and the prompt changes to "E:
        // Open".
        d.gc.item[0] = 3;
        Host.Step();
        Assert.Contains("E: Open", Host.GuiTexts);
        Host.Tap(KeyCode.E);
        Opens(d);

        // With TutorialKey also set, the value 3 in slot 0 no longer opens the door, but 41 does.
        d = Door(x => { x.RequiredKey = x.TutorialKey = true; x.gc = Object.FindObjectOfType<GameControllerScript>(); x.gc.item[0] = 3; });
        Host.Tap(KeyCode.E);
        Opens(d, false);
        d.gc.item[0] = 41;
        Host.Tap(KeyCode.E);
        Opens(d);

        d = Door(x => x.npcActivationDistance = 3);
        // An NPC-tagged object 2.6 from the door, inside npcActivationDistance 3, opens it without
        // any key press.
        Host.Build(() => Box("Kid", new Vector3(0, 1, 2.6f), Vector3.one * 0.2f, "NPC"));
        Opens(d);

        DoorScript lockDoor = null;
        d = Door(x => { x.isPrincipals = x.NotebookRequirements = true; x.door = lockDoor = Add<DoorScript>("Office"); lockDoor.lockTime = 3; });
        // A principal's door copies the office DoorScript's lockTime of 3 into LockedFor.
        Assert.Equal(lockDoor.lockTime, d.LockedFor, 0.03f);
        Assert.Contains("E: Locked", Host.GuiTexts);
        Host.Tap(KeyCode.E);
        Assert.True(Count(d.Inactive) > 0);
        Opens(d, false);
        // Opens took 1.1 s and Run adds 2 s, so the 3 s lock has run out and E now opens the door.
        Host.Run(2);
        Host.Tap(KeyCode.E);
        Opens(d);
        // With FinalChase set as well, the principal's door stays shut on E.
        d = Door(x => { x.isPrincipals = x.NotebookRequirements = x.FinalChase = true; x.door = Add<DoorScript>("Office"); });
        Host.Tap(KeyCode.E);
        Opens(d, false);

        // Silinda at the pivot opens it once; the end of her stall at an open door doesn't push it further.
        d = Door();
        Host.Build(() => Box("Silinda", Vector3.up, Vector3.one * 0.1f));
        Host.Tap(KeyCode.E);
        Opens(d);
        d = Door();
        Host.Tap(KeyCode.E);
        Opens(d);
        // This Silinda carries a NavMeshAgent and starts 3 units to the side. Ten seconds later
        // the already open door is still exactly at 0.349.
        Host.Build(() => Box("Silinda", new Vector3(3, 1, 0), Vector3.one * 0.2f).gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>());
        Host.Run(10);
        Opens(d);

        foreach (var (name, clip) in new[] { ("Baldi", "inactive"), ("Silinda", "break") })
        {
            // Each pass builds a door with 20 notebooks and difficulty 1, then puts a kinematic
            // trigger body named after a character against it.
            d = Door(x => { x.gc = Object.FindObjectOfType<GameControllerScript>(); x.gc.notebooks = 20; x.gc.difficulty = 1; });
            Host.Build(() => { var b = Box(name, new Vector3(0, 1, 0.5f), Vector3.one); b.isTrigger = true; b.gameObject.AddComponent<Rigidbody>().isKinematic = true; });
            Host.Step();
            // Baldi plays the inactive clip once and Silinda plays the break clip once. Both times
            // the door object is destroyed within 4.1 s.
            Assert.Equal(1, Host.Played.Count(p => p.clip.name == clip));
            Host.Run(4.1f);
            Assert.False(d);
        }
    }

    [Fact]
    public void SlideDoorWithoutLocks()
    {
        DoorMovementUpDown d = null;
        var open = Clip("open"); var close = Clip("close");
        Start(() =>
        {
            var box = Box("Door", new Vector3(0, 1, 0), new Vector3(2, 2, 0.2f));
            box.gameObject.AddComponent<AudioSource>();
            d = box.gameObject.AddComponent<DoorMovementUpDown>();
            d.player = Player(new Vector3(0, 1, -2)).transform;
            d.mainCamera = MainCamera(new Vector3(0, 1, -2));
            d.doorOpenSound = open; d.doorCloseSound = close;
        });
        Host.Tap(KeyCode.E);
        Host.Run(2);
        // This door slides along z instead of x, by the same 0.349. It needs no key, notebook or
        // game controller.
        Assert.Equal(0.349f, d.transform.position.z, 0.001f);
        Assert.True(Host.PlayedClip(open));
        d.player.position = new Vector3(0, 1, -10);
        Host.Run(1.1f);
        Assert.Equal(0f, d.transform.position.z, 0.001f);
        Assert.True(Host.PlayedClip(close));
        // From 8 units away, E leaves the door shut.
        Host.Tap(KeyCode.E);
        Host.Run(1.1f);
        Assert.Equal(0f, d.transform.position.z, 0.001f);
        // An NPC-tagged object 1.5 ahead opens it on its own.
        Host.Build(() => Box("Kid", new Vector3(0, 1, 1.5f), Vector3.one * 0.2f, "NPC"));
        Host.Run(1.1f);
        Assert.Equal(0.349f, d.transform.position.z, 0.001f);
    }

    [Fact]
    public void ElevatorDoor()
    {
        Animator anim = null, other = null; Transform player = null;
        Start(() =>
        {
            player = Player(new Vector3(0, 1, -4)).transform;
            MainCamera(new Vector3(0, 1, -4));
            // Two elevators are built, at x 2.5 and then at x 0. When the loop ends, anim belongs
            // to the one at x 0, directly in front of the player, and other to the one at x 2.5.
            foreach (float x in new[] { 2.5f, 0 })
            {
                var door = Add<El_DoorScript>("Elevator", position: new Vector3(x, 1, 0));
                door.player = player;
                other = anim;
                door.doorAnimator = anim = door.gameObject.AddComponent<Animator>();
                Box("EL_Door", new Vector3(x, 1, 0), new Vector3(2, 2, 0.2f)).transform.SetParent(door.transform);
            }
        });
        Host.Tap(KeyCode.E);
        // E triggers "Open" only on the door in front of the player. The other animator logs
        // nothing.
        Assert.Equal(new[] { "Open" }, Host.AnimatorLog(anim));
        Assert.Empty(Host.AnimatorLog(other));
        Host.Run(1.9f);
        Assert.Single(Host.AnimatorLog(anim));
        Host.Run(0.1f);
        // The door closes on its own after 2 s: there is one entry at 1.9 s and "Close" follows by
        // 2.0 s.
        Assert.Equal(new[] { "Open", "Close" }, Host.AnimatorLog(anim));
        player.position = new Vector3(0, 1, -6);
        Host.Tap(KeyCode.E);
        // From z −6, E triggers nothing new.
        Assert.Equal(2, Host.AnimatorLog(anim).Count);
        Host.Build(() => Obj("Kid", "NPC", new Vector3(6.5f, 1, 0)));
        Host.Step();
        // An NPC-tagged object appearing at x 6.5 makes the door in front of the player log "Open"
        // again.
        Assert.Equal("Open", Host.AnimatorLog(anim).Last());
        // An elevator with an NPC present but no animator logs this error.
        Start(() => { Add<El_DoorScript>("Elevator"); Obj("Kid", "NPC"); });
        Host.Step();
        Assert.True(Host.Logged(LogType.Error, "Door Animator not assigned."));
    }

    [Fact]
    public void Detention()
    {
        DoorScript door = null; Text text = null;
        Start(() =>
        {
            door = Add<DoorScript>("Door");
            door.lockTime = 3.2f;
            text = Ui<Text>("DetentionText");
            text.gameObject.AddComponent<DetentionTextScript>().door = door;
        });
        Host.Step();
        // With lockTime 3.2 the text shows 4 seconds, and 1 s later, at 2.2, it shows 3. Whole
        // seconds are rounded up.
        Assert.Equal(" \n4 seconds ", text.text);
        Host.Run(1);
        Assert.Equal(" \n3 seconds ", text.text);
        Host.Run(2.2f);
        Assert.Equal(0f, door.lockTime);
        // After 2.2 s more, lockTime stops at exactly 0 and the text is cleared.
        Assert.Equal("", text.text);
    }

    [Fact]
    public void Tilt()
    {
        TiltAnimation tilt = null;
        Start(() =>
        {
            tilt = Add<TiltAnimation>("Desk", position: new Vector3(0, 0, 9));
            tilt.player = Player().gameObject;
            tilt.tiltCurve = AnimationCurve.Linear(0, 0, 1, 1);
        });
        // From 9 units away, E leaves the desk unrotated.
        Host.Tap(KeyCode.E);
        Host.Step(5);
        Assert.Equal(Quaternion.identity, tilt.transform.rotation);
        tilt.player.transform.position = new Vector3(0, 0, 2);
        Host.Tap(KeyCode.E);
        float most = 0;
        // The peak tilt angle is tracked over 100 frames, about 2 s, and must match the angle of
        // Euler(−30, 0, 30).
        for (int i = 0; i < 100; i++) { Host.Step(); most = Mathf.Max(most, Quaternion.Angle(Quaternion.identity, tilt.transform.rotation)); }
        Assert.Equal(Quaternion.Angle(Quaternion.identity, Quaternion.Euler(-30, 0, 30)), most, 0.1f);
        Assert.False(tilt.transform.rotation == Quaternion.identity);
        Host.Run(1.3f);
        // The desk is still tilted after those frames, and it is back to identity 1.3 s later.
        Assert.True(tilt.transform.rotation == Quaternion.identity);
    }
}
