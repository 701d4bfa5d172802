/*
 * Plays the camp through typed commands and checks the resulting component state and printed
 * lines. Before each test the constructor points Application.persistentDataPath at a new temporary
 * folder, sends standard output and error into one StringWriter and builds the camp. Each test
 * then drives play through Program.Command and finds objects by name in PlayerLoop.objects.
 * Parallel runs are switched off for the assembly because every test shares the console and that
 * object list.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a fresh camp of example/ through the commands a player types.
public class CampTests
{
    /// <summary>
    /// Collects the "[UI] " lines from TextMeshProUGUI and every other message, so tests can search
    /// them or compare them whole.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance per test, so each test gets an empty save folder;
    /// EasyFileSave.Load then finds no file left by an earlier test.
    /// </summary>
    public CampTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(output);
        Console.SetError(output);
        Program.BuildCamp();
    }

    /// <summary>
    /// These look the object up again on each access, so after Program.BuildCamp is called again
    /// they are not held on a cached reference.
    /// </summary>
    private static Inventory Inventory => Get<Inventory>("Player");
    private static Campfire Campfire => Get<Campfire>("Campfire");
    private static Warm Warm => Get<Warm>("Player");
    private static TimeCycle Cycle => Get<TimeCycle>("SceneManager");
    private static Tent Tent => Get<Tent>("Tent");
    private static void Play(params string[] commands) => Array.ForEach(commands, Program.Command);
    /// <summary>
    /// Each pickup aims at the named object, then presses E.
    /// </summary>
    private static void PickUp(params string[] names) => Array.ForEach(names, name => Play("look " + name, "E"));
    /// <summary>
    /// Gives null when no object has that name, which tests use to check that an object is gone.
    /// </summary>
    private static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(obj => obj.name == name);
    /// <summary>
    /// An unknown name makes Find return null, so GetComponent throws NullReferenceException.
    /// </summary>
    private static T Get<T>(string name) => Find(name).GetComponent<T>();

    [Fact]
    public void InteractSelectsWhatIsAimedAtWithinReachUnlessSetAsItemAndPlayer()
    {
        Play("look Wood1");
        Assert.Equal(Find("Wood1"), Get<Interact>("Player").itemToInteract);
        Play("look Ground");
        Assert.False(Get<Interact>("Player").canInteract);
        Play("look Wood1", "look Forest");
        Assert.Null(Get<Interact>("Player").itemToInteract);
        Program.BuildCamp();
        // With the item set to the player object itself, aiming logs a refusal and selects
        // nothing.
        Get<Interact>("Player").item = Find("Player");
        Play("look Wood1");
        Assert.Contains("[Interact] It can be only item or player, not both", output.ToString());
        Assert.Null(Get<Interact>("Player").itemToInteract);
    }

    [Fact]
    public void EPicksUpTheItemAimedAtWhileTheSlotsAllowAndTheBackpackAddsRoom()
    {
        PickUp("Wood1");
        ItemClass wood = Get<ItemClass>("Wood1");
        Assert.Equal(new[] { wood }, Inventory.items);
        Assert.True(wood.isInInventory && !wood.gameObject.activeSelf && Inventory.currentLoad == 1f);
        Assert.DoesNotContain(wood, Get<ItemCollector>("SceneManager").worldItems);
        // The lighter, fifth in line, stays active, so the starting slots are full at four items.
        PickUp("Wood2", "Beans1", "Beans2", "Lighter");
        Assert.True(Find("Lighter").activeSelf);
        // After the backpack the lighter fits: eight slots, capacity 20, five items, so the
        // backpack itself is not held as an item.
        PickUp("Backpack", "Lighter");
        Assert.Equal((8, 20f, 5), (Inventory.slots, Inventory.capacity, Inventory.items.Count));
        Assert.False(Find("Lighter").activeSelf);
    }

    [Fact]
    public void TheLighterInUseBurnsAndLightsTheCampfireWithTheKeyItsHintShowsUntilEmpty()
    {
        PickUp("Lighter");
        // Alpha1 selects the lighter, Mouse0 uses it, one second burns fuel, and aiming at the
        // campfire shows the "[F]" hint; F lights it.
        Play("Alpha1", "Mouse0", "wait 1", "look Campfire", "E");
        Lighter lighter = Get<Lighter>("Lighter");
        Assert.True(lighter.isInUse && lighter.fuelAmount < 100f);
        Assert.Contains("[UI] [F]", output.ToString());
        Assert.False(Campfire.isWorking);
        Play("F");
        Assert.True(Campfire.isWorking);
        // Half a unit of fuel is gone after one more second, so the lighter can no longer be used.
        lighter.fuelAmount = 0.5f;
        Play("wait 1", "Mouse0");
        Assert.False(lighter.canUse || lighter.isInUse);
    }

    [Fact]
    public void TheLitCampfireBurnsWarmsThePlayerInRangeOnlyAndGoesOutWithoutFuel()
    {
        Campfire.isWorking = true;
        Play("wait 1.1");
        float warmth = Warm.warm;
        Play("wait 1");
        Assert.Equal(998f, Campfire.fuel);
        Assert.True(Warm.isWarming && Warm.warm > warmth);
        // Three seconds of walking takes the player out of the warming radius.
        Play("W 3", "wait 1");
        Assert.False(Warm.isWarming);
        Campfire.fuel = 0.5f;
        Play("wait 1");
        Assert.False(Campfire.isWorking);
    }

    [Fact]
    public void WoodAddedWithEFeedsTheCampfireButNotPastMaxFuel()
    {
        PickUp("Wood1", "Wood2");
        Play("Alpha1", "look Campfire", "E");
        Assert.Equal((6000f, 7f), (Campfire.fuel, Campfire.warmingRadius));
        Assert.Null(Find("Wood1"));
        // The second wood is refused and stays in the inventory, and fuel is still at 6000, while
        // the radius falls from 7 to 5.
        Play("wait 30", "Alpha1", "E");
        Assert.Equal((6000f, 5f), (Campfire.fuel, Campfire.warmingRadius));
        Assert.Equal(new[] { Get<ItemClass>("Wood2") }, Inventory.items);
    }

    [Fact]
    public void TwoBeansMakeACoffeThatRaisesSpeedsStaminaAndWarmthForItsDurationAndOneBeanMakesNothing()
    {
        PickUp("Beans1");
        Play("look CoffeMachine", "E", "wait 5");
        Assert.Single(Inventory.items);
        PickUp("Beans2");
        // The coffee appears only once five seconds have passed: absent at 4.9, present at 5.0, at
        // the spawn point.
        Play("look CoffeMachine", "E", "wait 4.9");
        Assert.Contains("[sound] coffee-machine", output.ToString());
        Assert.Empty(Inventory.items);
        Assert.Null(Find("Coffe(Clone)"));
        Play("wait 0.1");
        Assert.Equal(Find("CoffeSpawnPoint").transform.position, Find("Coffe(Clone)").transform.position);
        // Running first spends stamina, so the rise after drinking can be seen.
        Play("look Coffe(Clone)", "E", "Alpha1", "LeftShift W 1");
        PlayerMovement movement = Get<PlayerMovement>("Player");
        float stamina = Get<Stamina>("Player").stamina, warmth = Warm.warm;
        Play("Mouse0", "wait 2");
        Assert.Contains("[sound] coffee-sip", output.ToString());
        // Speeds rise to 1.5 times the base: 3 to 4.5 and 6 to 9; after five more seconds they are
        // back at base.
        Assert.Equal((4.5f, 9f), (movement.speed, movement.runSpeed));
        Assert.True(Get<Stamina>("Player").stamina > stamina && Warm.warm > warmth);
        Play("wait 5");
        Assert.Equal((3f, 6f), (movement.speed, movement.runSpeed));
        Assert.Empty(Inventory.items);
        Assert.Null(Find("Coffe(Clone)"));
    }

    [Fact]
    public void WWalksAtSpeedAndLeftShiftRunsWhileStaminaLasts()
    {
        Transform player = Find("Player").transform;
        Play("W 1");
        // One second walking at speed 3 gives z 3; one second running at 6 gives 3 + 6 = 9.
        Assert.Equal(3f, player.position.z, 3);
        Play("LeftShift W 1");
        Assert.Equal(9f, player.position.z, 3);
        Get<Stamina>("Player").stamina = 0f;
        // With no stamina, shift gives only the walking speed: 9 + 3 = 12.
        Play("LeftShift W 1");
        Assert.Equal(12f, player.position.z, 3);
    }

    [Fact]
    public void NightFallsAfterDayLenghtAndTheSunDimsAndTurns()
    {
        Light sun = Get<Light>("Sun");
        // Still day at 299 seconds and night by 310, with dayCount 0.5 and sun intensity 0.2.
        Play("wait 299");
        Vector3 dayFacing = sun.transform.forward;
        Assert.True(Cycle.isDay);
        Play("wait 11");
        Assert.Equal((false, 0.5f, 0.2f), (Cycle.isDay, Cycle.dayCount, sun.intensity));
        Assert.NotEqual(dayFacing, sun.transform.forward);
    }

    [Fact]
    public void TheTentRefusesByDayAndAtNightSleepsToTheMorning()
    {
        Play("look Tent", "E", "wait 300", "E", "E");
        Assert.Contains("You can't sleep during the day", output.ToString());
        Assert.True(Find("SleepScreen").activeSelf);
        Play("wait 3", "wait 1");
        Assert.False(Find("SleepScreen").activeSelf);
        Assert.True(Cycle.isDay);
        Play("E");
        // Exactly one "Sleeping..." line, so neither the repeated E during sleep nor the E by day
        // started another sleep.
        Assert.Single(output.ToString().Split('\n'), line => line == "Sleeping...");
    }

    [Fact]
    public void AFreshCampLoadsWhatTheSleepSaved()
    {
        Campfire.isWorking = true;
        PickUp("Wood1");
        // The sleep saves; waiting 3.1 seconds lets it end before the values are recorded.
        Play("look Tent", "S 0.2", "wait 300", "E", "wait 3.1");
        (Vector3 position, float fuel, float days) = (Find("Player").transform.position, Campfire.fuel, Cycle.dayCount);
        Program.BuildCamp();
        // A short wait lets the rebuilt camp load the saved file.
        Play("wait 0.02");
        Assert.Equal(new[] { Get<ItemClass>("Wood1") }, Inventory.items);
        Assert.Equal((position, fuel, true, days), (Find("Player").transform.position, Campfire.fuel, Campfire.isWorking, Cycle.dayCount));
        Assert.True(Warm.warm > 99f);
        Cycle.dayCount = 1.5f;
        // A forced save and load round-trips a changed dayCount.
        Tent.ForceSaveData(Tent.player, Tent.scenemanager);
        Tent.ForceLoadData(Tent.player, Tent.scenemanager);
        Assert.Equal(1.5f, Cycle.dayCount);
    }

    [Fact]
    public void CampfireDCalcWorksOutTheRestOfTheNight()
    {
        Play("wait 0.02");
        Cycle.elapsedTime = 620f;
        Warm.warm = 50f;
        // With no fire, elapsed time 620 and warmth 50 end at 40.
        Tent.campfireDCalc(Tent.player, Tent.scenemanager);
        Assert.Equal(40f, Warm.warm, 3);
        Campfire.isWorking = true;
        Campfire.fuelConsumptionRate = 2f;
        Campfire.fuel = 30f;
        // Fuel 30 at rate 2 runs out, and warmth ends at 31.5.
        Tent.campfireDCalc(Tent.player, Tent.scenemanager);
        Assert.Equal(0f, Campfire.fuel);
        Assert.Equal(31.5f, Warm.warm, 3);
        Campfire.fuel = 500f;
        // Fuel 500 drops by 200 to 300, that is 100 time units at rate 2, and warmth stays 31.5.
        Tent.campfireDCalc(Tent.player, Tent.scenemanager);
        Assert.Equal(300f, Campfire.fuel);
        Assert.Equal(31.5f, Warm.warm, 3);
    }

    [Fact]
    public void TheSceneManagerRegistersItemsAtStartAndKeepsItsListForAnItemItDoesNotHold()
    {
        PickUp("Wood1");
        ItemCollector sceneManager = Get<ItemCollector>("SceneManager");
        // Wood1 already left the list on pickup, so forgetting it again only logs a message and
        // keeps the other four in order.
        sceneManager.forgetItem(Get<ItemClass>("Wood1"));
        Assert.Equal(new[] { "Wood2", "Beans1", "Beans2", "Lighter" }, sceneManager.worldItems.Select(item => item.name));
        Assert.Contains("[ItemCollector] No item found", output.ToString());
    }

    [Fact]
    public void SpawnTreesPlacesThemOnTheGroundAroundTheForestAndClearRemovesThem()
    {
        Transform forest = Find("Forest").transform;
        Play("menu Forest Spawn Trees");
        Assert.Equal(20, forest.childCount);
        for (int i = 0; i < forest.childCount; i++)
        {
            Assert.Equal(0f, forest.GetChild(i).position.y);
            Assert.InRange((forest.GetChild(i).position - forest.position).magnitude, 0f, 15f);
        }
        Play("menu Forest Clear Spawned (children)");
        Assert.Equal(0, forest.childCount);
        Assert.Null(Find("Tree(Clone)"));
        // With the forest moved to x 500, no trees are spawned at all.
        forest.position = new Vector3(500f, 0f, 0f);
        Play("menu Forest Spawn Trees");
        Assert.Equal(0, forest.childCount);
    }

    [Fact]
    public void AnythingElseGetsOneLineSayingWhatIsWrong()
    {
        Play("jump", "look Nobody", "W fast");
        // The whole output is compared, so building the camp must print nothing and each bad
        // command exactly one line.
        Assert.Equal("Not a command: jump\nNo such object: Nobody\nNot a command: W fast\n", output.ToString());
    }
}
