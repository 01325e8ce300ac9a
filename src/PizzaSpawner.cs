/*
 * Keeps the pizza count topped up by throwing pizzas from this object toward random points in
 * spawnArea after random delays. The cap is startPizzaCount until the game starts and
 * maxPizzaCount afterwards; the game starts through MarkGameAsStarted or the first reported steal.
 * Pizzas already spawned are counted in pizzasInGame, and scheduled ones in pizzasInQueue.
 */
using System.Collections.Generic;
using UnityEngine;

public class PizzaSpawner : MonoBehaviour, IThrower
{
    [SerializeField] private GameObject pizzaPrefab;
    [SerializeField] private int startPizzaCount;
    [SerializeField] private int maxPizzaCount;

    [SerializeField] private Collider2D spawnArea;

    [SerializeField] private float minDelay;
    [SerializeField] private float maxDelay;

    private List<Throwable> pizzasInGame;

    private bool gameStarted;
    private float throwStrength;
    /// <summary>
    /// Incremented when a SpawnPizza call is scheduled and decremented when that call runs.
    /// </summary>
    private int pizzasInQueue;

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
            // Always true, so Throwable.OnTriggerEnter2D never hands a pizza to the spawner
            // itself.
            return true;
        }
    }

    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }

    public void SpawnFirstPizza()
    {
        Invoke("SpawnPizza", Random.Range(minDelay, maxDelay));
        pizzasInQueue++;
    }

    public void MarkGameAsStarted()
    {
        gameStarted = true;
    }

    private void Awake()
    {
        pizzasInGame = new List<Throwable>();
    }

    private void Start()
    {
        PlayerThrower[] throwers = FindObjectsOfType<PlayerThrower>();

        for (int i = 0; i < throwers.Length; i++)
        {
            throwers[i].PizzaStealEvent += OnPizzaStolen;
        }
    }

    private void OnPizzaStolen(IThrower thrower, PlayerThrower catcher)
    {
        if (!gameStarted)
        {
            MarkGameAsStarted();

            // Unsubscribes from the player who threw the stolen pizza, not the catcher; later
            // steals change nothing once gameStarted is true.
            PlayerThrower player = thrower.GameObject.GetComponent<PlayerThrower>();
            if (player == null) return;
            player.PizzaStealEvent -= OnPizzaStolen;
        }
    }

    private void Update()
    {
        for (int i = pizzasInGame.Count - 1; i >= 0; i--)
        {
            // Destroyed pizzas compare equal to null in Unity, so removing them frees room under
            // the cap.
            if (pizzasInGame[i] == null)
            {
                pizzasInGame.RemoveAt(i);
            }
        }

        int maxPizzas = gameStarted ? maxPizzaCount : startPizzaCount;

        // The bound is re-evaluated as pizzasInQueue grows, so a deficit of 4 schedules 2 this
        // frame (i=0 vs 4, i=1 vs 3, stop at 2 vs 2), then 1, then 1 on later frames.
        for (int i = 0; i < maxPizzas - (pizzasInGame.Count + pizzasInQueue); i++)
        {
            Invoke("SpawnPizza", Random.Range(minDelay, maxDelay));
            pizzasInQueue++;
        }
    }

    private void SpawnPizza()
    {
        Vector2 distance = new Vector2(Random.Range(spawnArea.bounds.min.x, spawnArea.bounds.max.x),
            Random.Range(spawnArea.bounds.min.y, spawnArea.bounds.max.y));

        SpawnPizza(distance);
    }

    private void SpawnPizza(Vector2 position)
    {
        GameObject pizza = Instantiate(pizzaPrefab, transform.position, Quaternion.identity);
        Throwable throwable = pizza.GetComponent<Throwable>();

        float magnitude = Vector2.Distance(transform.position, position);
        // Read by Throw just below; for example, a spawner at (0,0) with a target at (3,4) and
        // Drag 0.2 gives magnitude 5 and strength 1.
        throwStrength = magnitude * throwable.Drag;
        pizzasInQueue--;
        throwable.Throw(this, position - (Vector2)transform.position);
        pizzasInGame.Add(throwable);
    }

    public void OnPickup(Throwable throwable) {}
}
