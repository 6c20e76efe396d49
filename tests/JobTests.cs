/*
 * Plays each job of the game through xunit facts. Game registers the scenes, loads build index 1,
 * resets the time scale and runs one frame. Do then feeds Program.Do a chain of text commands, and
 * the test checks the objects, settings, console output and UI that result. Do fails a test as
 * soon as a command's answer contains "unknown". The first test instead loads the menu at index 0,
 * and ToTheFurnace is a command chain shared by two tests.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played through the start's scenes and commands, as a player does.</summary>
public class JobTests
{
    private static void Game()
    {
        // A test stopped at game over can leave timeScale at 0 in the shared static state, so each
        // game restores normal speed first.
        Time.timeScale = 1;
        Scenes.Register();
        Engine.Load(1);
        Engine.Frame();
    }

    private static void Do(string commands)
    {
        // Commands are split on ';' alone, so each one but the first reaches Program.Do with its
        // leading space, as in " right".
        foreach (string command in commands.Split(';')) Assert.DoesNotContain("unknown", Program.Do(command));
    }

    /// <summary>
    /// The first child of the object named TreePlacer, the tree that
    /// TreePlacerPutsAnUprightTreeOnTheGround finds centred about 2 along z.
    /// </summary>
    private static Transform TreeAhead => GameObject.Find("TreePlacer").transform.GetChild(0);

    /// <summary>
    /// Shared by the two tests that end inside by the furnace, each after its own look commands.
    /// </summary>
    private const string ToTheFurnace = "move 0 1 1.1; right; wait 5; move 0 1 1.4";

    [Fact]
    public void MenuSliderSetsTheVolumeAndPlayOpensTheGame()
    {
        Scenes.Register();
        Engine.Load(0);
        // The one slider value must reach both the stored setting and the music source's volume.
        Do("slide Volume 0.4");
        Assert.Equal(0.4f, GameSettings.soundVolume);
        Assert.Equal(0.4f, Scenes.Music.volume);

        Do("click Play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Player.Instance);
    }

    [Fact]
    public void WalkAndLookTurnThePlayerClampPitchAndSoundSteps()
    {
        Game();
        // Console output is captured while the commands run, so the "sound: step" lines can be
        // counted.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Do("look 45 -100; move 0 1 1");
        Console.SetOut(console);

        Assert.InRange(Player.Instance.transform.position.x, 4.5f, 5);
        // eulerAngles.x is asin of minus the forward y, so a downward look of 100 ends at a pitch
        // of 80.
        Assert.Equal(80, Camera.main.transform.eulerAngles.x, 0.01);
        Assert.Equal(2, Regex.Matches(output.ToString(), "sound: step").Count);
    }

    [Fact]
    public void ChoppingFreesTheBranchesThenBreaksTheTrunkIntoWoodByItsMass()
    {
        Game();
        Transform tree = TreeAhead, branch = tree.GetChild(0);
        // Three left clicks half a second apart, then 2 s for the freed branch to fall until its
        // collider's bottom rests at y 0.
        Do("left; wait 0.5; left; wait 0.5; left; wait 2");
        Assert.Equal(0, tree.childCount);
        Assert.InRange(branch.GetComponent<Collider>().bounds.min.y, -0.01f, 0.01f);

        // Counted before the trunk breaks, since earlier wood may already be in the scene.
        int wood = Object.FindObjectsOfType<WoodItem>().Length;
        Do("left; wait 0.5; left; wait 0.5; left; wait 0.5");
        // The trunk, 0.7 x 0.7 x 5 at density 25, weighs 61.25: 1 + 6.1 rounds to 7 logs.
        Assert.Equal(wood + 7, Object.FindObjectsOfType<WoodItem>().Length);
        Assert.Equal(0, GameObject.Find("TreePlacer").transform.childCount);
    }

    [Fact]
    public void ABranchBreaksIntoTwiceAsManySticks()
    {
        Game();
        TreeLog branch = TreeAhead.GetChild(0).GetComponent<TreeLog>();
        TreeAhead.GetComponent<TreeLog>().GetDamage(100);
        branch.GetDamage(100);
        // Mass 1.5 gives round(1.15) = 1, doubled for sticks, beside the two lying on the ground.
        Assert.Equal(4, Object.FindObjectsOfType<StickItem>().Length);
    }

    [Fact]
    public void TreePlacerPutsAnUprightTreeOnTheGround()
    {
        Game();
        Bounds tree = TreeAhead.GetComponent<Collider>().bounds;
        Assert.Equal(0, tree.min.y, 0.01);
        Assert.InRange(tree.max.y, 3, 7.5f);
        Assert.InRange(tree.center.z, 1.9f, 2.1f);
    }

    [Fact]
    public void RightClickPicksAStickHidesTheAxeAndRefusesWoodBeside()
    {
        Game();
        Do("look 0 -30; right; look 45 0; right");
        // The picked stick sits under the first Sticks holder, and the Wood holder stays empty
        // because the inventory holds one kind at a time.
        Assert.Equal(1, Scenes.Sticks.GetChild(0).childCount);
        Assert.Equal(0, Scenes.Wood.GetChild(0).childCount);
        Assert.False(Scenes.Axe.activeSelf);
    }

    [Fact]
    public void InventoryCarriesOneKindUpToItsSlotsAndSlowsByLoad()
    {
        Game();
        Inventory inventory = Inventory.Instance;
        Assert.True(inventory.TryAddWood(new GameObject().transform));
        // One log lowers the multiplier by half of a third: 1 - 0.5 / 3 ≈ 0.833.
        Assert.Equal(1 - 0.5f / 3, inventory.GetSpeedMultiplier(), 0.001);
        // While wood is carried, a stick is refused.
        Assert.False(inventory.TryAddStick(new GameObject().transform));
        Assert.True(inventory.TryAddWood(new GameObject().transform) && inventory.TryAddWood(new GameObject().transform));
        // A fourth log is refused, so three logs fill the slots.
        Assert.False(inventory.TryAddWood(new GameObject().transform));
    }

    [Fact]
    public void QDropsWhatIsCarriedAndShowsTheAxe()
    {
        Game();
        Do("look 0 -30; right");
        Transform stick = Scenes.Sticks.GetChild(0).GetChild(0);
        Do("key Q; wait 1");
        // After dropping, the stick has no parent and lies between y 0 and 0.1.
        Assert.Null(stick.parent);
        Assert.InRange(stick.position.y, 0, 0.1f);
        Assert.True(Scenes.Axe.activeSelf);
    }

    [Fact]
    public void RightClickSwingsTheDoorAndIgnoresClicksWhileItSwings()
    {
        Game();
        // The second right-click comes 2 s in, while the door still swings, so it is ignored and
        // the door ends open.
        Do("look 90 0; move 0 1 1.1; right; wait 2; right; wait 3");
        Assert.True(HutDoor.Instance._isOpen);
        Assert.InRange(GameObject.Find("Door").GetComponent<Collider>().bounds.min.z, -7.7f, -7.5f);
    }

    [Fact]
    public void SticksDroppedIntoTheLitFurnaceFeedItAndBurn()
    {
        Game();
        Do("look 0 -30; right; look -45 0; right; look -45 30; " + ToTheFurnace);
        Furnace fire = Furnace.Instance;
        float intensity = fire.intensity, duration = fire.fireDuration;
        Do("key Q; wait 0.1");
        // Each stick gives 0.1 to 0.25 intensity and 30 to 40 s.
        Assert.InRange(fire.intensity - intensity, 0.19f, 0.5f);
        // Two sticks give 60 to 80 s and 0.2 to 0.5 intensity, so the lower bounds sit just under
        // those.
        Assert.InRange(fire.fireDuration - duration, 59, 80);
        Assert.Empty(Object.FindObjectsOfType<StickItem>());
    }

    [Fact]
    public void AFireFadesOutAndThenTakesNothing()
    {
        Game();
        // One second of fuel with 1.2 s of waiting leaves the fire out before the stick item is
        // spawned above it.
        Furnace.Instance.fireDuration = 1;
        Do("wait 1.2");
        Assert.True(Furnace.Instance.intensity <= 0);
        Assert.Equal(0, Scenes.FireLight.intensity);

        Object.Instantiate(Links.ItemSticks[0], new Vector3(0, 1, -10), Quaternion.identity);
        Do("wait 0.5");
        // The spawned item is not taken, so with the two sticks on the ground there are three.
        Assert.Equal(3, Object.FindObjectsOfType<StickItem>().Length);
    }

    [Fact]
    public void OutsideTheColdBitesAndInsideTheFireWarmsLessWithTheDoorOpen()
    {
        Game();
        Do("wait 1");
        Assert.True(Player.Instance._temperature < 100);

        Do("look 90 0; " + ToTheFurnace);
        Assert.False(Player.Instance._isOutside);
        // The expected warmth is the furnace intensity times 4, halved: at intensity 1 that is 2.
        Assert.Equal(Furnace.Instance.intensity * 4 * 0.5f, WarmZone.Instance.finalWarm, 0.001);
    }

    [Fact]
    public void AmbientLightFogAndSkyFollowTheDay()
    {
        Game();
        Do("wait 30");
        // A quarter of the 120 s cycle on from dawn is noon: full light and the day's colour.
        Assert.Equal(1, RenderSettings.ambientLight.r, 0.01);
        // Fog's blue at noon is 0.8, and the camera background follows the fog colour.
        Assert.Equal(0.8f, RenderSettings.fogColor.b, 0.01);
        Assert.Equal(RenderSettings.fogColor, Camera.main.backgroundColor);
    }

    [Fact]
    public void FrostShowsAsItGetsColderAndRedAsHealthFalls()
    {
        Game();
        Player.Instance._temperature = 40;
        Player.Instance.GetDamage(40);
        Do("wait 0.5");
        // Frost alpha follows 1 - temperature / 100, so about 0.6 at a temperature of 40.
        Assert.Equal(1 - Player.Instance._temperature / 100, Scenes.Frost.color.a, 0.05);
        // 40 damage shows as a blood alpha of 0.2.
        Assert.Equal(0.2f, Scenes.Blood.color.a, 0.001);
    }

    [Fact]
    public void FrozenToDeathTheGameStopsShowsTheTimeAndRestarts()
    {
        Game();
        Player.Instance._temperature = -100;
        // Waits up to 40 s, one second at a time, for the game-over screen.
        for (int i = 0; i < 40 && !Scenes.GameOver.activeSelf; i++) Do("wait 1");
        Do("wait 0.1");
        Assert.True(Player.Instance._hp > 0);
        Assert.Equal(0, Time.timeScale);
        // The shown time is the whole seconds since the level loaded, as hh:mm:ss.
        Assert.Equal(TimeSpan.FromSeconds((int)Time.timeSinceLevelLoad).ToString(@"hh\:mm\:ss"), Scenes.TimeText.text);

        Do("click Restart");
        Assert.Equal(1, Time.timeScale);
        // Restart brings back a player at 100 hp with the game-over screen hidden.
        Assert.Equal(100, Player.Instance._hp);
        Assert.False(Scenes.GameOver.activeSelf);
    }
}
