// Scene 1: players, the chef, throwing and catching, toppings, delivery, effects, timer, sounds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameManager.ingredients;

/// <summary>
/// Most tests use LoadGame's quiet default, so only the objects a test spawns move. The tests of
/// the chef and the spawner pass quiet: false.
/// </summary>
public class MatchTests : GameTest
{
    [Fact]
    public void WithoutLobbyPlayersFourDefaultPlayersAppear()
    {
        LoadGame();
        // With no PLAYERS object from the lobby, gamepads 0 to 3 appear in order, the first two
        // blue.
        Assert.Equal(new[] { 0, 1, 2, 3 }, All<PlayerThrower>().Select(p => p.GetComponent<ControllerInput>().ControllerIndex));
        Assert.Equal(new[] { "blue", "blue", "red", "red" }, All<PlayerThrower>().Select(p => p.Team));
    }

    [Fact]
    public void TheLeftStickWalksAndTheSpriteFacesTheWay()
    {
        LoadGame();
        Transform player = Player(0).transform;
        SpriteRenderer sprite = Field<SpriteRenderer>(player.GetComponent<PlayerController>(), "playerSprite");
        float x = player.position.x;
        // Holding the stick left for 0.2 s moves player 0 over half a unit left and flips the
        // sprite. Pushing right unflips it within one frame.
        Press("Horizontal-Left-1", -1);
        Run(0.2f);
        Assert.True(player.position.x < x - 0.5f);
        Assert.True(sprite.flipX);
        Press("Horizontal-Left-1", 1);
        Run(0.02f);
        Assert.False(sprite.flipX);
    }

    [Fact]
    public void TheRightTriggerDashesAlongTheStickThenWaitsOutTheCooldown()
    {
        LoadGame();
        Dash dash = Player(0).GetComponent<Dash>();
        // The stick is held right first, so the dash goes right. The trigger plays a sound through
        // a new AudioSource on the sound manager and sets the DashRight animator parameter.
        Press("Horizontal-Left-1", 1);
        Run(0.02f);
        float x = dash.transform.position.x;
        Press("Trigger-Right-1");
        Run(0.02f);
        Assert.NotNull(SoundManager.Instance.GetComponent<AudioSource>());
        Assert.True(Field<Dictionary<string, bool>>(dash.GetComponentInChildren<Animator>(), "parameters")["DashRight"]);
        // Over dashTime the player passes more than dashSpeed units. In the next 0.1 s, with the
        // trigger still held, it moves less than half that, so no new dash has started.
        Run(dash.dashTime);
        Assert.True(dash.transform.position.x > x + dash.dashSpeed);
        x = dash.transform.position.x;
        Run(0.1f);
        Assert.True(dash.transform.position.x < x + dash.dashSpeed / 2);
    }

    [Fact]
    public void PlayersStayOnScreenAndTheirDepthFollowsY()
    {
        LoadGame();
        Transform player = Player(2).transform;
        // Dropped far beyond the bottom right, player 2 is pulled back to within one unit of the
        // corner that ScreenToWorldPoint gives for (width, 0), and its z is set equal to its y.
        player.position = new Vector3(50, -50, 0);
        Run(0.04f);
        Vector3 corner = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        Assert.InRange(player.position.x, corner.x - 1, corner.x);
        Assert.InRange(player.position.y, corner.y, corner.y + 1);
        Assert.Equal(player.position.y, player.position.z, 3);
    }

    [Fact]
    public void TheChefKeepsTheStartCountOfPizzasInPlayThenTheFullCountOnceTheGameHasStarted()
    {
        LoadGame(quiet: false);
        PizzaSpawner chef = All<PizzaSpawner>()[0];
        // The chef's own list, read by reflection, so the counts follow its spawns and removals.
        List<Throwable> pizzas = Field<List<Throwable>>(chef, "pizzasInGame");
        Run(5);
        // Before any steal, the chef keeps startPizzaCount pizzas in play.
        Assert.Equal(Field<int>(chef, "startPizzaCount"), pizzas.Count);

        Player(0).PizzaStealEvent(Player(2), Player(0)); // blue catches a red throw
        // After a steal the chef keeps maxPizzaCount pizzas, and SpawnFirstPizza adds one more
        // beyond that.
        Run(5);
        Assert.Equal(Field<int>(chef, "maxPizzaCount"), pizzas.Count);
        chef.SpawnFirstPizza();
        Run(5);
        Assert.Equal(Field<int>(chef, "maxPizzaCount") + 1, pizzas.Count);
    }

