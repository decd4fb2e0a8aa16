/*
 * Keeps the three best scores and the mixer volume in one JSON file under persistentDataPath.
 * Start sets the shared path, shows saved scores and applies the saved volume; the static methods
 * read that path, so they rely on Start having run first, and each save rereads the file so the
 * other field is kept.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using System.IO;

public class SaveSystem : MonoBehaviour
{
    private static string filePath;

    public int[] playerBestScores = new int[3];

    [SerializeField] public GameObject[] bestScoresText;

    [SerializeField] public AudioMixer audioMixer;

    private void Start()
    {
        filePath = Application.persistentDataPath + "/bestScores.json";

        playerBestScores = LoadBestScores();

        // Slot i feeds text i; a zero score counts as empty and its text is left untouched.
        for(int i = 0; i < bestScoresText.Length; i++)
        {
            if (playerBestScores[i] != 0)
            {
                bestScoresText[i].SetActive(true);
                bestScoresText[i].transform.GetChild(0).GetComponent<Text>().text = playerBestScores[i].ToString();
            }
        }

        audioMixer.SetFloat("Volume", LoadVolume());
    }

    public static void SaveBestScore(int bestScore)
    {
        int[] playerBestScores = LoadBestScores();
        // Inserts into the descending top three, shifting lower entries down: with 50, 30, 10, a
        // score of 40 gives 50, 40, 30. A tie never moves above an equal entry.
        if(bestScore > playerBestScores[0])
        {
            playerBestScores[2] = playerBestScores[1];
            playerBestScores[1] = playerBestScores[0];
            playerBestScores[0] = bestScore;
        }
        else if(bestScore > playerBestScores[1])
        {
            playerBestScores[2] = playerBestScores[1];
            playerBestScores[1] = bestScore;
        }
        else if(bestScore > playerBestScores[2])
        {
            playerBestScores[2] = bestScore;
        }

        SavedDatas datas = File.Exists(filePath) ? JsonUtility.FromJson<SavedDatas>(File.ReadAllText(filePath)) : new SavedDatas();
        datas.bestScores = playerBestScores;
        File.WriteAllText(filePath, JsonUtility.ToJson(datas));
    }

    public static int[] LoadBestScores()
    {
        if(File.Exists(filePath))
        {
            return JsonUtility.FromJson<SavedDatas>(File.ReadAllText(filePath)).bestScores;
        }
        return new int[3];
    }
    public static void SaveVolume(float volume)
    {
        SavedDatas saveData = new SavedDatas();
        if(File.Exists(filePath))
        {
            saveData = JsonUtility.FromJson<SavedDatas>(File.ReadAllText(filePath));
        }
        saveData.volume = volume;
        File.WriteAllText(filePath, JsonUtility.ToJson(saveData));
    }
    public static float LoadVolume()
    {
        if (File.Exists(filePath))
        {
            return JsonUtility.FromJson<SavedDatas>(File.ReadAllText(filePath)).volume;
        }
        // Same default as SavedDatas.volume, used when no file exists yet.
        return -0.4f;
    }
}
public class SavedDatas
{
    public int[] bestScores = new int[3];
    public float volume = -0.4f;
}
