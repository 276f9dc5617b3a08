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
}