    [Fact]
    public void TheSpawnerThrowsARandomIngredientOfItsMapAgainAndAgain()
    {
        LoadGame(quiet: false);
        // Only the ingredient spawner is left, so every IngredientType found comes from it.
        UnityEngine.Object.Destroy(All<PizzaSpawner>()[0].gameObject);
        IngredientSpawner spawner = All<IngredientSpawner>()[0];
        Run(Field<float>(spawner, "maxSpawnDelay"));
        // After one maxSpawnDelay an ingredient from the map exists, its sprite matches its entry,
        // and it is already away from the spawner.
        IngredientType first = All<IngredientType>()[0];
        Assert.Contains(first.Entry, map.ingredients);
        Assert.Same(first.Entry.Sprite, first.GetComponent<SpriteRenderer>().sprite);
        Assert.NotEqual(spawner.transform.position, first.transform.position);
        // Two more delays give at least three ingredients.
        Run(Field<float>(spawner, "maxSpawnDelay") * 2);
        Assert.True(All<IngredientType>().Length >= 3);
    }

    [Fact]
    public void AFreePlayerCatchesAThrowableAndACatchOfTheOtherTeamsPizzaIsASteal()
    {
        LoadGame();
        PlayerThrower blue = Player(0), red = Player(2);
        (IThrower thrower, PlayerThrower catcher) steal = (null, null);
        blue.PizzaStealEvent += (t, c) => steal = (t, c);
        // A pizza appearing on red is caught within a frame and parented to red. With no thrower,
        // this is not a steal.
        Throwable pizza = Spawn(pizzaPrefab, red.transform.position);
        Run(0.02f);
        Assert.True(pizza.equipped);
        Assert.Same(red.transform, pizza.transform.parent);
        Assert.NotNull(SoundManager.Instance.GetComponent<AudioSource>());
        Assert.Null(steal.catcher);

        // Red throws it with no velocity. Moving it onto blue makes blue catch it, which raises
        // the steal event with red as thrower and blue as catcher.
        pizza.Throw(red, Vector2.zero);
        Run(0.04f);
        pizza.transform.position = blue.transform.position;
        Run(0.04f);
        Assert.Same(blue.transform, pizza.transform.parent);
        Assert.Same(red, steal.thrower);
        Assert.Same(blue, steal.catcher);

        // A thrower's own throw flies through it, and only once it has left can it be caught back.
        PlayerThrower own = Player(1);
        own.transform.position = new Vector3(0, -4, 0);
        // The pizza starts two units left of own and is thrown right through it. After 1.3 s it is
        // still free, and once placed on own it is caught.
        Throwable back = Spawn(pizzaPrefab, new Vector3(-2, -4, 0));
        Run(0.02f);
        back.Throw(own, new Vector2(1, 0));
        Run(1.3f);
        Assert.False(back.equipped);
        back.transform.position = own.transform.position;
        Run(0.04f);
        Assert.Same(own.transform, back.transform.parent);
    }

    [Fact]
    public void TheRightStickAimsAndLettingItRestThrowsOppositeTheAim()
    {
        LoadGame();
        PlayerThrower player = Player(0);
        Throwable pizza = CaughtPizza(player);
        ThrowingArrow arrow = player.GetComponentInChildren<ThrowingArrow>();
        // Aiming left shows the arrow at full alpha and slows walking to 0.005.
        Press("Horizontal-Right-1", -1);
        Run(0.1f);
        Assert.Equal(1f, arrow.Color.a);
        Assert.Equal(0.005f, player.GetComponent<PlayerController>().moveSpeed);

        // Letting the stick rest throws within 0.26 s. After 1.5 s the pizza lies 5 to 6 units
        // right of the player, opposite the aim, and the arrow is hidden again.
        Press("Horizontal-Right-1", 0);
        Run(0.26f);
        Assert.Null(pizza.transform.parent);
        Assert.Same(player, pizza.thrownBy);
        Assert.False(pizza.equipped);
        Run(1.5f);
        Assert.True(pizza.onGround);
        Assert.InRange(pizza.transform.position.x, player.transform.position.x + 5, player.transform.position.x + 6);
        Assert.Equal(0f, arrow.Color.a);
    }

