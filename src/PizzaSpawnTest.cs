/*
 * On Start, calls MarkGameAsStarted on a found PizzaSpawner; throws if none exists.
 */
using UnityEngine;

public class PizzaSpawnTest : MonoBehaviour
{
    private void Start()
    {
        FindObjectOfType<PizzaSpawner>().MarkGameAsStarted();
    }
}
