/*
 * Throws random ingredients from this object's position toward random points in a spawn area, on
 * an endless random timer, acting as the "Chef" thrower for each Throwable it launches. Start
 * schedules the first SpawnIngredient, and each call schedules the next.
 */
using UnityEngine;

public class IngredientSpawner : MonoBehaviour, IThrower
{
    [SerializeField] private IngredientMap ingredients;
	[SerializeField] private GameObject ingredientPrefab;
    [SerializeField] private Collider2D spawnArea;

    [SerializeField] private float minSpawnDelay;
    [SerializeField] private float maxSpawnDelay;

    private float throwStrength;
    /// <summary>
    /// Re-rolled on each read, so every scheduled spawn gets its own delay between the two limits.
    /// </summary>
    private float randomDelay => Random.Range(minSpawnDelay, maxSpawnDelay);

    public string Team
    {
        get
        {
            return "Chef";
        }
    }

    public float ThrowStrength
    {
        get
        {
            return throwStrength;
        }
    }
    public bool HasThrowableEquipped
    {
        get
        {
            return false;
        }
    }

    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }

    private void Start()
    {
        Invoke("SpawnIngredient", randomDelay);
    }

    private void SpawnIngredient ()
    {
        IngredientMap.IngredientEntry entry = ingredients.GetRandomEntry();
        GameObject ingredient = Instantiate(ingredientPrefab, transform.position, Quaternion.identity);
        ingredient.GetComponent<SpriteRenderer>().sprite = entry.Sprite;
        ingredient.GetComponent<IngredientType>().Entry = entry;

        // Picks a target inside the axis-aligned bounds box of spawnArea, which can include points
        // outside the collider's actual shape.
        Vector2 distance = new Vector2(Random.Range(spawnArea.bounds.min.x, spawnArea.bounds.max.x),
            Random.Range(spawnArea.bounds.min.y, spawnArea.bounds.max.y));

        Throwable throwable = ingredient.GetComponent<Throwable>();

        float magnitude = Vector2.Distance(transform.position, distance);
        // Throwable.Throw scales the direction by ThrowStrength, so this must be set before the
        // call; for example, a target 5 units away with Drag 0.2 gives a strength of 1.
        throwStrength = magnitude * throwable.Drag;
        throwable.Throw(this, distance - (Vector2)transform.position);

        Invoke("SpawnIngredient", randomDelay);
    }

    public void OnPickup(Throwable throwable) {}
}