    [Fact]
    public void AThrowableStopperStopsAFlyingPizza()
    {
        LoadGame();
        PlayerThrower thrower = Player(0);
        // All players are moved to one far corner, so none of them catches the pizza.
        foreach (PlayerThrower player in All<PlayerThrower>()) player.transform.position = new Vector3(-8, 4, 0);
        Transform stopper = All<ThrowableStopper>()[0].transform;
        Throwable pizza = Spawn(pizzaPrefab, stopper.position + new Vector3(-2, 0, 0));
        Run(0.02f);
        // Thrown right from two units before the stopper, the pizza must land between its start
        // and the left edge of the stopper's collider.
        pizza.Throw(thrower, new Vector2(1, 0));
        Run(0.6f);
        Assert.True(pizza.onGround);
        Assert.InRange(pizza.transform.position.x, stopper.position.x - 2, stopper.GetComponent<Collider2D>().bounds.min.x);
    }

    [Fact]
    public void APizzaGrowsANewSlotInFlightUpToItsGrowLimit()
    {
        LoadGame();
        PlayerThrower player = Player(0);
        Throwable pizza = CaughtPizza(player);
        Growth growth = pizza.GetComponent<Growth>();
        // In 1.5 s of flight the pizza grows from one slot to two and scales to 1.1.
        pizza.Throw(player, new Vector2(1, 0));
        Run(1.5f);
        Assert.Equal(2, growth.Size);
        Assert.Equal(2, pizza.GetComponentsInChildren<IngredientSlot>().Length);
        Assert.Equal(1.1f, pizza.transform.localScale.x, 3);

        // Three more grows, a second each, end at growLimit.
        for (int i = 0; i < 3; i++)
        {
            growth.StartGrow();
            Run(1f);
        }
        Assert.Equal(Field<int>(growth, "growLimit"), growth.Size);
    }

    [Fact]
    public void APizzaTakesIngredientsByItsRuleWhileItHasFreeSlots()
    {
        LoadGame();
        Throwable held = CaughtPizza(Player(0));
        PickUpIngredient topping = held.GetComponent<PickUpIngredient>();
        // On the held pizza a lying ingredient is ignored. A flying Tomato is taken and destroyed,
        // fills a slot, and is shown by the first holder Image with its map sprite.
        Ingredient(Onion, held.transform.position, true);
        Run(0.04f);
        Assert.Empty(topping.ingredientsPickedUp);

        Throwable flying = Ingredient(Tomato, held.transform.position, false);
        Run(0.04f);
        Assert.Equal(new[] { Tomato }, topping.ingredientsPickedUp);
        Assert.True(flying == null);
        Assert.True(held.GetComponentInChildren<IngredientSlot>().IsFilled);
        Image shown = held.GetComponent<ingredientHolder>().ingredients[0];
        Assert.True(shown.enabled);
        Assert.Same(map.GetEntry(Tomato).Sprite, shown.sprite);

        // With no free slot left, the pizza refuses the Chicken, which stays.
        Throwable full = Ingredient(Chicken, held.transform.position, false);
        Run(0.04f);
        Assert.Single(topping.ingredientsPickedUp);
        Assert.False(full == null);

        // A pizza lying on the ground takes an ingredient lying at the same spot.
        Throwable lying = Spawn(pizzaPrefab, new Vector3(0, -4, 0));
        lying.onGround = true;
        Ingredient(Mushroom, new Vector3(0, -4, 0), true);
        Run(0.04f);
        Assert.Equal(new[] { Mushroom }, lying.GetComponent<PickUpIngredient>().ingredientsPickedUp);
    }

