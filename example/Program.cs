// The start: does the host's part. It builds the camp's objects in code and wires them as the editor would,
// runs the player loop at 50 frames a second and reads commands from standard input, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Time advances only in whole frames of this length.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        BuildCamp();
        // One frame first, so every script has had Awake and Start before any command.
        Run(FrameTime);
        Console.WriteLine("Commands: <Key> [<Key> ...] [<seconds>], wait <seconds>, look <object>, inspect <object>, menu <object> <item>");
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            Command(line);
        }
    }

    public static void BuildCamp()
    {
        // Empties the scene first, so a second call replaces the camp rather than adding to it.
        PlayerLoop.Clear();
        Make("Ground", new Vector3(0f, -0.5f, 0f), "Ground").AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
        Light sun = Make("Sun", new Vector3(0f, 50f, 0f)).AddComponent<Light>();
        sun.intensity = 0.8f;

        GameObject sceneManagerObject = Make("SceneManager", Vector3.zero);
        ItemCollector sceneManager = sceneManagerObject.AddComponent<ItemCollector>();
        sceneManager.isSceenManager = true;
        sceneManager.cycle = sceneManagerObject.AddComponent<TimeCycle>();
        Editor.SetFields(sceneManager.cycle, ("sun", sun));

        GameObject player = Make("Player", new Vector3(0f, 1f, 0f), "Player");
        player.AddComponent<Camera>();
        // The camera sits at this sphere's centre, and rays that start inside a collider miss it,
        // so the player's body never blocks the camera's rays.
        player.AddComponent<SphereCollider>().radius = 0.4f;
        Interact interact = player.AddComponent<Interact>();
        interact.player = player;
        Inventory inventory = player.AddComponent<Inventory>();
        Editor.SetFields(inventory, ("interact", interact), ("sceneManager", sceneManager));
        Warm warm = player.AddComponent<Warm>();
        Stamina stamina = player.AddComponent<Stamina>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        Editor.SetFields(movement, ("stamina", stamina));

        GameObject hintText = Make("HintText", Vector3.zero);
        HintDisplay hintDisplay = hintText.AddComponent<HintDisplay>();
        Editor.SetFields(hintDisplay, ("hintText", hintText.AddComponent<TextMeshProUGUI>()));
        // Starts hidden until HintDisplay activates it.
        hintText.SetActive(false);
        GameObject sleepScreen = Make("SleepScreen", Vector3.zero);
        sleepScreen.SetActive(false);

        // Every interactable stands within the player's reach, on a ring around where the player starts.
        sceneManager.campfire = Interactable(Make("Campfire", Ring(0f), "Campfire"));
        // A trigger of radius 0.5 beside the solid box from Interactable: rays skip it, and its
        // scripts hear other colliders' centres enter and leave.
        sceneManager.campfire.AddComponent<SphereCollider>().isTrigger = true;
        Campfire campfire = sceneManager.campfire.AddComponent<Campfire>();
        Editor.SetFields(campfire, ("campfireObject", campfire.gameObject), ("interact", interact), ("inventory", inventory), ("playerWarm", warm), ("hintDisplay", hintDisplay));
        foreach (string name in new[] { "Wood1", "Wood2" })
        {
            // Each pass overwrites fuelType, so afterwards it is Wood2's item; both logs carry the
            // same Fuel values.
            campfire.fuelType = Item(Make(name, Ring(name == "Wood1" ? 120f : 150f)), "Wood", sceneManager);
            Fuel fuel = campfire.fuelType.gameObject.AddComponent<Fuel>();
            fuel.ammount = 5000f;
            fuel.radiusBoost = 2f;
            fuel.boostTime = 30f;
        }

        // Kept out of the scene list: it gets no frames, no command can name it, and Instantiate
        // leaves its references to player components pointing at the same ones.
        GameObject coffePrefab = Editor.MakePrefab("Coffe");
        Item(coffePrefab, "Coffe", null);
        Editor.SetFields(coffePrefab.AddComponent<Coffe>(), ("playerMovement", movement), ("stamina", stamina), ("warm", warm), ("inventory", inventory), ("impulseSound", Sound(coffePrefab, "coffee-sip")));
        CoffeMachine machine = Interactable(Make("CoffeMachine", Ring(60f))).AddComponent<CoffeMachine>();
        machine.coffeSpawnPoint = Make("CoffeSpawnPoint", Ring(90f));
        machine.coffePrefab = coffePrefab;
        machine.requiredItem = Item(Make("Beans1", Ring(180f)), "Beans", sceneManager);
        // A second item named Beans, so the camp holds two for the required quantity of 2.
        Item(Make("Beans2", Ring(210f)), "Beans", sceneManager);
        machine.requiredItemQuantity = 2;
        Editor.SetFields(machine, ("inventory", inventory), ("interact", interact), ("impulseSound", Sound(machine.gameObject, "coffee-machine")));

        Lighter lighter = Item(Make("Lighter", Ring(240f)), "Lighter", sceneManager).gameObject.AddComponent<Lighter>();
        lighter.lighterRenderer = lighter.GetComponent<Renderer>();
        Editor.SetFields(lighter, ("interact", interact), ("hintDisplay", hintDisplay));

        Backpack backpack = Interactable(Make("Backpack", Ring(270f))).AddComponent<Backpack>();
        backpack.backpackSlots = 4;
        backpack.backpackCapacity = 10f;
        Editor.SetFields(backpack, ("inventory", inventory), ("interact", interact));

        TreeSpawner spawner = Make("Forest", new Vector3(40f, 0f, 0f)).AddComponent<TreeSpawner>();
        spawner.treePrefab = Editor.MakePrefab("Tree");
        spawner.parent = spawner.transform;

        // Last, so that it loads the save after the items have registered with the scene manager.
        Tent tent = Interactable(Make("Tent", Ring(30f))).AddComponent<Tent>();
        tent.skipTime = 3f;
        tent.eventChance = 10f;
        tent.player = player;
        tent.scenemanager = sceneManagerObject;
        Editor.SetFields(tent, ("cycle", sceneManager.cycle), ("whileSleepUi", sleepScreen));
    }

    /// <summary>
    /// Tries the branches below in order; a line that fits none, or names a missing object or menu
    /// item, only prints a message and runs no frame.
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }

        // The leading words that exactly match KeyCode names: for W LeftShift 2, these are W and
        // LeftShift.
        KeyCode[] keys = words.TakeWhile(Enum.GetNames<KeyCode>().Contains).Select(Enum.Parse<KeyCode>).ToArray();
        // Timed only if the last word is a number of zero or more in invariant form.
        bool timed = float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0f;
        // look and inspect take one object name; menu takes an object and at least one item word.
        bool objectCommand = words[0] is "look" or "inspect" ? words.Length == 2 : words[0] == "menu" && words.Length > 2;
        // The first scene object of that name; prefabs are outside the list and cannot be found.
        GameObject target = words.Length > 1 ? PlayerLoop.objects.FirstOrDefault(obj => obj.name == words[1]) : null;

        // Either all words are keys, held for one frame, or all but a final time: W LeftShift 2
        // holds both keys for 2 s, which is 100 frames.
        if (keys.Length > 0 && (keys.Length == words.Length || timed && keys.Length == words.Length - 1))
        {
            // Press makes a key down for the first frame only and held until the Release.
            Array.ForEach(keys, Input.Press);
            Run(keys.Length == words.Length ? FrameTime : seconds);
            Array.ForEach(keys, Input.Release);
        }
        else if (words[0] == "wait" && words.Length == 2 && timed)
        {
            Run(seconds);
        }
        else if (!objectCommand)
        {
            Console.WriteLine("Not a command: " + line);
        }
        else if (target == null)
        {
            Console.WriteLine("No such object: " + words[1]);
        }
        else if (words[0] == "look")
        {
            Transform eye = PlayerLoop.objects.First(obj => obj.CompareTag("Player")).transform;
            Vector3 to = target.transform.position - eye.position;
            // Pitch is minus the arcsine of rise over distance and yaw is atan2 of x over z, in
            // degrees: a target 1.5 along -x gives pitch 0 and yaw -90.
            eye.rotation = Quaternion.Euler(-MathF.Asin(to.y / to.magnitude) * 180f / MathF.PI, MathF.Atan2(to.x, to.z) * 180f / MathF.PI, 0f);
            Run(FrameTime);
        }
        else if (words[0] == "inspect")
        {
            Console.WriteLine($"{target.name} ({(target.activeSelf ? "active" : "inactive")}) at {target.transform.position} facing {target.transform.forward}, {target.transform.childCount} children");
            // GetFields lists only public fields, so private [SerializeField] references do not
            // show.
            foreach (Component component in target.components.Where(component => !(component is Transform)))
            {
                Console.WriteLine($"  {component.GetType().Name}: " + string.Join(", ", component.GetType().GetFields().Select(field => field.Name + "=" + Show(field.GetValue(component)))));
            }
        }
        else if (!Editor.Menu(target, string.Join(" ", words.Skip(2))))
        {
            Console.WriteLine("No such menu item: " + string.Join(" ", words.Skip(2)));
        }
    }

    public static void Run(float seconds)
    {
        // Seconds over 0.02, rounded, but at least one: 1 s runs 50 frames and 0 s still runs one.
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds / FrameTime)); frame++)
        {
            PlayerLoop.Run(FrameTime);
        }
    }

    /// <summary>
    /// Scene objects print as their names, non-string sequences as bracketed elements in turn, and
    /// other values in the invariant culture.
    /// </summary>
    private static string Show(object value) => value switch
    {
        UnityEngine.Object obj => obj.name,
        IEnumerable list and not string => "[" + string.Join(" ", list.Cast<object>().Select(Show)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };

    private static GameObject Make(string name, Vector3 position, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = position;
        return obj;
    }

    /// <summary>
    /// A point 1.5 from the start at height 1, turning from +z toward +x: 0 gives (0, 1, 1.5) and
    /// 90 gives (1.5, 1, 0).
    /// </summary>
    private static Vector3 Ring(float degrees) => new Vector3(1.5f * MathF.Sin(degrees * MathF.PI / 180f), 1f, 1.5f * MathF.Cos(degrees * MathF.PI / 180f));

    /// <summary>
    /// A solid 0.5 box that rays can stop on, and an Interact marked interactable whose item is the
    /// object itself.
    /// </summary>
    private static GameObject Interactable(GameObject obj)
    {
        obj.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        Interact interact = obj.AddComponent<Interact>();
        interact.item = obj;
        interact.canBeInteracted = true;
        return obj;
    }

    /// <summary>
    /// Only with a scene manager does an item get an ItemCollector, set to be collected and
    /// pointing back at that manager.
    /// </summary>
    private static ItemClass Item(GameObject obj, string itemName, ItemCollector sceneManager)
    {
        Interactable(obj).AddComponent<Renderer>();
        ItemClass item = obj.AddComponent<ItemClass>();
        item.itemName = itemName;
        if (sceneManager != null)
        {
            ItemCollector collector = obj.AddComponent<ItemCollector>();
            collector.willBeCollected = true;
            Editor.SetFields(collector, ("sceeneManagerRef", sceneManager));
        }
        return item;
    }

    private static ImpulseSound Sound(GameObject obj, string clipName)
    {
        ImpulseSound sound = obj.AddComponent<ImpulseSound>();
        Editor.SetFields(sound, ("audioSource", obj.AddComponent<AudioSource>()), ("clip", new AudioClip { name = clipName }));
        return sound;
    }
}
