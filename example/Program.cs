// The host, Unity's part: builds the scene and plays a frame a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input: each line becomes one command, then one frame, then a
/// printout of the visible scene.
/// </summary>
public static class Program
{
    public static AudioMixer mixer;
    /// <summary>
    /// The prefab list has 11 entries and entry i scores (i + 1) * (i + 2) / 2 points, so index 0
    /// gives 1, index 3 gives 10 and index 10 gives 66.
    /// </summary>
    private static FruitsList[] fruits = new FruitsList[11];

    public static void Main()
    {
        // Application.Quit raises quitting, so the "quit" command ends the process through this
        // handler.
        Application.quitting += () => Environment.Exit(0);
        Load();
        string line;
        // Reading stops at end of input, when ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
        {
            Play(line);
            Print();
        }
    }

    public static void Load()
    {
        mixer = new AudioMixer();
        for (int i = 0; i < fruits.Length; i++)
        {
            GameObject prefab = new GameObject("Fruit " + i) { tag = "Fruit" };
            prefab.AddComponent<Rigidbody2D>();
            prefab.AddComponent<Collider2D>();
            // Set is used here because fruitIndex is written by name through reflection, which
            // also reaches non-public fields.
            Set(prefab.AddComponent<Fruit>(), "fruitIndex", i);
            fruits[i] = new FruitsList { prefab = prefab, points = (i + 1) * (i + 2) / 2 };
        }
        // LoadScene clears the scene list, so the prefab objects made above leave the scene and
        // live on only as templates in the fruits array. Registering Build under index 0 lets any
        // later reload of scene 0 rebuild everything.
        SceneManager.builders[0] = Build;
        SceneManager.LoadScene(0);
    }

    private static void Build()
    {
        GameObject menu = new GameObject("Main Menu");
        SaveSystem save = menu.AddComponent<SaveSystem>();
        Slider slider = new GameObject("Sound Slider").AddComponent<Slider>();
        GameObject options = Inactive("Options Menu");
        Set(menu.AddComponent<MainMenu>(), "audioMixer", mixer, "soundSlider", slider, "optionsMenu", options);
        save.audioMixer = mixer;
        save.bestScoresText = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            save.bestScoresText[i] = Inactive("Best Score " + (i + 1));
            // Each best-score label is a separate object parented to its hidden holder, so Print
            // skips it until the holder is activated.
            new GameObject("Best Score Text").AddComponent<Text>().transform.parent = save.bestScoresText[i].transform;
        }

        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(0, 4, 0);
        GameObject nextFruitPosition = new GameObject("Next Fruit Position");
        nextFruitPosition.transform.position = new Vector3(3, 4, 0);
        Text score = new GameObject("Score").AddComponent<Text>();
        score.text = "0";
        Set(player.AddComponent<MovePlayer>(), "maxLeftPosition", -2.5f, "maxRightPosition", 2.5f, "fruitsPrefab", fruits, "scoreText", score, "nextFruitPosition", nextFruitPosition);
        Set(new GameObject("Limit").AddComponent<Limit>(), "player", player);
        // The pause menu gets the same options object and mixer as the main menu.
        Set(new GameObject("Pause").AddComponent<PauseMenu>(), "pauseMenu", Inactive("Pause Menu"), "optionsMenu", options, "audioMixer", mixer);
    }

    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        MainMenu menu = Find("Main Menu").GetComponent<MainMenu>();
        // Keys count as pressed only for the single frame that follows this line.
        Input.pressed.Clear();
        // An empty line makes FirstOrDefault give null, which falls to the default branch with no
        // words and plays a frame with no keys. Any other unknown word must be a KeyCode name, or
        // Enum.Parse throws.
        Action command = words.FirstOrDefault() switch
        {
            "options" => menu.OpenOptionsMenu,
            "fullscreen" => () => menu.SetFullScreen(words[1] == "on"),
            "volume" => () => menu.SetVolume(Find("Sound Slider").GetComponent<Slider>().value = float.Parse(words[1])),
            "quit" => menu.QuitGameButton,
            "touch" => () => Touch(At(words[1]), At(words[2])),
            "limit" => () => Find("Limit").SendMessage("OnTriggerStay2D", At(words[1]).GetComponent<Collider2D>()),
            _ => () => Input.pressed.UnionWith(words.Select(Enum.Parse<KeyCode>))
        };
        command();
        // The command runs before the frame, so Start and Update see its effects in the same line.
        GameObject.PlayFrame();
    }

    private static void Print()
    {
        // If the mixer was never given "Volume", GetFloat leaves volume at 0.
        mixer.GetFloat("Volume", out float volume);
        Console.WriteLine($"Volume {volume} timeScale {Time.timeScale} fullScreen {Screen.fullScreen}");
        // An object prints when it is active and either has no parent (the null-conditional gives
        // null, which is not false) or an active parent. Only one level of parent is checked.
        foreach (GameObject o in GameObject.scene.Where(o => o.activeSelf && o.transform.parent?.gameObject.activeSelf != false))
        {
            // The leading number is the object's index in the scene list, the same index the touch
            // and limit commands take.
            Console.WriteLine($"{GameObject.scene.IndexOf(o)} {o.name} {o.transform.position.x} {o.GetComponent<Rigidbody2D>()?.bodyType}{o.GetComponent<Text>()?.text}{o.GetComponent<Slider>()?.value}");
        }
    }

    public static GameObject Find(string name) => GameObject.scene.Find(o => o.name == name);

    private static GameObject At(string number) => GameObject.scene[int.Parse(number)];

    private static void Touch(GameObject first, GameObject second)
    {
        // Both objects get OnCollisionEnter2D, the first one first, each seeing the other as its
        // partner.
        first.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = second });
        second.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = first });
    }

    private static GameObject Inactive(string name)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// Expects name/value pairs. An odd count makes fields[i + 1] go out of range, and a name the
    /// runtime type lacks makes GetField return null and the call throw.
    /// </summary>
    public static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}
