// Scene 2: the score show; the editor's menu; the start's own round.
using System.IO;
using System.Linq;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test begins in the lobby that GameTest's constructor loads. Show then fills the game data
/// and moves on to the end screen.
/// </summary>
public class EndTests : GameTest
{
    /// <summary>
    /// The end screen's DisplayScore, set by Show. Spawner, Score and Flags read its non-public
    /// fields by reflection, so renaming those fields breaks these helpers.
    /// </summary>
    DisplayScore show;

    Transform Spawner(string team) => Field<Transform>(show, team + "PizzaSpawner");
    string Score(string team) => Field<Text>(show, team + "Score").text;
    /// <summary>
    /// Counts the children of a team's spawner that have no Rigidbody2D; the tests take these as
    /// flags, since the pizzas checked below carry one.
    /// </summary>
    int Flags(string team) => Enumerable.Range(0, Spawner(team).childCount).Count(i => Spawner(team).GetChild(i).GetComponent<Rigidbody2D>() == null);

    // The end screen after a match in which each team delivered pizzas of these ingredient counts,
    // each scoring one point an ingredient.
    void Show(int[] blue, int[] red)
    {
        GameManager data = GameManager.instance;
        foreach (int n in blue)
        {
            // Blue pizzas are all Tomato and red ones all Onion, each recorded with a score of n
            // for its n ingredients.
            data.bluePizzas.Add(Enumerable.Repeat(GameManager.ingredients.Tomato, n).ToList());
            data.bluePizzaScores.Add(n);
            data.bluePizzaAmount++;
        }
        foreach (int n in red)
        {
            data.redPizzas.Add(Enumerable.Repeat(GameManager.ingredients.Onion, n).ToList());
            data.redPizzaScores.Add(n);
            data.redPizzaAmount++;
        }
        // The load takes effect at the end of a frame, so the DisplayScore exists only after the
        // following 0.02 s run.
        SceneManager.LoadScene(2);
        Run(0.02f);
        show = All<DisplayScore>()[0];
    }

    [Fact]
    public void EachTeamsPizzasAppearSizedByTheirIngredientsWhileTheScoreCountsUpThenTheWinnerShowsAndTheLobbyReturns()
    {
        GameObject players = new GameObject("PLAYERS");
        // Kept across loads, so that the last asserts can show the return to the lobby removes it.
        Object.DontDestroyOnLoad(players);
        // Blue scores 1 + 5 = 6 against red's 2. After 3.2 s each team shows only its first pizza,
        // and after 5.2 s blue shows its total. The one- and five-ingredient pizzas are scaled 1
        // and 3.
        Show(new[] { 1, 5 }, new[] { 2 });
        Run(3.2f);
        Assert.Equal(("1", "2"), (Score("blue"), Score("red")));
        Run(2f);
        Assert.Equal("6", Score("blue"));
        Assert.Equal(new[] { 1f, 3f }, Enumerable.Range(0, 2).Select(i => Spawner("blue").GetChild(i).localScale.x));
        Assert.Equal(1, Spawner("red").childCount);
        Run(2.5f);
        // Blue wins 6 to 2, so blue gets one flag and red none. Red's pizza is pushed right while
        // blue's stays still.
        Assert.Equal((1, 0), (Flags("blue"), Flags("red")));
        Assert.True(Spawner("red").GetChild(0).GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(Spawner("blue").GetChild(0).GetComponent<Rigidbody2D>().velocity == Vector2.zero);
        // Ten more seconds reach the lobby load, which removes the kept PLAYERS object.
        Run(10f);
        Assert.True(players == null);
        Assert.True(Logged("Scene loaded: Lobby (0)"));
    }

    /// <summary>
    /// 1 against 3 is a red win: red gets the flag and blue's pizza is pushed left. 2 against 2 is
    /// a tie: each team gets a flag and neither pizza moves.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 0, 1)]
    [InlineData(2, 2, 1, 1)]
    public void TheWinnersGetAFlagAndTheLosersPizzasArePushedAway(int blue, int red, int blueFlags, int redFlags)
    {
        Show(new[] { blue }, new[] { red });
        Run(6f);
        Assert.Equal((blueFlags, redFlags), (Flags("blue"), Flags("red")));
        // Blue's pizza moves left exactly when blue has no flag.
        Assert.Equal(blueFlags == 0, Spawner("blue").GetChild(0).GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.True(Spawner("red").GetChild(0).GetComponent<Rigidbody2D>().velocity == Vector2.zero);
    }

    [Fact]
    public void TheMenuWritesANewIngredientMapInAssetsOrTheSelectedAssetsFolderUnderANameNotYetTaken()
    {
        // The editor writes Assets under the working directory, so a temporary one is used, and
        // the finally block restores the old one and deletes it.
        string home = Directory.GetCurrentDirectory(), work = Directory.CreateTempSubdirectory().FullName;
        Directory.SetCurrentDirectory(work);
        try
        {
            Selection.activeObject = null;
            // With nothing selected, the second run finds the first name taken and adds 1.
            Program.Main(new[] { "--menu", "Assets/Create/IngredientMap" });
            Selection.activeObject = null;
            Program.Main(new[] { "--menu", "Assets/Create/IngredientMap" });
            Assert.StartsWith("IngredientMap", File.ReadAllText("Assets/New IngredientMap.asset"));
            Assert.True(File.Exists("Assets/New IngredientMap 1.asset"));

            Selection.activeObject = ScriptableObject.CreateInstance<IngredientMap>();
            // Once the selected asset lives in Assets/Maps, the new map goes into that folder.
            AssetDatabase.CreateAsset(Selection.activeObject, "Assets/Maps/Selected.asset");
            Program.Main(new[] { "--menu", "Assets/Create/IngredientMap" });
            Assert.True(File.Exists("Assets/Maps/New IngredientMap.asset"));
        }
        finally
        {
            Directory.SetCurrentDirectory(home);
            Directory.Delete(work, true);
        }
    }

    [Fact]
    public void SpawnPointGizmosAreDrawnInTheEditorsSceneView()
    {
        SceneManager.LoadScene(1);
        Host.Frame();
        GameInitializer init = All<GameInitializer>()[0];
        // The test passes if the non-public OnDrawGizmos, called by reflection, throws nothing.
        typeof(GameInitializer).GetMethod("OnDrawGizmos", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(init, null);
    }

    [Fact]
    public void TheStartPlaysTheExampleRoundFromLobbyToLobby()
    {
        // The script path is relative to the working directory. Two lobby loads are expected in
        // the log, the round ending back in scene 0.
        Program.Play(File.ReadLines("../../../../example/play.txt"));
        Assert.True(Logged("Scene loaded: Game (1)"));
        Assert.True(Logged("team was given"));
        Assert.True(Logged("Scene loaded: EndScreen (2)"));
        Assert.Equal(2, Log.Count(l => l.Contains("Scene loaded: Lobby (0)")));
    }
}
