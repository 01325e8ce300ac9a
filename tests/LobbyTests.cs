// Scene 0: slots, ready-up, the start of the match, the king's letter, game data and phases.
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    /// <summary>
    /// Every PlayerEntry in the scene, in the order FindObjectsOfType gives them; index 0 is taken
    /// as the first slot.
    /// </summary>
    static PlayerEntry[] Slots => All<PlayerEntry>();

    /// <summary>
    /// Holds A on one-based gamepad n for the slot's holdTime plus 0.1 s, then lets go; input A-3
    /// maps to ControllerIndex 2.
    /// </summary>
    void ReadyUp(int gamepad)
    {
        Press("A-" + gamepad);
        Run(Field<float>(Slots[0], "holdTime") + 0.1f);
        Press("A-" + gamepad, 0);
        Run(0.04f);
    }

    [Fact]
    public void AJoinsTheFirstFreeSlotAndBLeavesIt()
    {
        ReadyUp(3);
        Assert.Equal(2, Slots[0].Input.ControllerIndex);
        Assert.Null(Slots[1].Input);
        // B on the same gamepad leaves the slot empty and not ready.
        Press("B-3");
        Run(0.1f);
        Assert.Null(Slots[0].Input);
        Assert.False(Slots[0].IsReady);
    }

    [Fact]
    public void HoldingAReadiesAndLettingGoEarlyFreesTheSlot()
    {
        // A press of only 0.1 s, let go early, leaves the slot empty.
        Press("A-1");
        Run(0.1f);
        Press("A-1", 0);
        Run(0.1f);
        Assert.Null(Slots[0].Input);
        Assert.False(Slots[0].IsReady);

        ReadyUp(1);
        Assert.True(Slots[0].IsReady);
        Assert.Equal(0, Slots[0].Input.ControllerIndex);
    }

    [Fact]
    public void AllFourReadyAndYShowsTheLetterKeepsThePlayersAndLoadsTheMatch()
    {
        // Gamepads 4 down to 1 take the first free slot in turn, so the slots hold indices 3, 2, 1
        // and 0. Within 0.5 s the start prompt is fully shown.
        for (int g = 4; g >= 1; g--) ReadyUp(g);
        CanvasGroup prompt = Field<CanvasGroup>(All<PlayerLobby>()[0], "startGamePrompt");
        Run(0.5f);
        Assert.Equal(1f, prompt.alpha, 2);

        // Y from a ready gamepad loads scene 1 by the next frame. The PLAYERS object keeps the
        // slot order, with the first two players blue.
        Press("Y-2");
        Run(0.02f);
        Assert.True(Logged("Scene loaded: Game (1)"));
        Transform players = GameObject.Find("PLAYERS").transform;
        Assert.Equal(new[] { 3, 2, 1, 0 }, Enumerable.Range(0, 4).Select(i => players.GetChild(i).GetComponent<ControllerInput>().ControllerIndex));
        Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(0, 4).Select(i => players.GetChild(i).GetComponent<Team>().teamBlue));

        // The players appear in the match with their gamepads and teams.
        Run(0.1f);
        // One 0.1 s run later, the match's throwers carry the same gamepads and teams.
        Assert.Equal(new[] { 3, 2, 1, 0 }, All<PlayerThrower>().Select(p => p.GetComponent<ControllerInput>().ControllerIndex));
        Assert.Equal(new[] { "blue", "blue", "red", "red" }, All<PlayerThrower>().Select(p => p.Team));
    }

    [Fact]
    public void TheLetterSetsTheModifiersSpritesAndTextAndItsYLoadsTheMatchSevenSecondsLater()
    {
        Letter letter = GameManager.instance.GetComponent<Letter>();
        // buildLetter fills letterInformation. Entry 0 appears in the text. Entries 1 to 3 name
        // ingredients set to -2 and shown in goodSprites, and entries 4 to 6 name ingredients set
        // to 2 and shown in badSprites.
        letter.buildLetter();
        float[] modifiers = GameManager.instance.pointModifiers;
        string[] info = letter.letterInformation;
        for (int i = 1; i <= 6; i++)
        {
            var type = (GameManager.ingredients)System.Enum.Parse(typeof(GameManager.ingredients), info[i]);
            Assert.Equal(i <= 3 ? -2 : 2, modifiers[(int)type]);
            letterSpriteholder holder = i <= 3 ? letter.goodSprites : letter.badSprites;
            Assert.Same(holder.entry.GetEntry(type).Sprite, holder.sprites[(i - 1) % 3].sprite);
            Assert.Contains(info[i], letter.displayText.text);
        }
        // Six of the 13 modifiers change, so seven stay at 1.
        Assert.Equal(7, modifiers.Count(m => m == 1));
        Assert.Contains(info[0], letter.displayText.text);
        Assert.DoesNotContain("BB", letter.displayText.text);

        // After Y, nothing has loaded by 6.9 s, and by 7.1 s the match has loaded.
        Press("Y-4");
        Run(0.1f);
        Press("Y-4", 0);
        Run(6.8f);
        Assert.False(Logged("Scene loaded: Game"));
        Run(0.2f);
        Assert.True(Logged("Scene loaded: Game (1)"));
    }

    [Fact]
    public void GameDataStartsWithOneModifierPerIngredientAndEmptyLists()
    {
        GameManager data = GameManager.instance;
        // One modifier per ingredient, all 1, before any letter is built.
        Assert.Equal(13, data.pointModifiers.Length);
        Assert.All(data.pointModifiers, m => Assert.Equal(1f, m));
        Assert.Empty(data.bluePizzas);
        Assert.Empty(data.redPizzaScores);
    }

    [Fact]
    public void ChangeStateLeavesExactlyTheChosenPhaseEnabled()
    {
        GameStateManager states = GameManager.instance.gamestateManager;
        // Going through score to play leaves only index 1 switched on, and CurrentStateIndex
        // follows.
        states.changeState(GameStateManager.gameStateEnum.score);
        states.changeState(GameStateManager.gameStateEnum.play);
        Assert.Equal(new[] { false, true, false, false }, states.gameStates.Select(s => s.enabled));
        Assert.Equal(1, states.CurrentStateIndex);

        // The phases on the object are the ones switched off, even when none were set in the inspector.
        GameStateManager unset = new GameObject().AddComponent<GameStateManager>();
        unset.gameObject.AddComponent<GameState>();
        unset.gameObject.AddComponent<GameState>();
        Run(0.02f);
        Assert.Equal(new[] { false, false }, unset.gameStates.Select(s => s.enabled));
    }
}
