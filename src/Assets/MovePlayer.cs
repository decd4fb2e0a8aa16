/*
 * Moves the spawner with A and D, carries the held fruit along, and on Space releases it into
 * physics after a cooldown, then promotes the preview fruit to held and rolls a new preview. Held
 * and preview fruits are kinematic triggers until released. Dropped fruits are given this
 * component so their merges can call IncreaseScore.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovePlayer : MonoBehaviour
{
    [SerializeField] private float maxLeftPosition;
    [SerializeField] private float maxRightPosition;

    [SerializeField] private float movementSpeed = 5.0f;
    [SerializeField] public FruitsList[] fruitsPrefab;
    [SerializeField] private GameObject nextFruit;
    [SerializeField] private int nextFruitIndex;

    [SerializeField] private GameObject nextNextFruit;
    [SerializeField] private int nextNextFruitIndex;

    [SerializeField] private Text scoreText;
    [SerializeField] public int currentScore;

    [SerializeField] private float delay = 0.5f;
    [SerializeField] private float currentDelay;
    [SerializeField] private GameObject nextFruitPosition;

    private void Start()
    {
        LoadNextFruit();
    }

    private void Update()
    {
        nextFruit.transform.position = transform.position;

        // Counts down every frame, even below zero; Space only drops once it reaches zero, and
        // each drop resets it to delay.
        currentDelay -= Time.deltaTime;
        // Bounds shrink by 0.08 per fruit index, e.g. index 3 keeps the spawner 0.24 inside each
        // limit.
        if (Input.GetKey(KeyCode.D) && transform.position.x < maxRightPosition - (nextFruitIndex * 0.08f))
        {
            transform.position = transform.position + new Vector3(movementSpeed * Time.deltaTime, 0, 0);
        }
        else if (Input.GetKey(KeyCode.A) && transform.position.x > maxLeftPosition + (nextFruitIndex * 0.08f))
        {
            transform.position = transform.position + new Vector3(-movementSpeed * Time.deltaTime, 0, 0);
        }
        if (Input.GetKeyDown(KeyCode.Space) && currentDelay <= 0)
        {
            // The preview is destroyed here and rebuilt by LoadNextFruit from its stored index.
            Destroy(nextNextFruit);
            nextFruit.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            nextFruit.GetComponent<Collider2D>().isTrigger = false;
            Fruit fruit = nextFruit.GetComponent<Fruit>();
            if (fruit != null)
            {
                fruit.movePlayer = this;
            }
            // The released fruit stays in the scene; LoadNextFruit only replaces the nextFruit
            // reference with a new instance.
            LoadNextFruit();
            currentDelay = delay;
        }
    }

    private void LoadNextFruit()
    {
        // Only the first call, from Start, finds no held fruit and rolls its index; Random.Range
        // with ints excludes 5, giving 0 to 4.
        if (nextFruit == null)
        {
            nextFruitIndex = Random.Range(0, 5);
            nextFruit = Instantiate(fruitsPrefab[nextFruitIndex].prefab);
            nextFruit.transform.position = transform.position;
            nextFruit.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            nextFruit.GetComponent<Collider2D>().isTrigger = true;
        }
        else
        {
            nextFruit = Instantiate(fruitsPrefab[nextNextFruitIndex].prefab);
            nextFruitIndex = nextNextFruitIndex;
            nextFruit.transform.position = transform.position;
            nextFruit.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            nextFruit.GetComponent<Collider2D>().isTrigger = true;
        }

        nextNextFruitIndex = Random.Range(0, 5);
        nextNextFruit = Instantiate(fruitsPrefab[nextNextFruitIndex].prefab);
        nextNextFruit.transform.position = nextFruitPosition.GetComponent<Transform>().position;
        nextNextFruit.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        nextNextFruit.GetComponent<Collider2D>().isTrigger = true;
    }

    public void IncreaseScore(int points)
    {
        currentScore += points;
        scoreText.text = currentScore.ToString();
    }
}

/// <summary>
/// Entries are ordered so index + 1 is the fruit that two equal fruits merge into; points are
/// awarded when that fruit is created.
/// </summary>
[System.Serializable]
public class FruitsList
{
    public GameObject prefab;
    public int points;
}
