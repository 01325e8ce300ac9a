/*
 * Scores a delivered pizza by summing each ingredient's point modifier from the game manager, then
 * adds the score to the blue or red team's points, pizza count, pizza list and score list. The
 * team must be exactly "blue" or "red"; any other string is only logged, but its score is still
 * returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class CalculatePizzaScore : MonoBehaviour
{
    private AudioSource failAudio;
    // Start is called before the first frame update
    void Start()
    {
        failAudio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }


    //Makes a pizza and calculates its score
    public static int GetIngredientsScore(List<GameManager.ingredients> ingredients, string team)
    {
        int score = 0;

        int scoreMultiplier = 2 ^ ingredients.Count;
        if (scoreMultiplier > 16)
        {
            scoreMultiplier = 16;
        }

        for (int i = 0; i < ingredients.Count; i++)
        {
            // The enum value indexes pointModifiers, so ingredients worth 2, 2, -2 and 1 sum to 3,
            // and an empty list scores 0.
            score += (int) GameManager.instance.pointModifiers[(int)ingredients[i]];
        }

        if(team == "blue")
        {
            GameManager.instance.bluePoints += score;
            GameManager.instance.bluePizzaAmount++;
            GameManager.instance.bluePizzas.Add(ingredients);
            GameManager.instance.bluePizzaScores.Add(score);
            foreach (int a in GameManager.instance.bluePizzaScores)
            {
                Debug.Log(a);
            }
            Debug.Log("Blue team was given" + score);
        }
        else if (team == "red")
        {
            GameManager.instance.redPoints += score;
            GameManager.instance.redPizzaAmount++;
            GameManager.instance.redPizzas.Add(ingredients);
            GameManager.instance.redPizzaScores.Add(score);
            Debug.Log("red team was given" + score);
        }
        else
        {
            Debug.Log(team);
        }
        return score;
    }
}
