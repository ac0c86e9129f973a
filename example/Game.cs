// The start: does Unity's part for the game, as the README tells.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>
    /// Returned in place of a status for any line that fails to parse or matches no case, so a bad
    /// line costs no frame.
    /// </summary>
    const string Commands = "commands: move X Y SECONDS, pick, drop, act, wait SECONDS, restart";

    /// <summary>
    /// Set by Build on every scene load, so after a restart these point at the new objects; Status
    /// and the tests read them.
    /// </summary>
    public static Player player;
    public static Unicorn unicorn;

    static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static string Start()
    {
        // Starting the clock at zero with a fixed 0.1 s step and seed 1 makes every run of the
        // same lines print the same output.
        Time.time = 0;
        Time.deltaTime = 0.1f;
        UnityEngine.Random.InitState(1);
        // Build must be registered before Load, which calls it to fill PlayerLoop.objects; the
        // closing wait 0 runs zero frames plus the one frame every command ends with.
        SceneManager.build = Build;
        PlayerLoop.Load();
        return Command("wait 0");
    }

    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = new float[words.Length];
        // Every word after the first must parse as an invariant-culture float; it goes to
        // numbers[i + 1] because Skip(1) restarts the index at 0, and numbers[0] stays 0. One bad
        // word, as in move 1 x 2, gives the command list.
        if (words.Skip(1).Where((word, i) => !float.TryParse(word, CultureInfo.InvariantCulture, out numbers[i + 1])).Any())
        {
            return Commands;
        }
        var input = Move.inputAction.PlayerActions;
        // The key joins the verb with the word count, so move 1 0 2 becomes move4, while a wrong
        // number of arguments or an empty line (null plus 0 gives 0) falls to default.
        switch (words.FirstOrDefault() + words.Length)
        {
            case "move4":
                input.Movement.Press(new Vector2(numbers[1], numbers[2]));
                Run(numbers[3]);
                // Released before the closing frame, so move 1 0 1 moves for exactly 10 frames: 10
                // × 0.1 s × speed 4 = 4 units.
                input.Movement.Release();
                break;
            case "pick1":
                // pick presses and drop releases the same action, so their effects come from its
                // started and canceled events.
                input.PickUpPutDown.Press();
                break;
            case "drop1":
                input.PickUpPutDown.Release();
                break;
            case "act1":
                input.Action.Press();
                break;
            case "wait2":
                Run(numbers[1]);
                break;
            case "restart1":
                player.deadPanel.GetComponent<Restart>().RestartTheGame();
                break;
            default:
                return Commands;
        }
        // Every accepted command ends with one more frame, so pick, act and the rest advance time
        // by 0.1 s before the status is read.
        PlayerLoop.Frame();
        return Status();
    }

    static void Run(float seconds)
    {
        // The frame count is seconds over the step, rounded: 2.5 s gives 25 frames, 0.04 s gives
        // none.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            PlayerLoop.Frame();
        }
    }

    static string Status()
    {
        GameObject held = PlayerLoop.objects.FirstOrDefault(o => o.transform.parent == player.transform && o.GetComponent<Pickupable>() != null);
        string status = $"Phil {(Vector2)player.transform.position}{(held == null ? "" : " holding " + held.name)} | "
            + $"{player.caffeineContentTextObject.text} | {unicorn.needsTextObject.text} | gate {(unicorn.theGate.GetState() ? "open" : "closed")}";
        // Once the dead panel is shown, its text is appended with line breaks flattened so the
        // status stays on one line.
        return player.deadPanel.activeSelf ? status + " | " + player.deadTextObject.text.Replace("\r\n", " ") : status;
    }

    static void Build()
    {
        // Called by PlayerLoop.Load on each load; objects made with Make join PlayerLoop.objects
        // and get messages, while prefabs from Item and the texts and panel made with new
        // GameObject do not.
        GameObject phil = Make("Player", 0, 0, 0.5f);
        phil.AddComponent<SpriteRenderer>();
        phil.AddComponent<AudioSource>();
        phil.AddComponent<Move>().speed = 4;
        player = Placeholders(phil.AddComponent<Player>());
        player.playerCoffeeContent = 50;
        player.dropPosition = Point(1, 0);
        // The parent setter keeps the world position, so the drop point stays one unit to Phil's
        // right as he moves.
        player.dropPosition.parent = phil.transform;
        player.caffeineContentTextObject = new GameObject("CaffeineText").AddComponent<TextMeshProUGUI>();
        player.deadPanel = new GameObject("DeadPanel");
        player.deadTextObject = player.deadPanel.AddComponent<TextMeshProUGUI>();
        player.deadPanel.AddComponent<Restart>();
        player.deadPanel.SetActive(false);

        Make("MainCamera", 0, 0, 0).AddComponent<CameraShake>();
        GameObject gate = Make("Gate", 3, 0, 0.5f);
        gate.AddComponent<SpriteRenderer>();

        GameObject uni = Make("Unicorn", 6, 0, 1);
        uni.AddComponent<Animator>().events = new() { ["Poop"] = "DeliverBean", ["Explode"] = "UnicornExploded" };
        uni.AddComponent<AudioSource>();
        uni.AddComponent<SpriteRenderer>();
        unicorn = Placeholders(uni.AddComponent<Unicorn>());
        unicorn.explosion = uni.AddComponent<ParticleSystem>();
        unicorn.player = player;
        unicorn.theGate = Placeholders(gate.AddComponent<Gate>());
        unicorn.poopPosition = Point(6, -2);
        unicorn.coffeeBeanPrefab = Item("Bean");
        unicorn.needsTextObject = new GameObject("NeedsText").AddComponent<TextMeshProUGUI>();
        unicorn.uniColors = new Gradient { colors = [new Color(1, 0.4f, 0.8f), new Color(0.5f, 0.8f, 1)] };
        unicorn.sfxPoops = [Clip("sfxPoops")];
        unicorn.sfxItems = [Clip("sfxItemsWater"), Clip("sfxItemsFlower"), Clip("sfxItemsHay")];

        GameObject well = Make("WaterWell", -4, 0, 0.5f);
        well.AddComponent<AudioSource>();
        WaterWell waterWell = Placeholders(well.AddComponent<WaterWell>());
        waterWell.waterBucketPrefab = Item("Water");
        waterWell.spawnPosition = Point(-4, -2);

        foreach (string tag in new[] { "Flower", "Hay" })
        {
            Spawner spawner = Make(tag + "Spawner", 0, tag == "Hay" ? -5 : 5, 0).AddComponent<Spawner>();
            spawner.toSpawnPrefab = Item(tag);
            spawner.spawnRadius = 1;
            spawner.spawnInterval = 10;
        }

        CoffeeMakerSwitch machine = Make("Switch", -4, 4, 1).AddComponent<CoffeeMakerSwitch>();
        machine.coffeePrefab = new GameObject("Coffee") { tag = "Coffee" };
        machine.coffeePrefab.AddComponent<Collider2D>();
        machine.spawnPosition = Point(-4, 2);
    }

    static GameObject Make(string tag, float x, float y, float radius)
    {
        GameObject made = new(tag) { tag = tag };
        made.transform.position = new Vector3(x, y);
        if (radius > 0)
        {
            // Radius 0 leaves the object without a collider, so points, the camera and spawners
            // never trigger.
            made.AddComponent<Collider2D>().radius = radius;
        }
        PlayerLoop.objects.Add(made);
        return made;
    }

    static Transform Point(float x, float y) => Make("Point", x, y, 0).transform;

    static GameObject Item(string tag)
    {
        // Not added to PlayerLoop.objects: the item is a template that only Instantiate copies
        // into the scene.
        GameObject item = new(tag) { tag = tag };
        item.AddComponent<Collider2D>();
        item.AddComponent<Pickupable>();
        return item;
    }

    static AudioClip Clip(string name) => new() { name = name, length = 1 };

    // blank sprites and clips named after their fields
    static T Placeholders<T>(T script)
    {
        // Only public fields of the static type T are filled; these names appear in the sound
        // lines and sprite names that the tests check.
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Sprite)))
        {
            field.SetValue(script, field.FieldType == typeof(Sprite) ? new Sprite { name = field.Name } : Clip(field.Name));
        }
        return script;
    }
}
