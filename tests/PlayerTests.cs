using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class PlayerTests
{
    // "Player" on a floor, walked by PlayerPhysicsScript, which ActivatePlayerHeightControl turns on at 0.5 s.
    static PlayerScript Walker()
    {
        PlayerScript ps = null;
        Start(() =>
        {
            Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
            ps = Player(new Vector3(0, 1, 0));
            ps.GetComponent<Rigidbody>().isKinematic = false;
            ps.gameObject.AddComponent<PlayerPhysicsScript>().enabled = false;
            Add<ActivatePlayerHeightControl>("HeightControl");
            Ui<InputField>("SpeedInputField");
            Ui<Button>("ApplySpeedButton");
        });
        Host.Run(0.6f);
        return ps;
    }

    [Fact]
    public void P1_Walking()
    {
        var ps = Walker();
        var pp = ps.GetComponent<PlayerPhysicsScript>();
        Assert.True(pp.enabled);
        Host.Press(KeyCode.W);
        Host.Step(5);
        float z = ps.transform.position.z;
        Host.Run(1);
        Assert.Equal(20f, ps.playerSpeed, 0.5f);
        Assert.True(ps.transform.position.z > z + 15);
        Host.Press(KeyCode.LeftControl);
        Host.Run(2);
        Assert.Equal(5f, ps.walkSpeed);
        Assert.Equal(5f, ps.playerSpeed, 0.5f);
        Assert.Equal(0.5f, ps.transform.localScale.y, 0.02f);
        Host.Release(KeyCode.LeftControl); Host.Release(KeyCode.W);
        Host.Run(2);
        Assert.Equal(1f, ps.transform.localScale.y, 0.02f);
        ps.stamina = 100;
        Host.Tap(KeyCode.Space);
        Host.Step(5);
        Assert.True(ps.transform.position.y > 1.5f);
        Assert.InRange(ps.stamina, 80f, 82f);
        Assert.True(Host.RunUntil(() => ps.transform.position.y < 1.01f, 30));
        Host.Step();
        float s = ps.stamina;
        Host.Tap(KeyCode.Space);
        Host.Step(5);
        Assert.True(ps.transform.position.y > 1.5f);
        Assert.True(ps.stamina >= s);
        Host.Type("SpeedInputField", "5");
        Assert.True(Host.Click("ApplySpeedButton"));
        Assert.Equal(5f, pp.AddSpeed);
        Host.Type("SpeedInputField", "abc");
        Host.Click("ApplySpeedButton");
        Assert.True(Host.Logged(LogType.Warning, "Invalid input"));
    }

    [Fact]
    public void P2_CrouchAndStamina()
    {
        PlayerScript ps = null;
        Start(() => { ps = Player(); ps.stamina = 50; Add<PlayerHeightControlScript>("HeightControl"); });
        Host.Press(KeyCode.LeftControl);
        Host.Run(2);
        Assert.Equal(0.5f, ps.transform.localScale.y, 0.01f);
        Assert.Equal(54f, ps.stamina, 0.1f);
        Host.Release(KeyCode.LeftControl);
        Host.Run(2);
        Assert.Equal(1f, ps.transform.localScale.y, 0.01f);
        Host.Press(KeyCode.W);
        Host.Run(1);
        Assert.Equal(50f, ps.stamina, 0.1f);
        ps.stamina = 1;
        Host.Run(1);
        Assert.Equal(0f, ps.stamina);
    }

    [Fact]
    public void P3_MouseLookAndSpeed()
    {
        var ps = Walker();
        ps.mouseSensitivity = 2;
        Host.MouseAxes(10, 0);
        Host.Step();
        Assert.Equal(20f, ps.transform.eulerAngles.y, 0.01f);
        Host.Press(KeyCode.W);
        Host.Run(1);
        Assert.Equal(20f, ps.playerSpeed, 0.5f);
        Host.Release(KeyCode.W);
        Host.Run(1);
        Assert.Equal(0f, ps.playerSpeed, 0.5f);
        ps.NumberPad = 1;
        Host.MouseAxes(10, 0);
        Host.Step();
        Assert.Equal(20f, ps.transform.eulerAngles.y, 0.01f);
        ps.NumberPad = 0;
        Host.Build(() => Box("Baldi", ps.transform.position + Vector3.forward, Vector3.one * 2).isTrigger = true);
        Host.Step();
        Assert.True(ps.gameOver);
        Host.MouseAxes(10, 0);
        Host.Step();
        Assert.Equal(20f, ps.transform.eulerAngles.y, 0.01f);
    }

    // A player whose pivot is 0.5 above the floor, with a falling body.
    static PlayerScript Jumper()
    {
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        var ps = Player(new Vector3(0, 0.5f, 0));
        ps.GetComponent<CharacterController>().height = 1;
        ps.GetComponent<Rigidbody>().isKinematic = false;
        return ps;
    }

    [Fact]
    public void P4_Jumps()
    {
        PlayerScript ps = null;
        Start(() => { ps = Jumper(); ps.gameObject.AddComponent<JumpScript>(); });
        var rb = ps.GetComponent<Rigidbody>();
        Host.Press(KeyCode.Space);
        Host.Run(0.5f);
        Assert.Contains("▲ 0.50s", Host.GuiTexts);
        Assert.DoesNotContain("Max Hold Time", Host.GuiTexts);
        Host.Release(KeyCode.Space);
        Host.Step(2);
        Assert.Equal(130f, rb.velocity.y, 2f);
        Assert.Equal(90f, ps.stamina, 0.01f);
        Assert.True(Host.RunUntil(() => ps.transform.position.y < 0.51f, 60));
        Host.Press(KeyCode.Space);
        Host.Run(1.2f);
        Assert.Contains("Max Hold Time", Host.GuiTexts);
        Host.Release(KeyCode.Space);
        Host.Step(2);
        Assert.Equal(255f, rb.velocity.y, 3f);
        Assert.Equal(70f, ps.stamina, 0.01f);

        Start(() => { ps = Jumper(); Add<PlayerController>("Controller").groundLayer = 1; });
        rb = ps.GetComponent<Rigidbody>();
        Host.Tap(KeyCode.Space);
        Assert.Equal(10f, rb.velocity.y, 0.5f);
        Host.Run(0.3f);
        float vy = rb.velocity.y;
        Host.Tap(KeyCode.Space);
        Assert.True(rb.velocity.y < vy);
    }
}
