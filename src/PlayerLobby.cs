/*
 * Runs a controller-assignment lobby: an unused controller pressing A takes the first free player
 * slot, and pressing B on an assigned one frees it. When every PlayerEntry reports IsReady, a
 * start prompt fades in. Pressing Y on any lobby controller then builds the letter, strips each
 * entry down to a player with a fresh ControllerInput on the same controller index, keeps them
 * under a persistent "PLAYERS" object and loads scene 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PlayerLobby : MonoBehaviour
{
	[SerializeField] private CanvasGroup startGamePrompt;

    [SerializeField] private ControllerInput[] inputs;
    [SerializeField] private PlayerEntry[] playerEntries;

    public GameObject letterPrefab;

    /// <summary>
    /// Indexed like playerEntries; true only means the slot holds a controller, separate from the
    /// entry's own IsReady.
    /// </summary>
    private bool[] playersReady;
    private List<ControllerInput> unusedControllers;
    private List<ControllerInput> usedControllers;

    public bool AreAllPlayersReady
    {
        get
        {
            for (int i = 0; i < playerEntries.Length; i++)
            {
                if (!playerEntries[i].IsReady) return false;
            }
            return true;
        }
    }

    private bool gameInitialized = false;

    void Start ()
    {
        unusedControllers = new List<ControllerInput>();
        usedControllers = new List<ControllerInput>();

        // Every configured controller starts out unassigned.
        unusedControllers.AddRange(inputs);

        startGamePrompt.alpha = 0;
        playersReady = new bool[playerEntries.Length];
    }

    private void InitGame()
    {
        GameObject persistors = new GameObject("PLAYERS");
        // Keeps the stripped player objects alive through the scene load at the end.
        DontDestroyOnLoad(persistors);

        for (int i = 0; i < playerEntries.Length; i++)
        {
            int input = playerEntries[i].Input.ControllerIndex;
            GameObject player = playerEntries[i].gameObject;

            // Unity applies Destroy after the current frame, so playerEntries[i] and its transform
            // can still be read later in this iteration.
            Destroy(playerEntries[i].Input.gameObject);
            Destroy(playerEntries[i]);

            for (int j = 0; j < playerEntries[i].transform.childCount; j++)
            {
                Destroy(playerEntries[i].transform.GetChild(j).gameObject);
            }

            // Reuses the saved index so the player keeps the same physical controller in the next
            // scene.
            player.AddComponent<ControllerInput>().SetIndex(input);
            player.transform.SetParent(persistors.transform);
        }

        gameInitialized = true;

		SceneManager.LoadScene(1);
    }
    
	void Update ()
    {
        // player unassignment
        for (int p = playerEntries.Length - 1; p >= 0; p--)
        {
            ControllerInput playerInput = playerEntries[p].Input;
            PlayerEntry playerEntry = playerEntries[p];

            if (playerInput == null) continue;

            if (playerInput.B)
            {
                UnassignPlayer(playerEntry, playerInput);
                continue;
            }
        }

        for (int i = 0; i < unusedControllers.Count; i++)
        {
            ControllerInput input = unusedControllers[i];
            if (!input.A) continue;
            int j = FindFirstEmptySlot();
            // When no slot is free, the rest of Update, including the start check, is skipped this
            // frame.
            if (j < 0) return;

            AssignPlayer(playerEntries[j], input);
            // AssignPlayer removes this controller from unusedControllers, so stepping back keeps
            // the following one from being skipped.
            i--;
        }

        if (AreAllPlayersReady && !gameInitialized)
        {
            // Starts the fade only from fully hidden, so it isn't restarted every frame while all
            // players are ready.
            if (startGamePrompt.alpha <= 0)
            {
                // Kills any running fade on the prompt so a fade-out and a fade-in never run at
                // once.
                DOTween.Kill(startGamePrompt);
                startGamePrompt.DOFade(1, .35f);
            }            
            
            for (int i = 0; i < inputs.Length; i++)
            {
                if (inputs[i].Y)
                {
                    letterPrefab.SetActive(true);
                    GameManager.instance.GetComponent<Letter>().buildLetter();
                    InitGame();
                    gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    private void AssignPlayer(PlayerEntry player, ControllerInput input)
    {
        player.SetInput(input);
        unusedControllers.Remove(input);
        usedControllers.Add(input);

        int index = System.Array.IndexOf(playerEntries, player);
        // Marks the slot occupied immediately, so a second A press in the same frame goes to the
        // next slot.
        playersReady[index] = true;

        player.PlayerReadiedEvent += OnPlayerReadied;
        player.PlayerReleasedEvent += OnPlayerReleased;
    }

    private void UnassignPlayer(PlayerEntry player, ControllerInput input)
    {
        player.PlayerReadiedEvent -= OnPlayerReadied;
        player.PlayerReleasedEvent -= OnPlayerReleased;

        player.OnBPressed();
        player.SetInput(null);
        unusedControllers.Add(input);
        usedControllers.Remove(input);

        int index = System.Array.IndexOf(playerEntries, player);
        playersReady[index] = false;

        if (startGamePrompt.alpha > 0)
        {
            DOTween.Kill(startGamePrompt);
            startGamePrompt.DOFade(0, .35f);
        }
    }

    private void OnPlayerReadied(PlayerEntry player)
    {
        int index = System.Array.IndexOf(playerEntries, player);
        playersReady[index] = true;
    }
    private void OnPlayerReleased(PlayerEntry player)
    {
        UnassignPlayer(player, player.Input);
    }

    /// <summary>
    /// Returns the lowest slot index without a controller, or -1 when every slot is taken.
    /// </summary>
    private int FindFirstEmptySlot()
    {
        for (int i = 0; i < playersReady.Length; i++)
        {
            if (!playersReady[i]) return i;
        }
        return -1;
    }
}
