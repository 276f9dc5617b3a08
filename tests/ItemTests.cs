/*
 * Tests the item systems: the three-slot inventory, pickups, the trash bin, belt storage, a
 * separate five-slot hotbar, the thinning of pickups and notebooks at spawn time, and held items
 * such as the staff, sprays, dust, throwables and the fountain. Each test passes a setup lambda to
 * Start, steps one frame so the scene's scripts initialise, then drives input through Host and
 * checks component fields. World fills the static gc, ps and cam fields. Aim reads cam, so it only
 * works after World has run in the current scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static TestScene;
using Object = UnityEngine.Object;

public class ItemTests
{
    /// <summary>
    /// Shared by World, Aim and the tests. Each World call overwrites them, so a test that reads
    /// them must build its scene through World or assign them itself, as Inventory does with gc.
    /// </summary>
    static GameControllerScript gc;
    static PlayerScript ps;
    static Camera cam;

    // Controller, player at the origin and the main camera on it, looking along +z.
    static void World()
    {
        gc = Controller();
        ps = Player();
        cam = MainCamera();
        // Parenting the camera to the player makes it follow the player's position. Staff reads
        // the player's z after a teleport that is aimed from this camera.
        cam.transform.SetParent(ps.transform);
    }

    /// <summary>
    /// Projects the world point through the current camera and puts the mouse on it. The next E
    /// press then targets whatever lies under that point.
    /// </summary>
    static void Aim(Vector3 p) => Host.MoveMouse(cam.WorldToScreenPoint(p));
    /// <summary>
    /// Press and release each get their own frame, so a script that polls the button every frame
    /// sees the down and the up separately.
    /// </summary>
    static void Click(int button) { Host.MouseDown(button); Host.Step(); Host.MouseUp(button); Host.Step(); }
    static void Many(string name, int n, string tag = "Untagged") { for (int i = 0; i < n; i++) Obj(name, tag); }
    /// <summary>
    /// FindObjectsOfType skips inactive objects by default, so deactivated objects and objects
    /// already destroyed at an earlier frame end drop out of the count.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    /// <summary>
    /// The whole 4×4 texture with a centred pivot. The texture name survives as
    /// sprite.texture.name, which Staff compares against.
    /// </summary>
    static Sprite Spr(string name) => Sprite.Create(Tex(name), new Rect(0, 0, 4, 4), Vector2.one / 2);

    [Fact]
    public void Inventory()
    {
        Start(() => gc = Controller());
        Host.Step();
        // CollectItem fills the first empty slot and returns true. Id 4 goes to slot 0 and id 9 to
        // slot 1, while slot 2 keeps 0, the empty marker.
        Assert.True(gc.CollectItem(4));
        Assert.True(gc.CollectItem(9));
        Assert.Equal(new[] { 4, 9, 0 }, gc.item);
        // A slot's image is itemTextures indexed by the item id it holds.
        Assert.Same(gc.itemTextures[9], gc.itemSlot[1].texture);
        Assert.False(gc.IsInventoryFull());
        // Number keys are 1-based and itemSelected is 0-based, so Alpha2 selects slot 1. The hand
        // then shows that item's texture.
        Host.Tap(KeyCode.Alpha2);
        Assert.Equal(1, gc.itemSelected);
        Assert.Same(gc.itemTextures[9], gc.Hand.texture);
        // Only the selected slot 1 is cleared, and its image falls back to itemTextures[0]. Slot 0
        // keeps id 4.
        gc.ResetItem();
        Assert.Equal(new[] { 4, 0, 0 }, gc.item);
        Assert.Same(gc.itemTextures[0], gc.itemSlot[1].texture);
        // Selection wraps at both ends. Scrolling up from 1 gives 0, up again gives 2, and down
        // from 2 gives 0 again.
        Host.Scroll(1); Host.Step();
        Assert.Equal(0, gc.itemSelected);
        Host.Scroll(1); Host.Step();
        Assert.Equal(2, gc.itemSelected);
        Host.Scroll(-1); Host.Step();
        Assert.Equal(0, gc.itemSelected);
        // There is no fourth slot, so Alpha4 leaves the selection unchanged.
        Host.Tap(KeyCode.Alpha4);
        Assert.Equal(0, gc.itemSelected);
        Assert.True(gc.CollectItem(5) && gc.CollectItem(6));
        Assert.True(gc.IsInventoryFull());
        // Once all three slots are non-zero, CollectItem refuses the item and leaves the array as
        // it was.
        Assert.False(gc.CollectItem(7));
        Assert.Equal(new[] { 4, 5, 6 }, gc.item);
        // While paused, number keys do not change the selection.
        gc.gamePaused = true;
        Host.Tap(KeyCode.Alpha3);
        Assert.Equal(0, gc.itemSelected);
    }

    [Fact]
    public void Pickups()
    {
        // The build lambda captures these locals so the reloaded "Again" scene can refresh them.
        Transform bsoda = null, far = null, bin = null, belt = null; GameObject off = null;
        Action build = () =>
        {
            World();
            // The BSODA box sits straight ahead at distance 5, the far box at about 12.2
            // (√(4+144)), and the bin and belt boxes sit two units to each side.
            bsoda = Box("Pickup_BSODA", new Vector3(0, 0, 5), Vector3.one, "Item").transform;
            far = Box("Pickup_Quarter", new Vector3(-2, 0, 12), Vector3.one, "Item").transform;
            bin = Box("BinItem", new Vector3(2, 0, 5), Vector3.one).transform;
            belt = Box("Belt", new Vector3(-2, 0, 5), Vector3.one).transform;
            off = Box("Pickup_Key", new Vector3(0, 0, 20), Vector3.one, "Item").gameObject;
            // This box starts inactive, and the check after the first frame shows the pickup
            // script leaves it that way.
            off.SetActive(false);
            var pick = Add<PickupScript>("Pickups");
            pick.gc = gc; pick.player = ps.transform; pick.Screen = Obj("Screen");
        };
        // With GiveBSODA set to 1, the first frame puts id 4 in slot 0 and resets the pref to 0.
        // The grant therefore happens only once.
        Start(() => { PlayerPrefs.SetInt("GiveBSODA", 1); build(); });
        Host.Step();
        Assert.False(off.activeSelf);
        Assert.Equal(new[] { 4, 0, 0 }, gc.item);
        Assert.Equal(0, PlayerPrefs.GetInt("GiveBSODA"));
        Aim(bsoda.position); Host.Tap(KeyCode.E);
        Assert.Equal(new[] { 4, 4, 0 }, gc.item);
        // A taken pickup is moved far out of the level instead of being destroyed, so the
        // reference stays usable.
        Assert.Equal(new Vector3(50000f, -1000f, -50000f), bsoda.position);
        // The box at about 12.2 units is not taken: slot 2 stays 0 and the box does not move.
        Aim(far.position); Host.Tap(KeyCode.E);
        Assert.Equal(0, gc.item[2]);
        Assert.Equal(new Vector3(-2, 0, 12), far.position);
        // The belt pickup adds no inventory item. It sets the "Belt" pref to 1 and is moved away
        // like the other pickups.
        Aim(belt.position); Host.Tap(KeyCode.E);
        Assert.Equal(1, PlayerPrefs.GetInt("Belt"));
        Assert.Equal(new Vector3(50000f, -1000f, -50000f), belt.position);

        // The rebuilt scene runs with GiveBSODA already at 0, so the inventory starts empty.
        Host.Register("Again", build);
        Host.Load("Again");
        Host.Step();
        Assert.Equal(new[] { 0, 0, 0 }, gc.item);
        Aim(bin.position); Host.Tap(KeyCode.E);
        // The bin gives a random item, so only membership in this set of ids can be checked.
        Assert.Contains(gc.item[0], new[] { 1, 4, 5, 8, 9, 11 });
        // After these two calls all three slots are filled. A full inventory leaves the BSODA
        // pickup in place at (0,0,5).
        gc.CollectItem(1); gc.CollectItem(1);
        Aim(bsoda.position); Host.Tap(KeyCode.E);
        Assert.Equal(new Vector3(0, 0, 5), bsoda.position);
    }

    [Fact]
    public void TrashBin()
    {
        BinScript bin = null;
        // Separate clips let PlayedClip tell a deposit from a retrieval.
        AudioClip put = Clip("put"), take = Clip("take");
        Start(() =>
        {
            World();
            bin = Box("Bin", new Vector3(0, 0, 5), Vector3.one).gameObject.AddComponent<BinScript>();
            bin.gc = gc; bin.player = ps.transform; bin.interactAudio = put; bin.retrieveAudio = take;
        });
        Host.Step();
        // Right click with id 12 selected appends it to the end of storage and empties the slot.
        // The bin is straight ahead at z 5, so no Aim is needed.
        gc.CollectItem(12);
        Click(1);
        Assert.Equal(12, bin.storage.Last());
        Assert.Equal(0, gc.item[0]);
        Assert.True(Host.PlayedClip(put));
        // E takes storage[0], the oldest entry, into the empty slot and shrinks storage by one.
        int oldest = bin.storage[0], count = bin.storage.Count;
        Host.Tap(KeyCode.E);
        Assert.Equal(oldest, gc.item[0]);
        Assert.Equal(count - 1, bin.storage.Count);
        Assert.True(Host.PlayedClip(take));
        // Slot 0 already holds the retrieved item, so two more collects fill the inventory. The
        // next E must log and leave storage unchanged.
        gc.CollectItem(1); gc.CollectItem(1); count = bin.storage.Count;
        Host.Tap(KeyCode.E);
        Assert.True(Host.Logged(LogType.Log, "Inventory is full. Cannot retrieve item."));
        Assert.Equal(count, bin.storage.Count);
    }

    static BeltMenu Belt()
    {
        var belt = Add<BeltMenu>("BeltMenu");
        belt.beltUI = Ui<Image>("BeltUI").gameObject;
        // Thirteen slot buttons, parented under beltUI, match the BeltItem0..BeltItem12 prefs that
        // BeltStorage reads.
        belt.beltButtons = new Button[13];
        for (int i = 0; i < belt.beltButtons.Length; i++)
        {
            var img = Ui<Image>("BeltSlot" + i);
            img.transform.SetParent(belt.beltUI.transform);
            belt.beltButtons[i] = img.gameObject.AddComponent<Button>();
        }
        // A texture named "blank" marks an empty belt slot in the assertions.
        belt.blankTexture = Tex("blank");
        belt.statusText = Ui<Text>("Status");
        return belt;
    }

    [Fact]
    public void BeltStorage()
    {
        BeltMenu belt = null;
        Start(() => { gc = Controller(); belt = Belt(); });
        Host.Step();
        Assert.False(belt.beltUI.activeSelf);
        gc.CollectItem(4);
        // With the menu closed, middle click does not move the item to the belt.
        Click(2);
        Assert.Equal(4, gc.item[0]);
        gc.ResetItem(); gc.CollectItem(17);
        // Holding LeftAlt opens the menu and pauses the game. Middle click then moves the selected
        // id 17 into belt slot 0 and marks the status as changed.
        Host.Press(KeyCode.LeftAlt); Host.Step();
        Assert.True(belt.beltUI.activeSelf);
        Assert.True(gc.gamePaused);
        Click(2);
        Assert.Equal(0, gc.item[0]);
        Assert.Equal("item17", belt.beltButtons[0].image.sprite.texture.name);
        Assert.Equal("Contains changes", belt.statusText.text);
        // Clicking a belt slot puts its item back into the inventory and blanks the slot.
        Assert.True(Host.Click("BeltSlot0"));
        Assert.Equal(17, gc.item[0]);
        Assert.Equal("blank", belt.beltButtons[0].image.sprite.texture.name);
        Click(2);
        // F saves every slot. BeltItem12 reads 0 rather than the -1 fallback, so empty slots are
        // written too.
        Host.Tap(KeyCode.F);
        Assert.Equal(17, PlayerPrefs.GetInt("BeltItem0"));
        Assert.Equal(0, PlayerPrefs.GetInt("BeltItem12", -1));
        Assert.Equal("Saved", belt.statusText.text);
        // Releasing Alt closes the menu and unpauses, so the menu stays open only while Alt is
        // held.
        Host.Release(KeyCode.LeftAlt); Host.Step();
        Assert.False(belt.beltUI.activeSelf);
        Assert.False(gc.gamePaused);

        // Reloading rebuilds the scene through the same lambda. Slot 0's image then comes back
        // from the saved prefs, and clicking it restores id 17.
        Host.Load("Test");
        Host.Step();
        Assert.Equal("item17", belt.beltButtons[0].image.sprite.texture.name);
        Host.Press(KeyCode.LeftAlt); Host.Step();
        Assert.True(Host.Click("BeltSlot0"));
        Assert.Equal(new[] { 17, 0, 0 }, gc.item);
    }

    [Fact]
    public void Hotbar()
    {
        SPlayerInventory inv = null;
        Start(() =>
        {
            inv = Add<SPlayerInventory>("Inventory");
            inv.inventorySlots = Enumerable.Range(0, 5).Select(i => Ui<RawImage>("HSlot" + i)).ToArray();
            inv.itemTextures = new Texture[] { Tex("Bsoda"), Tex("Key") };
        });
        Host.Step();
        // Items are matched to itemTextures by texture name. "Nope" matches none, so slot 1 stays
        // without a texture.
        inv.AddItem("Key");
        inv.AddItem("Nope");
        Assert.Equal("Key", inv.inventorySlots[0].texture.name);
        Assert.Null(inv.inventorySlots[1].texture);
        Host.Tap(KeyCode.Alpha2);
        Assert.Equal(1, inv.selectedSlot);
        Assert.Equal(inv.highlightedColor, inv.inventorySlots[1].color);
        var hc = inv.highlightedColor; // shown colours clamp at 1, so one channel must be below it
        Assert.True(hc.r < 1f || hc.g < 1f || hc.b < 1f);
        // Only the selected slot is tinted, and the others are reset to white.
        Assert.Equal(Color.white, inv.inventorySlots[0].color);
        // The two loops only fit an index that stops at the ends. Going up: 1→0→0→0. Going down:
        // 0→1→2→3→4→4→4. Wrapping would have left 3 after the first loop.
        for (int i = 0; i < 3; i++) { Host.Scroll(1); Host.Step(); }
        Assert.Equal(0, inv.selectedSlot);
        for (int i = 0; i < 6; i++) { Host.Scroll(-1); Host.Step(); }
        Assert.Equal(4, inv.selectedSlot);
    }

    [Fact]
    public void ThinningAtStart()
    {
        Start(() =>
        {
            // Starting counts: 230 cookies, one key, one Albert part, three teleporters and eight
            // conveyor spawns.
            Many("Pickup_Cookie", 230); Many("Pickup_Key", 1); Many("Pickup_AlbertParts", 1);
            Many("Teleporter", 3); Many("ConveyorBeltSpawn", 8);
            Add<PickupManager>("PickupManager");
        });
        Host.Step();
        int kept = Count("Pickup_Cookie");
        // The kept count is random within 100..200, and the log line must report it exactly.
        Assert.InRange(kept, 100, 200);
        Assert.True(Host.Logged(LogType.Log, "Remaining pickups: " + kept));
        Assert.Equal(1, Count("Pickup_Key"));
        Assert.Equal(1, Count("Pickup_AlbertParts"));
        // Single items survive, teleporters drop from 3 to 1, and conveyor spawns end between 1
        // and 5.
        Assert.Equal(1, Count("Teleporter"));
        Assert.InRange(Count("ConveyorBeltSpawn"), 1, 5);

        // Each Start replaces the scene. 25 notebooks come down to 18, and 20 art notebooks come
        // down to 13.
        Start(() => { Many("Notebook", 25, "Notebook"); Add<NotebookManager>("M"); });
        Host.Step();
        Assert.Equal(18, Count("Notebook"));
        Start(() => { Many("ART_Notebook", 20, "Notebook"); Add<ArtNotebookManager>("M"); });
        Host.Step();
        Assert.Equal(13, Count("ART_Notebook"));
        // 20 LanguageNB objects come down to 17, while the 25 MatRed objects survive despite
        // sharing the Notebook tag. Removal therefore goes by name, not by tag alone.
        Start(() => { Many("LanguageNB", 20, "Notebook"); Many("MatRed", 25, "Notebook"); Add<LanguageNotebookManager>("M"); });
        Host.Step();
        Assert.Equal(17, Count("LanguageNB"));
        Assert.Equal(20, Count("MatRed"));

        RemovePickUpKeys keys = null;
        Start(() =>
        {
            gc = Controller();
            Obj("Baldi").AddComponent<NavMeshAgent>().gameObject.AddComponent<BaldiScript>();
            Many("Pickup_Key", 4);
            keys = Add<RemovePickUpKeys>("Keys");
            keys.KeyManager = Obj("KeyManager"); keys.LOCKED = Obj("LOCKED");
            keys.NoriGood = Obj("NoriGood"); keys.NoriEvil = Obj("NoriEvil"); keys.FlashArmyLOL = Obj("FlashArmy");
        });
        // After two frames only one key remains. KeyManager stays hidden and LOCKED stays shown
        // until spoop mode starts.
        Host.Step(2);
        Assert.Equal(1, Count("Pickup_Key"));
        Assert.False(keys.KeyManager.activeSelf);
        Assert.True(keys.LOCKED.activeSelf);
        // With 15 notebooks, starting spoop mode swaps the two: KeyManager shows and LOCKED hides.
        gc.notebooks = 15;
        gc.ActivateSpoopMode();
        Host.Step();
        Assert.True(keys.KeyManager.activeSelf);
        Assert.False(keys.LOCKED.activeSelf);
    }

    [Fact]
    public void Staff()
    {
        HandTextureChanger hand = null;
        Start(() =>
        {
            World();
            // The wall is one unit thick, so its front face lies at z 9.5.
            Box("Wall", new Vector3(0, 0, 10), new Vector3(4, 4, 1));
            var tp = Add<TeleportPlayer>("Staff");
            tp.player = ps.gameObject; tp.playerCamera = cam;
            hand = Add<HandTextureChanger>("HandChanger");
            hand.newHandTexture = Spr("staffHand");
            hand.animationTextures = new[] { Spr("f0"), Spr("f1"), Spr("f2") };
        });
        Host.Step();
        // Selecting id 17 swaps the hand to the staff sprite, resizes it to 200×100 and scales it
        // to (4,4,0) within a frame.
        gc.CollectItem(17);
        Host.Step();
        Assert.Equal("staffHand", gc.Hand.texture.name);
        Assert.Equal(new Vector2(200, 100), gc.Hand.rectTransform.sizeDelta);
        Assert.Equal(new Vector3(4, 4, 0), gc.Hand.transform.localScale);
        // Right click starts the animation at frame f0 but does not move the player yet.
        Click(1);
        Assert.Equal("f0", gc.Hand.texture.name);
        Assert.Equal(Vector3.zero, ps.transform.position);
        Host.Run(0.2f);
        // The teleport lands 0.75 short of the wall face: 9.5 − 0.75 = 8.75. By 0.2 s the hand is
        // back to the staff sprite.
        Assert.Equal(9.5f - 0.75f, ps.transform.position.z, 3);
        Assert.Equal("staffHand", gc.Hand.texture.name);
        Host.Run(0.6f);
        // Slot 1 is empty, so the staff is no longer selected and the later click leaves the
        // player at 8.75.
        Host.Tap(KeyCode.Alpha2);
        Click(1);
        Host.Run(0.5f);
        Assert.Equal(8.75f, ps.transform.position.z, 3);
    }

    [Fact]
    public void Sprays()
    {
        BsodaSparyScript prefab = null;
        Start(() =>
        {
            World();
            var holder = Obj("Prefabs");
            // The templates sit under an inactive holder, so they never run themselves.
            // Instantiated copies have no parent, so they are active.
            holder.SetActive(false);
            prefab = Box("Spray", Vector3.zero, Vector3.one * 0.5f).gameObject.AddComponent<BsodaSparyScript>();
            prefab.transform.SetParent(holder.transform);
            prefab.GetComponent<BoxCollider>().isTrigger = true;
            prefab.gameObject.AddComponent<Rigidbody>().useGravity = false;
            prefab.lifeSpan = 0.9f;
            prefab.Sprite = Obj("SpraySprite", parent: prefab.transform);
            prefab.Sprite.SetActive(false);
            gc.bsodaSpray = prefab.gameObject;
            var soda = Obj("Icy", parent: holder.transform).AddComponent<IcySodaScript>();
            soda.gameObject.AddComponent<Rigidbody>();
            soda.speed = 50f; soda.lifeSpan = 0.5f;
            gc.icySoda = soda.gameObject;
            // Baldi's trigger box spans z 50..1050 in front of the player.
            var baldi = Box("Baldi", new Vector3(0, 0, 550), new Vector3(4, 4, 1000));
            baldi.isTrigger = true;
            baldi.gameObject.AddComponent<NavMeshAgent>().gameObject.AddComponent<BaldiScript>();
        });
        Host.Step();
        gc.CollectItem(4);
        // Using id 4 empties the slot and spawns a spray that is handed the controller.
        Click(1);
        Assert.Equal(0, gc.item[0]);
        var spray = Object.FindObjectOfType<BsodaSparyScript>();
        Assert.Same(gc, spray.gc);
        // The spray waits several frames at z 0. After that its sprite is shown and it moves at
        // 120 along z.
        Host.Step(2);
        Assert.Equal(0f, spray.transform.position.z, 3);
        Host.Step(3);
        Assert.True(spray.Sprite.activeSelf);
        Assert.Equal(new Vector3(0, 0, 120), spray.GetComponent<Rigidbody>().velocity);
        float z = spray.transform.position.z;
        Host.Run(0.3f);
        // At 120 per second, 0.3 s moves it 36 units.
        Assert.Equal(z + 36f, spray.transform.position.z, 2);
        Host.Run(0.35f);
        Assert.True(spray && spray.WoodTimer < 5f);
        // The spray is still alive about 0.65 s after spawning and is gone within the next 0.2 s,
        // close to its 0.9 s lifeSpan.
        Assert.True(Host.RunUntil(() => !spray, 0.2f));
        // Even with a 30 s lifeSpan, a spray disappears within 3.5 s.
        prefab.lifeSpan = 30f;
        gc.CollectItem(4);
        Click(1);
        Assert.True(Host.RunUntil(() => !Object.FindObjectOfType<BsodaSparyScript>(), 3.5f));
        // With Staff set, a spray raises Time.timeScale to 7 while it exists and puts it back to 1
        // once it is gone.
        prefab.Staff = 1f;
        gc.CollectItem(4);
        Click(1);
        Assert.Equal(7f, Time.timeScale);
        Assert.True(Host.RunUntil(() => !Object.FindObjectOfType<BsodaSparyScript>(), 1f));
        Assert.Equal(1f, Time.timeScale);

        // Id 10 spawns the icy soda one unit ahead. It stays at z 1 for five frames and is
        // destroyed within 0.4 s, before its 0.5 s lifeSpan ends.
        gc.CollectItem(10);
        Click(1);
        Assert.Equal(0, gc.item[0]);
        var icy = Object.FindObjectOfType<IcySodaScript>();
        Assert.Equal(1f, icy.transform.position.z, 3);
        Host.Step(5);
        Assert.Equal(1f, icy.transform.position.z, 3);
        Host.Run(0.4f);
        Assert.False(icy);

        BiteTheDust dust = null;
        AudioClip loop = Clip("loop");
        Start(() =>
        {
            World();
            dust = Add<BiteTheDust>("Dust");
            dust.gc = gc; dust.loopSound = loop; dust.DespawnTime = 5f;
            dust.audioSource = dust.gameObject.AddComponent<AudioSource>();
            // The sprite template waits below the scene without gravity. Each clone counts under
            // the "(Clone)" name.
            dust.spritePrefab = Add<Rigidbody>("DustSprite", position: new Vector3(0, -100, 0)).gameObject;
            dust.spritePrefab.GetComponent<Rigidbody>().useGravity = false;
        });
        Host.Step();
        gc.CollectItem(32);
        Host.MouseDown(1);
        Host.Run(0.5f);
        // Holding right mouse for 0.5 s produces four to six clones and starts the looping sound.
        Assert.InRange(Count("DustSprite(Clone)"), 4, 6);
        Assert.True(dust.audioSource.isPlaying && dust.audioSource.loop);
        Assert.True(Host.PlayedClip(loop));
        Host.MouseUp(1); Host.Step();
        int n = Count("DustSprite(Clone)");
        Assert.False(dust.audioSource.isPlaying);
        Host.Run(0.3f);
        // Releasing the button stops the sound and further spawning. Existing clones stay, since
        // DespawnTime is 5 s.
        Assert.Equal(n, Count("DustSprite(Clone)"));
    }

    [Fact]
    public void Throwing()
    {
        ThrowableObject near = null, far = null, side = null;
        Start(() =>
        {
            World();
            ThrowableObject Thing(string name, Vector3 p)
            {
                var t = Box(name, p, Vector3.one).gameObject.AddComponent<ThrowableObject>();
                t.gameObject.AddComponent<Rigidbody>().useGravity = false;
                return t;
            }
            far = Thing("FarRock", new Vector3(0, 0, 9));
            side = Thing("SideRock", new Vector3(4, 0, 2));
            // Only the rock at z 5 lies on the camera's line of sight within reach. The far rock
            // is at z 9 and the side rock is off-axis.
            near = Thing("Rock", new Vector3(0, 0, 5));
        });
        Host.Step();
        Host.Tap(KeyCode.E);
        Assert.True(near.isPickedUp);
        Assert.False(far.isPickedUp || side.isPickedUp);
        Assert.Same(cam.transform, near.transform.parent);
        // The held rock is parented to the camera at local offset (0.5,-0.5,1.5). The camera sits
        // at the origin facing +z, so this is also its world position.
        Assert.Equal(new Vector3(0.5f, -0.5f, 1.5f), near.transform.position);
        Host.Tap(KeyCode.Mouse0);
        Assert.False(near.isPickedUp);
        Assert.Equal("AntiProPigObject", near.name);
        // Mouse0 throws the rock: it is released, renamed, and given 35 units per second along the
        // camera's forward axis.
        Assert.Equal(35f, near.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.Equal(new Vector3(0, 0, 9), far.transform.position);
    }

    [Fact]
    public void Fountain()
    {
        AudioClip drink = Clip("drink");
        Start(() =>
        {
            World();
            Box("Fountain", new Vector3(0, 0, 3), Vector3.one).gameObject.AddComponent<FountainScript>().drinkingSound = drink;
        });
        // The prompt appears only after about 0.4 s of looking at the fountain.
        Host.Run(0.4f);
        Assert.Contains("E: Drink", Host.GuiTexts);
        ps.stamina = 50;
        Host.Tap(KeyCode.E);
        // A drink adds 10 stamina, taking it from 50 to 60.
        Assert.Equal(60f, ps.stamina);
        Assert.True(Host.PlayedClip(drink));
        ps.stamina = 85;
        Host.Tap(KeyCode.E);
        // An immediate second press does nothing, but after 0.35 s a press works again and stamina
        // ends at 100.
        Assert.Equal(85f, ps.stamina);
        Host.Run(0.35f);
        Host.Tap(KeyCode.E);
        Assert.Equal(100f, ps.stamina);
        // With the mouse over a point beside the fountain, the prompt clears and E does nothing.
        Aim(new Vector3(3, 0, 3)); Host.Run(0.4f);
        ps.stamina = 50;
        Host.Tap(KeyCode.E);
        Assert.Equal(50f, ps.stamina);
        Assert.DoesNotContain("E: Drink", Host.GuiTexts);
    }
}
