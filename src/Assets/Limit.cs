/*
 * Ends the round when a fruit that has already collided stays inside this trigger; the flag stops
 * repeat saves before the reload, which records the score and restarts the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Limit : MonoBehaviour
{
    [SerializeField] private GameObject player;

    private bool isGameOver;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!isGameOver && collision.gameObject.CompareTag("Fruit") && collision.gameObject.GetComponent<Fruit>().hasBeenDropped)
        {
            isGameOver = true;
            SaveSystem.SaveBestScore(player.GetComponent<MovePlayer>().currentScore);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