    [Fact]
    public void APizzaThrownIntoTheDeliveryBoxScoresItsIngredientsForTheThrowersTeam()
    {
        LoadGame();
        PlayerThrower player = Player(1);
        Throwable pizza = CaughtPizza(player);
        // Player 1 is blue. The Tomato's modifier is set to 2 before the pickup frames run.
        Ingredient(Tomato, pizza.transform.position, false);
        GameManager.instance.pointModifiers[(int)Tomato] = 2;
        Run(0.04f);
        Animator box = GameObject.Find("DeliveryBox").GetComponentInParent<Animator>();
        // Thrown straight at the box, the pizza is gone within 1.5 s. Blue gains 2 for one Tomato
        // at 2, the pizza and its score are recorded, and the box's Fire parameter is set.
        pizza.Throw(player, (box.transform.position - pizza.transform.position).normalized);
        Run(1.5f);
        Assert.True(pizza == null);
        Assert.Equal(2, GameManager.instance.bluePoints);
        Assert.Equal(new[] { 2 }, GameManager.instance.bluePizzaScores);
        Assert.Equal(new[] { Tomato }, GameManager.instance.bluePizzas.Single());
        Assert.True(Field<Dictionary<string, bool>>(box, "parameters")["Fire"]);
    }

    [Fact]
    public void APizzaScoresTheSumOfItsIngredientsModifiersForItsTeamOnly()
    {
        GameManager data = GameManager.instance;
        Letter letter = data.GetComponent<Letter>();
        letter.buildLetter();
        // Letter entry 1 has modifier -2 and entry 4 has 2. plain is the first ingredient not
        // named in the letter, so it keeps 1.
        var minus = (GameManager.ingredients)System.Enum.Parse(typeof(GameManager.ingredients), letter.letterInformation[1]);
        var plus = (GameManager.ingredients)System.Enum.Parse(typeof(GameManager.ingredients), letter.letterInformation[4]);
        var plain = System.Enum.GetValues(typeof(GameManager.ingredients)).Cast<GameManager.ingredients>()
            .First(i => !letter.letterInformation.Contains(i.ToString()));

        // Blue gets -2 + 2 + 1 = 1 and red gets 2 + 2 = 4. For a null team, -2 is still returned
        // but added to no team, as the points, counts and red scores show.
        Assert.Equal(1, CalculatePizzaScore.GetIngredientsScore(new List<GameManager.ingredients> { minus, plus, plain }, "blue"));
        Assert.Equal(4, CalculatePizzaScore.GetIngredientsScore(new List<GameManager.ingredients> { plus, plus }, "red"));
        Assert.Equal(-2, CalculatePizzaScore.GetIngredientsScore(new List<GameManager.ingredients> { minus }, null));
        Assert.Equal((1, 4), (data.bluePoints, data.redPoints));
        Assert.Equal((1, 1), (data.bluePizzaAmount, data.redPizzaAmount));
        Assert.Equal(new[] { 4 }, data.redPizzaScores);
    }

