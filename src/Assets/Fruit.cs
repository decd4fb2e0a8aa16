/*
 * Merges two touching fruits of equal index into the next entry of MovePlayer's fruit list, placed
 * here and scored with that entry's points; any collision also marks the fruit as dropped for
 * Limit.
 */
using UnityEngine;

public class Fruit : MonoBehaviour
{
    [HideInInspector] public MovePlayer movePlayer;

    [SerializeField] private int fruitIndex;

    public bool hasBeenDropped;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        hasBeenDropped = true;
        if (collision.gameObject.CompareTag("Fruit"))
        {
            GameObject otherFruit = collision.gameObject;

            Fruit otherFruitScript = otherFruit.GetComponent<Fruit>();

            // Both fruits get this callback for the same contact; once the first has deactivated
            // the pair, the other's call returns here, so only one merge happens.
            if (!gameObject.activeSelf || !otherFruit.activeSelf)
            {
                return;
            }
            if (otherFruitScript.fruitIndex == fruitIndex)
            {
                otherFruit.SetActive(false);
                gameObject.SetActive(false);

                GameObject newFruit = Instantiate(movePlayer.fruitsPrefab[fruitIndex + 1].prefab);
                newFruit.transform.position = transform.position;
                newFruit.GetComponent<Fruit>().movePlayer = movePlayer;
                movePlayer.IncreaseScore(movePlayer.fruitsPrefab[fruitIndex + 1].points);
                gameObject.SetActive(false);
                Destroy(gameObject);
                Destroy(otherFruit);
            }
        }
    }
}
