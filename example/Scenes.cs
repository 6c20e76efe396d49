/*
 * Builds the menu and game scenes in code: Register hands Engine one builder per build index, and
 * each builder creates objects, colliders and the game's scripts, setting their serialized fields
 * by name through Add. The game builder places the ground, day-night cycle, weather, item prefabs
 * with scattered copies, tree placers, the hut and the screen overlays, and the player last.
 * Objects that Program reads for its status line are kept in static fields, which are reassigned
 * each time a builder runs. The helpers at the end supply the object, collider, mesh and prefab
 * plumbing that the builders share.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code as Unity would load them from scene files: 0 the menu, 1 the game.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The tree placers get the mask 1 &lt;&lt; 8, that is 256, so only the ground counts for them.
    /// </summary>
    public const int GroundLayer = 8;

    /// <summary>
    /// Assigned by the builders and read by Program.Status; each load runs its builder again and
    /// points these at the new objects.
    /// </summary>
    public static AudioSource Music;
    public static GameObject Axe, GameOver;
    public static Transform Sticks, Wood;
    public static Light FireLight;
    public static Image Frost, Blood;
    public static TMP_Text TimeText;

    public static void Register()
    {
        Engine.Register(0, Menu);
        Engine.Register(1, Game);
    }

    private static void Menu()
    {
        GameObject canvas = Obj("Canvas");
        Slider volume = Obj("Volume", default, canvas).AddComponent<Slider>();
        // Set before the listener is added below, so this starting value does not call
        // VolumeSliderValueChanged.
        volume.value = 0.1f;
        Music = Obj("Music", default, canvas).AddComponent<AudioSource>();

        var menu = Add<MenuCanvasControlls>(canvas, "_volumeSlider", volume, "_source", Music);
        volume.onValueChanged.AddListener(menu.VolumeSliderValueChanged);
        Obj("Play", default, canvas).AddComponent<Button>().onClick.AddListener(menu.PlayBtnClick);
    }

    /// <summary>
    /// The player stands at the origin facing +z, a tree just ahead, sticks and logs at its feet;
    /// the hut lies behind it, its door at z -6 and the furnace against the back wall.
    /// </summary>
    private static void Game()
    {
        // A 200 by 200 slab 1 thick centred at y -0.5, so its top is at y 0, where everything else
        // stands.
        Box(Obj("Ground", new Vector3(0, -0.5f, 0)), new Vector3(200, 1, 200)).gameObject.layer = GroundLayer;
        Obj("Sound").AddComponent<SoundManager>();
        Color night = new(0.05f, 0.05f, 0.15f, 1), day = new(0.6f, 0.7f, 0.8f, 1);
        // With linear keys the ambient value rises from 0 at time 0 to 1 at 0.5 and falls back to
        // 0 at 1; the start time 0.25 evaluates to 0.5.
        Add<DayNightCycle>(Obj("DayNight"), "_startTime", 0.25f,
            "_ambientCurve", new AnimationCurve { keys = new[] { (0f, 0f), (0.5f, 1f), (1f, 0f) } },
            "_environmentGradient", new Gradient { keys = new[] { (0f, night), (0.5f, day), (1f, night) } });
        Add<WeatherSystem>(Obj("Weather"), "_changeInterval", 20f);

        // Built once and marked as prefabs; only their copies enter the scene.
        GameObject stick = Item<StickItem>("Stick", new Vector3(0.1f, 0.1f, 0.6f));
        GameObject wood = Item<WoodItem>("Wood", new Vector3(0.25f, 0.25f, 0.6f));
        Add<LinksContainer>(Obj("Links"), "_itemSticks", new[] { stick.transform }, "_itemWoods", new[] { wood.transform });
        // Turns an item's 0.6 long side from z to lie along x.
        Quaternion alongX = Quaternion.Euler(0, 90, 0);
        // Each copy sits half its height above ground so it rests on the surface: 0.05 for the
        // 0.1-high stick, 0.125 for the 0.25-high wood.
        Object.Instantiate(stick, new Vector3(0, 0.05f, 0.9f), Quaternion.identity);
        Object.Instantiate(stick, new Vector3(-0.9f, 0.05f, 0), alongX);
        Object.Instantiate(wood, new Vector3(0.9f, 0.125f, 0), alongX);
        Object.Instantiate(wood, new Vector3(1.5f, 0.125f, 1.5f), Quaternion.identity);

        GameObject tree = Tree();
        // Each placer gets the ground mask, the tree prefab and a spawn chance: 1 for the one at
        // (0, 0, 2) and 0.5 for the one at (6, 0, 8).
        foreach ((Vector3 at, float chance) in new[] { (new Vector3(0, 0, 2), 1f), (new Vector3(6, 0, 8), 0.5f) })
            Add<TreePlacer>(Obj("TreePlacer", at), "_filter", (LayerMask)(1 << GroundLayer), "_treePrefab", tree, "_spawnChance", chance);

        // Player comes after Screen because its Player script takes GameOver, which Screen
        // assigns; built earlier, it would get the previous build's panel or null.
        Hut();
        Screen();
        Player();
    }

    private static void Player()
    {
        GameObject player = Obj("Player", new Vector3(0, 1, 0));
        // The eye is at 1.6 above the ground: the player at y 1 plus 0.6 for the camera.
        GameObject camera = Obj("Camera", new Vector3(0, 0.6f, 0), player);
        camera.AddComponent<Camera>();
        camera.AddComponent<InteractionCaster>();

        // As a child of the camera, the axe follows the view.
        Axe = Obj("Axe", new Vector3(0.3f, -0.3f, 0.5f), camera);
        var axe = Add<Axe>(Axe, "_damage", 25f, "Sounds", new[] { new AudioClip { name = "chop" } });
        // The swing can damage from 0.1 s to 0.3 s into the clip.
        Axe.AddComponent<Animator>().clips["Attack"] = (0.5f, new (float, Component, string, object)[] { (0.1f, axe, "_canDamage", true), (0.3f, axe, "_canDamage", false) });
        Sticks = Slots("Sticks", camera);
        Wood = Slots("Wood", camera);
        Add<Inventory>(camera, "_axe", Axe, "_sticksParent", Sticks, "_woodParent", Wood);

        Add<FPSController>(player, "StepSounds", new[] { new AudioClip { name = "step" } });
        Add<Player>(player, "_gameOverPanel", GameOver);
    }

    /// <summary>Walls round x -2..2, z -10.5..-6, the door in the front wall, the furnace at the back.</summary>
    private static void Hut()
    {
        GameObject hut = Obj("Hut");
        // The back wall closes z -10.6; the side walls at x ±2.1 run 4.7 long, from -10.6 to -5.9;
        // the two front pieces, 1.3 wide at x ±1.45, cover 0.8 to 2.1 on each side and leave a 1.6
        // gap for the door.
        var walls = new[] {
            (new Vector3(0, 1.5f, -10.6f), new Vector3(4.4f, 3, 0.2f)), (new Vector3(-2.1f, 1.5f, -8.25f), new Vector3(0.2f, 3, 4.7f)),
            (new Vector3(2.1f, 1.5f, -8.25f), new Vector3(0.2f, 3, 4.7f)), (new Vector3(-1.45f, 1.5f, -6), new Vector3(1.3f, 3, 0.2f)),
            (new Vector3(1.45f, 1.5f, -6), new Vector3(1.3f, 3, 0.2f)) };
        foreach ((Vector3 at, Vector3 size) in walls) Box(Obj("Wall", at, hut), size);

        GameObject warmZone = Obj("WarmZone", new Vector3(0, 1.5f, -8.25f), hut);
        // This trigger fills the inside, x -2..2, y 0..3, z -10.5..-6, just within the walls.
        Box(warmZone, new Vector3(4, 3, 4.5f)).isTrigger = true;
        warmZone.AddComponent<WarmZone>();

        // Hinged at its left edge; like an imported model it stands on its local z axis.
        GameObject door = Obj("Door", new Vector3(-0.8f, 0, -6), hut);
        // Rotating -90 about x stands local z upright, so the box's 2-long z side becomes the
        // height, y 0 to 2, and its 0.1 side the thickness.
        door.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        // Shifting the centre 0.8 along x puts the door's left edge at its origin, x -0.8, so it
        // spans the 1.6 gap.
        Box(door, new Vector3(1.6f, 0.1f, 2), new Vector3(0.8f, 0, 1));
        door.AddComponent<HutDoor>();

        // Items held before the hearth fall into the trigger above it, out of the player's reach.
        GameObject furnace = Obj("Furnace", new Vector3(0, 0, -10), hut);
        // A solid hearth 0.6 high, centred at y 0.3 so it stands on the ground.
        Box(Obj("Hearth", default, furnace), new Vector3(1.2f, 0.6f, 1), new Vector3(0, 0.3f, 0));
        // The trigger spans y 0.6 to 1.3, resting on the hearth's top.
        Box(furnace, new Vector3(1.2f, 0.7f, 0.8f), new Vector3(0, 0.95f, -0.1f)).isTrigger = true;
        FireLight = furnace.AddComponent<Light>();
        var fire = Add<Furnace>(furnace, "_light", FireLight, "_fireSource", furnace.AddComponent<AudioSource>(),
            "_firePS", Obj("Fire", default, furnace).AddComponent<ParticleSystem>(), "_smokePS", Obj("Smoke", default, furnace).AddComponent<ParticleSystem>());
        // Assigned directly after Add rather than through it; the fire starts at intensity 1 with
        // fireDuration 300.
        fire.intensity = 1;
        fire.fireDuration = 300;
    }

    private static void Screen()
    {
        GameObject screen = Obj("Screen");
        Frost = Obj("Frost", default, screen).AddComponent<Image>();
        Frost.gameObject.AddComponent<FreezeVignette>();
        Blood = Obj("Blood", default, screen).AddComponent<Image>();
        Blood.gameObject.AddComponent<HPEffects>();
        // Both overlays start fully transparent; Status prints their alpha.
        Frost.color = Blood.color = new Color(1, 1, 1, 0);

        GameOver = Obj("GameOver", default, screen);
        TimeText = Obj("Time", default, GameOver).AddComponent<TMP_Text>();
        var panel = Add<GameOverPanelControlls>(GameOver, "_timeText", TimeText);
        Obj("Restart", default, GameOver).AddComponent<Button>().onClick.AddListener(panel.RestartBtnClick);
        // Hidden last, after its children and script exist; Program reads its activeSelf as game
        // over.
        GameOver.SetActive(false);
    }

    /// <summary>
    /// A trunk that drops wood with two branches that drop sticks, modelled small and upright on z
    /// as the placer expects; scaled 50, the trunk is 0.7 wide and 5 high.
    /// </summary>
    private static GameObject Tree()
    {
        // The mesh is 0.014 wide and 0.1 tall along z; the scale of 50 below makes that 0.7 by 5.
        GameObject trunk = Log("Tree", 0, new Vector3(-0.007f, -0.007f, 0), new Vector3(0.007f, 0.007f, 0.1f), default, null);
        trunk.transform.localScale = Vector3.one * 50;
        // Branches use drop type 1 and the trunk 0. This branch runs 0.03 along +x from local
        // (0.012, 0, 0.07); scaled, that is 1.5 units long at 3.5 up the trunk. The next one
        // points along -x from 0.06, that is 3 up.
        Log("Branch", 1, new Vector3(0, -0.002f, -0.002f), new Vector3(0.03f, 0.002f, 0.002f), new Vector3(0.012f, 0, 0.07f), trunk);
        Log("Branch", 1, new Vector3(-0.03f, -0.002f, -0.002f), new Vector3(0, 0.002f, 0.002f), new Vector3(-0.012f, 0, 0.06f), trunk);
        // Marks the trunk and both branches as prefab, so the tree appears only where a placer
        // copies it.
        Engine.Prefab(trunk);
        return trunk;
    }

    private static GameObject Log(string name, int dropType, Vector3 min, Vector3 max, Vector3 at, GameObject parent)
    {
        GameObject log = Obj(name, at, parent);
        log.AddComponent<MeshCollider>().sharedMesh = BoxMesh(min, max);
        Add<TreeLog>(log, "_dropType", dropType);
        return log;
    }

    /// <summary>A closed box, every face wound outwards, as TreeLog's volume needs.</summary>
    private static Mesh BoxMesh(Vector3 min, Vector3 max)
    {
        var vertices = new Vector3[8];
        for (int i = 0; i < 8; i++)
            vertices[i] = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
        // Six quads of four corners each, in the order x min, x max, y min, y max, z min, z max.
        int[] faces = { 0, 4, 6, 2, 1, 3, 7, 5, 0, 1, 5, 4, 2, 6, 7, 3, 0, 2, 3, 1, 4, 5, 7, 6 };
        var triangles = new List<int>();
        for (int f = 0; f < faces.Length; f += 4)
            triangles.AddRange(new[] { faces[f], faces[f + 1], faces[f + 2], faces[f], faces[f + 2], faces[f + 3] });
        return new Mesh { vertices = vertices, triangles = triangles.ToArray() };
    }

    private static GameObject Item<T>(string name, Vector3 size) where T : Component
    {
        GameObject item = Obj(name);
        Box(item, size);
        item.AddComponent<Rigidbody>();
        item.AddComponent<T>();
        Engine.Prefab(item);
        return item;
    }

    private static Transform Slots(string name, GameObject camera)
    {
        GameObject slots = Obj(name, new Vector3(0, -0.3f, 0.8f), camera);
        for (int i = -1; i <= 1; i++) Obj("Slot", new Vector3(0.15f * i, 0, 0), slots);
        return slots.transform;
    }

    private static GameObject Obj(string name, Vector3 at = default, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        // Parents without keeping the world position, then sets the local position, so at is
        // relative to the parent; a null parent leaves the object at the root.
        gameObject.transform.SetParent(parent?.transform, false);
        gameObject.transform.localPosition = at;
        return gameObject;
    }

    private static BoxCollider Box(GameObject gameObject, Vector3 size, Vector3 center = default)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        return box;
    }

    /// <summary>Adds the script and sets its serialized fields by name, as the Inspector does.</summary>
    private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        var component = gameObject.AddComponent<T>();
        // Fields come as name and value pairs, so the list must have an even length. Engine.Set
        // looks each name up among the fields the component's own class declares, so a base-class
        // field or a misspelt name fails there.
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }
}