    [Fact]
    public void APizzaTakesItsTeamsColoursSpinsInTheAirAndInHandAndSlidesOnTheGround()
    {
        LoadGame();
        PlayerThrower player = Player(2);
        Throwable pizza = CaughtPizza(player);
        // On red's held pizza the trail is off. The outline takes the red part of redColor, and
        // the trail starts in redColor.
        PizzaTeamFX fx = pizza.GetComponent<PizzaTeamFX>();
        ParticleSystem trail = Field<ParticleSystem>(fx, "trail");
        Outline outline = Field<Outline>(fx, "outline");
        Assert.False(trail.emission.enabled);
        Assert.Equal(Field<Color>(fx, "redColor").r, outline.effectColor.r, 3);
        Assert.Equal(Field<Color>(fx, "redColor"), trail.main.startColor);
        float angle = pizza.transform.rotation.z;
        Run(0.1f);
        Assert.NotEqual(angle, pizza.transform.rotation.z);
        // One spin at a time: in a second it turns by no more than the set speeds, not by dozens of spins.
        double turned = 0;
        // Fifty 0.02 s runs make a second. Each step's turn is 2·acos(|w|) of the rotation change,
        // in degrees, and the sum must stay within the air and hand spin speeds added together.
        for (int frame = 0; frame < 50; frame++)
        {
            Quaternion before = pizza.transform.rotation;
            Run(0.02f);
            turned += 2 * Math.Acos(Math.Min(1, Math.Abs((pizza.transform.rotation * Quaternion.Inverse(before)).w))) * 180 / Math.PI;
        }
        PizzaSpinning spin = pizza.GetComponent<PizzaSpinning>();
        Assert.InRange(turned, 0, spin.airSpinSpeed + spin.handSpinSpeed);

        // Thrown left, the pizza trails and spins in flight. 1.3 s later the trail is off and the
        // pizza slides left at one unit a second, 0.1 in 0.1 s.
        pizza.Throw(player, new Vector2(-1, 0));
        Run(0.1f);
        Assert.True(trail.emission.enabled);
        angle = pizza.transform.rotation.z;
        Run(0.1f);
        Assert.NotEqual(angle, pizza.transform.rotation.z);
        Run(1.2f);
        Assert.False(trail.emission.enabled);
        float x = pizza.transform.position.x;
        Run(0.1f);
        Assert.Equal(x - 0.1f, pizza.transform.position.x, 3);
    }

    [Fact]
    public void AThrowableOffScreenIsDestroyedUnlessHeld()
    {
        LoadGame();
        Throwable held = CaughtPizza(Player(0));
        // The held pizza's local position is set 30 units out, yet it survives, while a free pizza
        // at x 30 is destroyed.
        held.transform.localPosition = new Vector3(30, 0, 0);
        Throwable free = Spawn(pizzaPrefab, new Vector3(30, 0, 0));
        Run(0.04f);
        Assert.True(free == null);
        Assert.False(held == null);
    }

    [Fact]
    public void TheBackgroundMovesAndLoopsBackOnceOutOfView()
    {
        LoadGame();
        LoopingBackground background = All<LoopingBackground>()[0];
        float x = background.transform.position.x;
        Run(0.1f);
        // The background moves by five times speed in 0.1 s. Set to x -100, it jumps to an x equal
        // to its renderer's width.
        Assert.Equal(x + 5 * background.speed, background.transform.position.x, 3);
        background.transform.position = new Vector3(-100, 0, 0);
        Run(0.02f);
        Assert.Equal(background.GetComponent<Renderer>().bounds.size.x, background.transform.position.x, 3);
    }

    [Fact]
    public void TheTimerFillsOverTheMatchThenTheTextFallsAndTheEndScreenLoads()
    {
        LoadGame();
        ProgressBar bar = All<ProgressBar>()[0];
        // Half the match fills the slider to about 0.5. After the rest of the match and
        // fallLength, the time text sits at fallDistance, and the end screen loads only after
        // waitTime more.
        Run(bar.GameLenght / 2);
        Assert.Equal(0.5f, bar.slider.value, 1);
        Run(bar.GameLenght / 2 + bar.fallLength + 0.1f);
        Assert.Equal(bar.fallDistance, bar.timeText.transform.position.y, 2);
        Assert.False(Logged("EndScreen"));
        Run(bar.waitTime);
        Assert.True(Logged("Scene loaded: EndScreen (2)"));
    }

    [Fact]
    public void PlayClipAddsAnAudioSourceThatGoesOnceTheClipHasEnded()
    {
        LoadGame();
        AudioClip clip = Player(0).GetComponent<Dash>().dashAudioClip;
        // PlayClip adds a playing AudioSource, which is removed once the clip's length has passed.
        SoundManager.Instance.PlayClip(clip);
        Run(0.02f);
        Assert.True(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
        Run(clip.length + 0.04f);
        Assert.Null(SoundManager.Instance.GetComponent<AudioSource>());
    }
}
