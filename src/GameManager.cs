/*
 * Holds a GameManager reference in a static field, and creates all its data in Start: one point
 * modifier per ingredient, team point totals and pizza counts, and per-team lists of pizzas with
 * matching score lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{


    public static GameManager instance;

    public enum ingredients
    {
        Anchovi,
        Tomato,
        Pineapple,
        Pepperoni,
        Onion,
        Meatball,
        SpicyPepper,
        Zucchini,
        Gorgonzola,
        Mushroom,
        Sausage,
        Chicken,
        paprika
    }

    public GameStateManager gamestateManager;
    public Dictionary<string, int> ingredientToPointDict;
    public float basePoint = 1f;
    public float[] pointModifiers;
    public int bluePoints;
    public int redPoints;

    public int bluePizzaAmount;
    public int redPizzaAmount;

    public List<List<ingredients>> bluePizzas;
    public List<List<ingredients>> redPizzas;

    public List<int> bluePizzaScores;
    public List<int> redPizzaScores;


    // Start is called before the first frame update
    void Start()
    {
        instanceCheck();
        // The array length is taken from the enum, so adding an ingredient adds a modifier slot
        // without other changes; with the 13 values it holds 13 entries.
        pointModifiers = new float[System.Enum.GetNames(typeof(ingredients)).Length];


        // Every modifier starts at 1, so no ingredient differs until something else changes its
        // slot.
        for (int i = 0; i < pointModifiers.Length; i++)
        {
            pointModifiers[i] = 1;
        }

        pointModifiers[(int)ingredients.Anchovi] = 1;



        // Each inner list holds one pizza's ingredients; the score lists are separate and are not
        // tied to these lists.
        bluePizzas = new List<List<ingredients>>();
        redPizzas = new List<List<ingredients>>();

        bluePizzaScores = new List<int>();
        redPizzaScores = new List<int>();




    }

    // Update is called once per frame
    void Update()
    {

    }
    void instanceCheck()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
    }
}
