/*
 * Plays whole games through Game.Start and Game.Command and checks what they printed or the
 * objects left behind. Play sends console output to the log, starts a new game, sets Phil's
 * coffee, then runs each comma-separated line. Seed 1 and the 0.1 s step make spawn positions and
 * percentages repeat exactly, so the tests can match exact text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Typed lines played as in the example, and what they show.
public class GameTests
{
    // the water that the unicorn wants first; its bean brewed
    const string Feed = "move -1 0 1, act, move 0 -1 0.5, pick, move 0.9 0 2.5, move 0 1 0.5, drop";
    /// <summary>
    /// Continues from Feed: picks up the bean the unicorn left, carries it to the switch, drops it
    /// and acts.
    /// </summary>
    const string Brew = Feed + ", move 0.5 -1 0.5, pick, move -1.1 0.6 2.5, drop, act";

    /// <summary>
    /// xUnit makes a new class instance for each test, so each test gets a fresh log.
    /// </summary>
    readonly StringWriter log = new();

    // a new game, played; what it showed
    string Play(float coffee, string lines)
    {
        Console.SetOut(log);
        Console.WriteLine(Game.Start());
        // Set after Start's first frame, which has already run at the default 50.
        Game.player.playerCoffeeContent = coffee;
        foreach (string line in lines.Split(", "))
        {
            Console.WriteLine(Game.Command(line));
        }
        return log.ToString();
    }

    static GameObject[] All(string tag) => PlayerLoop.objects.Where(o => o.CompareTag(tag)).ToArray();

    /// <summary>
    /// Each row gives Phil's starting coffee, the typed lines, and texts that must all appear in
    /// the output. In the second row, move 1 0.5 1 runs 10 frames at speed 4, so Phil reaches (4.0,
    /// 2.0).
    /// </summary>
    [Theory]
    [InlineData(50, "wait 0.8", "sound: sfxUniNeeds\nPhil (0.0, 0.0) | Phils Coffee content:49.98% | Unicorn wants: Water | gate closed\nsound: sfxItemsWater\n")]
    [InlineData(50, "move 1 0.5 1, wait 200, move -1 0 1", "Forever! .\nPhil (4.0, 2.0) |")]
    [InlineData(50, "move -1 0 1, act, act, wait 3.1, act", "sound: sfxNoWater\nPhil", "spawned Water at (-4.0, -2.0)\nPhil (-4.0, 0.0) | Phils Coffee content:48.85%")]
    [InlineData(50, "wait 27, move 0 1 1.5, pick", "holding")]
    [InlineData(50, Feed, "sound: sfxDrop\ndestroyed Water\nsound: sfxUniNeeds\nspawned Bean at (6.0, -2.0)\nsound: sfxPoops\n")]
    [InlineData(50, "move -1 0 1, move 1.75 0 1, act, move -1 0 1.5", "gate open | You .....! You didn't close the gate! Now the Unicorn is gone!")]
    [InlineData(50, Brew, "destroyed Bean\nspawned Coffee at (-4.0, 2.0)\n")]
    [InlineData(50, Brew + ", move 0.5 -1 0.5, wait 0", "destroyed Coffee\nsound: sfxGotCoffee\n", "content:57.65%")]
    [InlineData(0.44f, "move -1 0 1, act, move 0 -1 0.5, pick", "Forever! \nPhil (-4.0, -2.0) |")]
    [InlineData(0.01f, "wait 0", "You fell asleep! Forever! \n")]
    [InlineData(100.1f, "wait 0", "You turned yourself into coffee!! .\n")]
    [InlineData(0.01f, "wait 10, wait 29.9, wait 0.1", "Forever! ..........\n", "........................................\nsound: sfxUniNeeds")]
    [InlineData(0.01f, "wait 0, restart", "Forever! \nsound: sfxUniNeeds\n")]
    public void TypedLinesShow(float coffee, string lines, params string[] shown)
    {
        string played = Play(coffee, lines);
        Assert.All(shown, text => Assert.Contains(text, played));
    }

    [Fact]
    public void CarryLiftsTheItemOverPhilButNoSecondOneAndPutsItDownAtHisDropPosition()
    {
        Play(50, "move -1 0 1, act, wait 3, act, move 0 -1 0.5, pick, move 0 1 0.5, move 0 -1 0.5, pick, move 1 0 0.5");
        // Only one Water has a parent: the second pick must not lift the other bucket.
        Transform bucket = All("Water").Single(o => o.transform.parent != null).transform;
        // Phil ends at (-2, -2), so the carried bucket sits at his y plus its one-unit offset, -1;
        // after drop its x is his -2 plus the drop point's 1.
        Assert.Equal(-1, bucket.position.y, 2);
        SpriteRenderer phil = Game.player.GetComponent<SpriteRenderer>();
        Assert.Equal("sprLifting", phil.sprite.name);
        Assert.Contains("sound: sfxPickup\n", log.ToString());
        Game.Command("drop");
        Assert.Equal(-1, bucket.position.x, 2);
        Assert.Equal("sprNeutral", phil.sprite.name);
        Assert.NotEqual(0, All("MainCamera").Single().transform.position.x);
        Assert.EndsWith("sound: sfxDrop\n", log.ToString());
    }

    [Fact]
    public void SpawnersKeepAtMostFiveOfEachNearThem()
    {
        Assert.Contains("spawned Flower at (0.5, 5.4)\nspawned Hay at (0.1, -5.8)\n", Play(50, "wait 68"));
        Assert.Equal(5, All("Hay").Length);
        // Destroying one of five flowers lets its spawner refill to five within one 10 s interval.
        GameObject.Destroy(All("Flower")[0]);
        Game.Command("wait 10");
        Assert.Equal(5, All("Flower").Length);
    }

    [Fact]
    public void WrongFoodBlowsUpTheUnicorn()
    {
        Assert.Contains("destroyed Flower\nsound: sfxWrongFood\n", Play(50, "wait 7, move 0 1 1.2, pick, move 1 -1 1.2, drop, wait 1"));
        Assert.False(Game.unicorn.GetComponent<SpriteRenderer>().enabled);
        var particles = new ParticleSystem.Particle[100];
        // All 100 particles read back must carry colors from the unicorn's gradient.
        Assert.Equal(100, Game.unicorn.explosion.GetParticles(particles));
        Assert.All(particles, p => Assert.Contains(p.color, Game.unicorn.uniColors.colors));
        Assert.Contains("So... You blew up the unicorn! Sigh.", log.ToString());
    }
}
