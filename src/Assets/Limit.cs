using UnityEngine;
using UnityEngine.SceneManagement;

public class Limit : MonoBehaviour
{
    [SerializeField] private GameObject player;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Fruit") && collision.gameObject.GetComponent<Fruit>().hasBeenDropped)
        {
            SaveSystem.SaveBestScore(player.GetComponent<MovePlayer>().currentScore);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
