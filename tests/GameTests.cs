/*
 * Runs the game through Program.Play lines and checks the scene, the score, the save files and the
 * static engine state they change. Each test starts from a fresh save folder and a freshly loaded
 * scene. Helpers find objects by name or scene index, and Drop wraps the key lines that release a
 * fruit. Static state, such as Application.quitting handlers, carries over from one test to the
 * next.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.GameObject;

public class GameTests
{
    /// <summary>
    /// A new temporary persistentDataPath keeps saved scores and volume from leaking between tests.
    /// timeScale is reset because a pause in another test can leave it at 0.
    /// </summary>
    public GameTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Time.timeScale = 1;
        Start();
    }

    private static MovePlayer Player => Program.Find("Player").GetComponent<MovePlayer>();

    /// <summary>
    /// Assumes the held fruit is the second-to-last scene object and the shown next fruit the last
    /// one.
    /// </summary>
    private static GameObject Held => scene[^2];

    private static bool Active(string name) => Program.Find(name).activeSelf;

    private static string Text(string name) => Program.Find(name).GetComponent<Text>().text;

    private static void Play(params string[] lines) => lines.ToList().ForEach(Program.Play);

    private static void Start()
    {
        Program.Load();
        // The empty line plays one frame with no keys, so every behaviour's Start runs before the
        // test acts.
        Play("");
    }

    private static void Touch(GameObject first, GameObject second) => Play($"touch {scene.IndexOf(first)} {scene.IndexOf(second)}");

    /// <summary>
    /// Moves right one frame, presses Space, then plays four empty frames. It returns the fruit
    /// that was held before the drop.
    /// </summary>
    private static GameObject Drop()
    {
        GameObject held = Held;
        Play("D", "Space", "", "", "", "");
        return held;
    }

    [Fact]
    public void MovingStopsAtTheBoundLessTheHeldFruitsIndex()
    {
        Transform player = Program.Find("Player").transform;
        Play("D");
        // One frame of D moves the player from 0 to 0.5.
        Assert.Equal(0.5f, player.position.x);
        Program.Set(Player, "nextFruitIndex", 4);
        foreach (float x in new[] { 2.2f, -2.2f })
        {
            player.position = new Vector3(x, 4, 0);
            Play(x > 0 ? "D" : "A");
            // With nextFruitIndex 4, a player at 2.2 or -2.2 is already at the bound and stays
            // put.
            Assert.Equal(x, player.position.x);
        }
    }

    [Fact]
    public void SpaceDropsTheHeldFruitAndHoldsTheShownOne()
    {
        GameObject held = Held, shown = scene[^1];
        Play("Space");
        Assert.Equal((RigidbodyType2D.Dynamic, false, Player), (held.GetComponent<Rigidbody2D>().bodyType, held.GetComponent<Collider2D>().isTrigger, held.GetComponent<Fruit>().movePlayer));
        GameObject next = Held;
        // The shown fruit is removed and a fruit of the same name becomes the held one. The new
        // shown fruit sits at x 3, the Next Fruit Position.
        Assert.Equal((shown.name, false, 3f), (next.name, scene.Contains(shown), scene[^1].transform.position.x));
        Play("Space");
        Assert.Same(next, Held);
    }

    [Fact]
    public void FruitsOfOneIndexMergeIntoTheNextAndScoreItsPoints()
    {
        List<GameObject> dropped = new List<GameObject> { Drop() };
        // Drops fruits until they hold at least two kinds and some name repeats. For example,
        // names A, A keep going (one kind), A, A, B stop, and A, B, C keep going (all distinct).
        while (dropped.Select(o => o.name).Distinct().Count() is var kinds && (kinds == 1 || kinds == dropped.Count))
        {
            dropped.Add(Drop());
        }
        GameObject first = dropped.First(f => dropped.Count(o => o.name == f.name) > 1);
        // Touching a fruit of another kind first must not merge. Only the later same-name touch
        // may merge, which leaves dropped.Count - 2 of the dropped fruits in the scene.
        Touch(first, dropped.First(o => o.name != first.name));
        Touch(first, dropped.Last(o => o.name == first.name));
        // first.name[6..] skips "Fruit ", so "Fruit 2" gives index 3.
        int index = int.Parse(first.name[6..]) + 1, points = Player.fruitsPrefab[index].points;
        Assert.Equal(("Fruit " + index, first.transform.position.x, dropped.Count - 2), (scene[^1].name, scene[^1].transform.position.x, dropped.Count(scene.Contains)));
        Assert.Equal((points, points.ToString()), (Player.currentScore, Text("Score")));
    }

    [Fact]
    public void ADroppedFruitInTheLimitSavesTheScoreAndReloads()
    {
        GameObject fruit = Drop(), limit = Program.Find("Limit");
        Player.IncreaseScore(7);
        Play($"limit {scene.IndexOf(fruit)}");
        Touch(fruit, limit);
        Play($"limit {scene.IndexOf(fruit)}");
        limit.SendMessage("OnTriggerStay2D", fruit.GetComponent<Collider2D>());
        // Find returns the first "Best Score Text", the label of the top score, which shows 7
        // after the reload. The second best stays 0 and the fresh player's score is 0.
        Assert.Equal((0, "7", 0), (Player.currentScore, Text("Best Score Text"), SaveSystem.LoadBestScores()[1]));
    }

    [Fact]
    public void ABestScoreTakesItsPlaceAndOnlyThoseAboveZeroAreShown()
    {
        SaveSystem.SaveBestScore(5);
        Start();
        Assert.Equal((true, false), (Active("Best Score 1"), Active("Best Score 2")));
        // Scores are kept as the top three in descending order. Starting from 5 0 0, adding 3
        // gives 5 3 0, 9 gives 9 5 3, 4 gives 9 5 4, 7 gives 9 7 5, and 1 leaves 9 7 5.
        string[] expected = { "5 3 0", "9 5 3", "9 5 4", "9 7 5", "9 7 5" };
        for (int i = 0; i < expected.Length; i++)
        {
            SaveSystem.SaveBestScore(new[] { 3, 9, 4, 7, 1 }[i]);
            Assert.Equal(expected[i], string.Join(" ", SaveSystem.LoadBestScores()));
        }
    }

    [Fact]
    public void TheSliderSetsTheVolumeAndClosingThePauseMenuSavesIt()
    {
        SaveSystem.SaveBestScore(4);
        SaveSystem.SaveVolume(-3);
        Start();
        Assert.Equal(-3, Program.Find("Sound Slider").GetComponent<Slider>().value);
        Play("volume -8", "Escape");
        // The first Escape opens the pause menu without saving, so the stored volume is still -3.
        Assert.Equal(-3, SaveSystem.LoadVolume());
        Play("Escape");
        // Closing the pause saves -8 and leaves the saved best score of 4 in place.
        Assert.Equal((-8f, 4), (SaveSystem.LoadVolume(), SaveSystem.LoadBestScores()[0]));
    }

    [Fact]
    public void EscapeOpensThePauseMenuAndStopsTime()
    {
        Play("options", "Escape");
        // Escape with the options menu open shows the pause menu, hides options and sets timeScale
        // to 0.
        Assert.Equal((true, false, 0f), (Active("Pause Menu"), Active("Options Menu"), Time.timeScale));
        Play("Escape");
        Assert.Equal((false, 1f), (Active("Pause Menu"), Time.timeScale));
    }

    [Fact]
    public void TheMainMenuOpensOptionsSetsFullScreenAndQuits()
    {
        bool quit = false;
        // This handler stays on the static event after the test ends.
        Application.quitting += () => quit = true;
        foreach (string on in new[] { "on", "off" })
        {
            Play("options", "fullscreen " + on);
            Assert.Equal((on == "on", on == "on"), (Active("Options Menu"), Screen.fullScreen));
        }
        Play("quit");
        Assert.True(quit);
    }
}
