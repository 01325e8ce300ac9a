// Each test starts the game as example/ does (the three scenes, scene 0 loaded) on the stand-ins,
// and drives it by gamepad inputs and frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();

    protected GameTest()
    {
        Host.Reset();
        Host.Output = Log.Add;
        Scenes.Register();
        Host.LoadFirstScene();
        Run(0.1f);
    }

    public void Dispose()
    {
        Host.Reset();
        Host.Output = Console.WriteLine;
    }

    protected static void Run(float seconds)
    {
        for (float end = Host.Time + seconds - 0.001f; Host.Time < end;) Host.Frame();
    }

    protected static void Press(string input, float value = 1) => Host.SetInput(input, value);

    protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    protected static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

    protected bool Logged(string text) => Log.Any(l => l.Contains(text));

    protected GameObject pizzaPrefab, ingredientPrefab;
    protected IngredientMap map;

    // Scene 1 as the letter's Y loads it: four default players. Quiet takes the chef and the
    // ingredient spawner away, so that only what a test throws flies.
    protected void LoadGame(bool quiet = true)
    {
        SceneManager.LoadScene(1);
        Run(0.04f);
        pizzaPrefab = Field<GameObject>(All<PizzaSpawner>()[0], "pizzaPrefab");
        ingredientPrefab = Field<GameObject>(All<IngredientSpawner>()[0], "ingredientPrefab");
        map = Field<IngredientMap>(All<IngredientSpawner>()[0], "ingredients");
        if (!quiet) return;
        UnityEngine.Object.Destroy(All<PizzaSpawner>()[0].gameObject);
        UnityEngine.Object.Destroy(All<IngredientSpawner>()[0].gameObject);
        Run(0.02f);
    }

    protected static Throwable Spawn(GameObject prefab, Vector3 position) =>
        UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<Throwable>();

    // An ingredient of that type, lying (or flying) where it is put.
    protected Throwable Ingredient(GameManager.ingredients type, Vector3 position, bool onGround)
    {
        Throwable ingredient = Spawn(ingredientPrefab, position);
        ingredient.GetComponent<IngredientType>().Entry = map.GetEntry(type);
        ingredient.GetComponent<SpriteRenderer>().sprite = map.GetEntry(type).Sprite;
        ingredient.onGround = onGround;
        return ingredient;
    }

    protected static PlayerThrower Player(int index) => All<PlayerThrower>()[index];

    // A new pizza from the chef's prefab, put where a player catches it.
    protected Throwable CaughtPizza(PlayerThrower player)
    {
        Throwable pizza = Spawn(pizzaPrefab, player.transform.position);
        Run(0.6f);
        return pizza;
    }
}
