/*
 * Drives the end screen as a state machine. In SpawnPizzas it spawns a pizza for each team every
 * delay seconds, and each spawn schedules UpdateScore one second later to add that pizza's score.
 * When both teams have spawned their counts, it waits two seconds, and then WinnerDeciding
 * compares totals, pushes the losing team's pizzas with physics force and places a winner flag, or
 * two flags on a tie. Ten seconds later EndGame removes the PLAYERS object and loads scene 0.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DG.Tweening;
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DisplayScore : MonoBehaviour
{

    [SerializeField] Transform bluePizzaSpawner;
    [SerializeField] Transform redPizzaSpawner;

    [SerializeField] Text blueScore;
    [SerializeField] Text redScore;

    [SerializeField] GameObject pizzaObject;
    [SerializeField] GameObject winnerFlag;

    int currentScoreBlue = 0;
    int currentScoreRed = 0;
    int currentBlue = 0;
    int currentRed = 0;


    bool blueChanged = false;
    bool redChanged = false;

    List<GameObject> bluePizzas;
    List<GameObject> redPizzas;

    List<int> redPizzaScores;
    List<int> bluePizzaScores;

    List<List<GameManager.ingredients>> redIngredients;
    List<List<GameManager.ingredients>> blueIngredients;

    [SerializeField] EndMenuStates state;
    [SerializeField] float force = 100f;
    /// <summary>
    /// The timer runs whenever the state is not Wait, so the first pizzas appear a little over 2 s
    /// after Start.
    /// </summary>
    float timer = 2f;
    [SerializeField] float delay = 2f;

    /// <summary>
    /// Wait freezes the timer, and only the Invoke calls to ChangeState and EndGame move on from
    /// it.
    /// </summary>
    public enum EndMenuStates { Wait, SpawnPizzas, WinnerDeciding, End }; 

    // Start is called before the first frame update
    void Start()
    {
        bluePizzas = new List<GameObject>();
        redPizzas = new List<GameObject>();

        redPizzaScores = GameManager.instance.redPizzaScores;
        bluePizzaScores = GameManager.instance.bluePizzaScores;

        redIngredients = GameManager.instance.redPizzas;
        blueIngredients = GameManager.instance.bluePizzas;
        state = EndMenuStates.SpawnPizzas;

        redScore.text = currentScoreRed.ToString();
        blueScore.text = currentScoreBlue.ToString();
    }

    int bluePizzasSpawned = 0;
    int redPizzasSpawned = 0;
    // Update is called once per frame
    void Update()
    {
        if(state != EndMenuStates.Wait){
            if(timer > 0){
                timer -= Time.deltaTime;
            }
        }

        if(state == EndMenuStates.WinnerDeciding){
            // A lower red total sends red pizzas right with positive x force, and the flag goes to
            // the blue spawner.
            if(currentScoreRed < currentScoreBlue){
                foreach (GameObject r in redPizzas)
                {
                    r.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(force, force/2), UnityEngine.Random.Range(force/4, force/8)));
                }
                Instantiate(winnerFlag, bluePizzaSpawner);
            }else if(currentScoreRed > currentScoreBlue){
                foreach (GameObject r in bluePizzas)
                {
                    // The negative x pushes blue pizzas left, away from the red side.
                    r.GetComponent<Rigidbody2D>().AddForce(new Vector2(-UnityEngine.Random.Range(force, force/2), UnityEngine.Random.Range(force/4, force/8)));
                }
                Instantiate(winnerFlag, redPizzaSpawner);
            }else{
                Instantiate(winnerFlag, bluePizzaSpawner);
                Instantiate(winnerFlag, redPizzaSpawner);
            }
            // Switching to Wait at once makes this branch run a single time, so force and flags
            // are applied once.
            state = EndMenuStates.Wait;
            Invoke("EndGame", 10f);
        }



        if (state == EndMenuStates.SpawnPizzas)
        {
            if (timer < 0)
            {
                if (bluePizzasSpawned < GameManager.instance.bluePizzaAmount)
                {
                    GameObject blue = Instantiate(pizzaObject, bluePizzaSpawner);
                    // Integer division sets the growth, so 5 ingredients add (2, 1) to the scale.
                    blue.transform.localScale += new Vector3(blueIngredients[bluePizzasSpawned].Count / 2, blueIngredients[bluePizzasSpawned].Count / 4);
                    bluePizzas.Add(blue);
                    blue = new GameObject();
                    blueChanged = true;
                    // Both teams share one timer, so pizzas spawned in the same frame appear
                    // together every delay seconds.
                    timer = delay;
                    // When both teams spawn in one frame, the first UpdateScore call handles both
                    // flags and the second finds nothing to do.
                    Invoke("UpdateScore", 1f);
                    bluePizzasSpawned++;
                }
                if (redPizzasSpawned < GameManager.instance.redPizzaAmount)
                {
                    GameObject red = Instantiate(pizzaObject, redPizzaSpawner);
                    red.transform.localScale += new Vector3(redIngredients[redPizzasSpawned].Count / 2, redIngredients[redPizzasSpawned].Count / 4);
                    redPizzas.Add(red);
                    red = new GameObject();
                    redChanged = true;
                    timer = delay;
                    Invoke("UpdateScore", 1f);
                    redPizzasSpawned++;
                }
            }

            // Once all pizzas have spawned, the two-second pause before WinnerDeciding begins.
            if (bluePizzasSpawned >= GameManager.instance.bluePizzaAmount && redPizzasSpawned >= GameManager.instance.redPizzaAmount && state == EndMenuStates.SpawnPizzas)
            {
                state = EndMenuStates.Wait;
                Invoke("ChangeState", 2f);

            }

            if (bluePizzasSpawned >= GameManager.instance.bluePizzaAmount && state != EndMenuStates.SpawnPizzas)
                bluePizzasSpawned = 0;
            if (redPizzasSpawned >= GameManager.instance.redPizzaAmount && state != EndMenuStates.SpawnPizzas)
                redPizzasSpawned = 0;
        }
    }

    void UpdateScore(){
        if (blueChanged){
            // Scores are taken from the front of the lists and removed, and if the list is empty
            // only the pulse plays.
            if (bluePizzaScores.Count > 0){
                currentScoreBlue += bluePizzaScores[0];
                bluePizzaScores.RemoveAt(0);
            }
            blueScore.text = currentScoreBlue.ToString();
            // The pop snaps the text to 130% and eases it back to 1 over 0.5 s.
            blueScore.transform.localScale = new Vector3(1.3f, 1.3f);
            blueScore.transform.DOScale(1, 0.5f);
            blueChanged = false;
        }

        if(redChanged){
            if (redPizzaScores.Count > 0)
            {
                currentScoreRed += redPizzaScores[0];
                redPizzaScores.RemoveAt(0);
            }
            redScore.text = currentScoreRed.ToString();
            redScore.transform.localScale = new Vector3(1.3f, 1.3f);
            redScore.transform.DOScale(1, 0.5f);
            redChanged = false;
        }
    }

    void ChangeState(){
        state = EndMenuStates.WinnerDeciding;
    }

    void EndGame(){
        // GameObject.Find only finds active objects, and scene 0 is build index 0.
        GameObject player = GameObject.Find("PLAYERS");
        if(player != null){
            Destroy(player);
        }
        SceneManager.LoadScene(0);
    }

}
