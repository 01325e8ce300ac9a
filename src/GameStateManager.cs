/*
 * Switches game phases by keeping one GameState component on this object enabled, and maps each
 * gameStateEnum value to that component's index.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    //state machine///////////////
    public enum gameStateEnum
    {
        main,
        play,
        score,
        end
    }
    public Dictionary<gameStateEnum, int> stateDictionary;

    public GameState[] gameStates;

    private int currentStateIndex;
    public int CurrentStateIndex { get { return currentStateIndex; } }
    // Start is called before the first frame update
    void Start()
    {
        // GetComponents order decides the mapping, so components must sit on the object in main,
        // play, score, end order for indices 0 to 3 to match.
        gameStates = GetComponents<GameState>();
        foreach (GameState st in gameStates)
        {
            st.enabled = false;
        }

        //treba nam dictionary za nase states
        stateDictionary = new Dictionary<gameStateEnum, int>();
        stateDictionary.Add(gameStateEnum.main, 0);
        stateDictionary.Add(gameStateEnum.play, 1);
        stateDictionary.Add(gameStateEnum.score, 2);
        stateDictionary.Add(gameStateEnum.end, 3);




    }

    // Update is called once per frame
    void Update()
    {
    }
    public void changeState(gameStateEnum newState)
    {
        // currentStateIndex starts at 0, so changeState(score) first disables index 0, then
        // enables index 2 and stores 2.
        gameStates[currentStateIndex].enabled = false;
        gameStates[stateDictionary[newState]].enabled = true;
        currentStateIndex = stateDictionary[newState];
        Debug.Log(stateDictionary[newState]);
    }
}
