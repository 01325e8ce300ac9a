/*
 * The three scenes in build order, built in code as the editor would have saved them: objects,
 * components and inspector values. Prefabs are made once and kept across scene loads.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each prefab below is built on first use and reused on each later load of a scene. scorePizza and
/// winnerFlag are checked only through scorePizza, so the two are always built together.
/// </summary>
public static class Scenes
{
    static GameObject playerPrefab, pizzaPrefab, slotPrefab, ingredientPrefab, scorePizza, winnerFlag;
    /// <summary>
    /// One IngredientMap shared by the letter's sprite holders in Lobby and the ingredient spawner
    /// in Game, so both see the same entries and the same sprite objects.
    /// </summary>
    static IngredientMap map;

    public static void Register()
    {
        Host.AddScene("Lobby", Lobby);
        Host.AddScene("Game", Game);
        Host.AddScene("EndScreen", EndScreen);
    }

    // Sets fields by name as the inspector does, private [SerializeField] ones too: name, value, ...
    public static void Set(object target, params object[] pairs)
    {
        // pairs alternates field name and value: Set(x, "a", 1f, "b", 2) sets a to 1f, then b to
        // 2. An odd count runs past the array on the last name, and a name that is not a string
        // fails the cast.
        for (int i = 0; i < pairs.Length; i += 2)
        {
            // The lookup covers the runtime type's instance fields, but not private fields
            // declared in a base class. A misspelt or renamed field throws MissingFieldException
            // while the scene is built, instead of leaving the value at its default.
            FieldInfo field = target.GetType().GetField((string)pairs[i], BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            (field ?? throw new MissingFieldException(target.GetType().Name, (string)pairs[i])).SetValue(target, pairs[i + 1]);
        }
    }

    static void Lobby()
    {
        MainCamera();
        GameObject gm = Make("GameManager", null, 0, 0);
        GameManager manager = gm.AddComponent<GameManager>();
        Letter letter = gm.AddComponent<Letter>();
        // The manager and its four GameState components share the GameManager object.
        manager.gamestateManager = gm.AddComponent<GameStateManager>();
        for (int i = 0; i < 4; i++)
        {
            gm.AddComponent<GameState>();
        }

        // The letter starts inactive, and PlayerLobby receives it as letterPrefab below.
        GameObject paper = Make("Letter", null, 0, 0, true);
        paper.SetActive(false);
        letter.KingNames = new[] { "Arthur", "Olaf", "Harald" };
        letter.standardText = "BBKing {0}BE writes:XXNo {1}, {2} or {3}!XXBut {4}, {5} and {6}, yes!";
        letter.displayText = UI<Text>("LetterText", paper.transform, 0, 2);
        letter.goodSprites = Holder("GoodSprites", paper.transform, 0);
        letter.badSprites = Holder("BadSprites", paper.transform, -2);

        PlayerLobby lobby = Make("PlayerLobby", null, 0, 0, true).AddComponent<PlayerLobby>();
        lobby.letterPrefab = paper;
        ControllerInput[] inputs = new ControllerInput[4];
        PlayerEntry[] entries = new PlayerEntry[4];
        for (int i = 0; i < 4; i++)
        {
            inputs[i] = Make("Gamepad" + (i + 1), lobby.transform, 0, 0).AddComponent<ControllerInput>();
        }
        for (int i = 0; i < 4; i++)
        {
            // Slots sit at x = i * 4 - 6, that is -6, -2, 2 and 6. The first two are on the blue
            // team and the last two on the red.
            GameObject slot = Make("Slot" + (i + 1), lobby.transform, i * 4 - 6, 1, true);
            entries[i] = slot.AddComponent<PlayerEntry>();
            Team team = slot.AddComponent<Team>();
            team.teamBlue = i < 2;
            team.teamRed = i >= 2;
            Image player = UI<Image>("Player", slot.transform, 0, 0);
            Image fill = UI<Image>("AFill", slot.transform, 0, -2);
            player.fillAmount = fill.fillAmount = 0;
            // The names must match PlayerEntry's fields as spelt there, aPromtSprite included. The
            // player and fill images set to zero above are the ones passed here.
            Set(entries[i], "pizzaSprite", UI<Image>("Pizza", slot.transform, 0, 1), "playerSprite", player,
                "aPromtSprite", UI<Image>("A", slot.transform, 0, -2), "aPromtSpriteFill", fill,
                "bPromtSprite", UI<Image>("B", slot.transform, 0, -3), "holdTime", 1f, "idleAlpha", 0.5f);
        }
        CanvasGroup prompt = UI<CanvasGroup>("StartGamePrompt", lobby.transform, 0, -4);
        prompt.gameObject.AddComponent<Text>().text = "Press Y to start";
        // Both arrays are filled in the same order, so Gamepad1 and Slot1 share index 0.
        Set(lobby, "startGamePrompt", prompt, "inputs", inputs, "playerEntries", entries);
    }

    static void Game()
    {
        MainCamera();
        GameInitializer init = Make("GameInitializer", null, 0, 0).AddComponent<GameInitializer>();
        Transform[] spawns = new Transform[4];
        // SpawnPoint1 is at (-4, 2.5), SpawnPoint2 at (-4, -3), SpawnPoint3 at (4, 0.5) and
        // SpawnPoint4 at (4, -1). The positions are local to the initializer, which sits at the
        // origin.
        float[] spawnY = { 2.5f, -3, 0.5f, -1 };
        for (int i = 0; i < 4; i++)
        {
            spawns[i] = Make("SpawnPoint" + (i + 1), init.transform, i < 2 ? -4 : 4, spawnY[i]).transform;
        }
        Set(init, "playerPrefab", PlayerPrefab(), "spawnPoints", spawns);

        PizzaSpawner chef = Make("Chef", null, 7, 2.5f).AddComponent<PizzaSpawner>();
        // Each spawn area is a 0.2 by 0.2 trigger. Trigger returns the collider, so the field gets
        // a BoxCollider2D.
        Set(chef, "pizzaPrefab", PizzaPrefab(), "startPizzaCount", 1, "maxPizzaCount", 3,
            "spawnArea", Trigger(Make("PizzaArea", null, 2, 2.5f), 0.2f, 0.2f), "minDelay", 1f, "maxDelay", 2f);
        IngredientSpawner cook = Make("IngredientSpawner", null, 7, -2.5f).AddComponent<IngredientSpawner>();
        Set(cook, "ingredients", Map(), "ingredientPrefab", IngredientPrefab(),
            "spawnArea", Trigger(Make("IngredientArea", null, 2, -2.5f), 0.2f, 0.2f), "minSpawnDelay", 2f, "maxSpawnDelay", 4f);

        GameObject delivery = Make("Delivery", null, -6.5f, -2.5f);
        delivery.AddComponent<Animator>();
        // deliveryBox is the child object holding a 1.5 by 1.5 trigger. The child sits at local
        // (0, 0), so the box is at the Delivery position (-6.5, -2.5).
        delivery.AddComponent<Delivery>().deliveryBox = Trigger(Make("DeliveryBox", delivery.transform, 0, 0), 1.5f, 1.5f).gameObject;
        Trigger(Make("ThrowableStopper", null, 4, -1), 2, 0.5f).gameObject.AddComponent<ThrowableStopper>();

        ProgressBar bar = Make("ProgressBar", null, 0, 4.5f, true).AddComponent<ProgressBar>();
        bar.slider = UI<Slider>("Slider", bar.transform, 0, 0);
        bar.timeText = UI<Text>("TimeText", bar.transform, 0, 2);
        bar.timeText.text = "TIME!";
        // GameLenght is the field's own spelling.
        bar.GameLenght = 60;
        bar.fallLength = 1;
        bar.waitTime = 3;

        // Draw returns the renderer, so LoopingBackground is added to the Background object
        // itself.
        Draw(Make("Background", null, 0, 0), "Background", 20, 10).gameObject.AddComponent<LoopingBackground>().speed = -0.01f;
    }

    static void EndScreen()
    {
        MainCamera();
        if (scorePizza == null)
        {
            scorePizza = Prefab("ScorePizza", "Untagged");
            Draw(scorePizza, "Pizza", 1, 1);
            scorePizza.AddComponent<Rigidbody2D>();
            winnerFlag = Prefab("WinnerFlag", "Untagged");
            winnerFlag.transform.localPosition = new Vector3(0, 1.5f, 0);
            Draw(winnerFlag, "Flag", 1, 2);
        }
        // The team pizza origins sit at x = -4 and x = 4, with the score texts above them at y =
        // 3.
        Set(Make("DisplayScore", null, 0, 0).AddComponent<DisplayScore>(),
            "bluePizzaSpawner", Make("BluePizzas", null, -4, 0).transform, "redPizzaSpawner", Make("RedPizzas", null, 4, 0).transform,
            "blueScore", UI<Text>("BlueScore", null, -4, 3), "redScore", UI<Text>("RedScore", null, 4, 3),
            "pizzaObject", scorePizza, "winnerFlag", winnerFlag, "delay", 2f, "force", 100f);
    }

    static GameObject PlayerPrefab()
    {
        if (playerPrefab != null)
        {
            return playerPrefab;
        }
        GameObject p = playerPrefab = Prefab("Player", "Player");
        // This one Sprite child carries the Animator and animationScript. Its renderer is also
        // what PlayerController and BoundToScreen receive.
        SpriteRenderer sprite = Draw(Make("Sprite", p.transform, 0, 0), "Player_Run", 1, 1);
        sprite.gameObject.AddComponent<Animator>();
        sprite.gameObject.AddComponent<animationScript>();
        Draw(Make("Arrow", p.transform, 1, 0), "Arrow", 0.5f, 0.5f).gameObject.AddComponent<ThrowingArrow>();
        p.AddComponent<Team>();
        p.AddComponent<ControllerInput>();
        Set(p.AddComponent<PlayerController>(), "playerSprite", sprite);
        Set(p.AddComponent<PlayerThrower>(), "throwStrength", 6f, "deadTimeRequiredForThrow", 0.2f, "joyStickDistanceRequiredForThrow", 0.5f,
            "catchAudioClip", Clip("Catch"), "inputScalar", 0.5f, "arrowDistance", 1f);
        Dash dash = p.AddComponent<Dash>();
        dash.defaultDashCooldown = 1;
        dash.dashAudioClip = Clip("Dash");
        Set(p.AddComponent<BoundToScreen>(), "playerSprite", sprite);
        p.AddComponent<relativeDepth>();
        // A trigger on the root lets Physics2D report the player's overlaps, since it pairs two
        // colliders only when at least one of them is a trigger.
        Trigger(p, 1, 1);
        return p;
    }

    static GameObject PizzaPrefab()
    {
        if (pizzaPrefab != null)
        {
            return pizzaPrefab;
        }
        GameObject p = pizzaPrefab = Prefab("Pizza", "Untagged");
        Draw(p, "Pizza", 1, 1);
        // The default radius of 0.5 gives the pizza 1 by 1 bounds before its object's scale is
        // applied.
        p.AddComponent<CircleCollider2D>().isTrigger = true;
        MakeThrowable(p);
        Growth growth = p.AddComponent<Growth>();
        p.AddComponent<PickUpIngredient>();
        p.AddComponent<PizzaSpinning>().pizzaInAir = true;
        PizzaTeamFX fx = p.AddComponent<PizzaTeamFX>();
        p.AddComponent<OutOfBounds>();
        ingredientHolder holder = p.AddComponent<ingredientHolder>();
        // Three topping images sit at local x -0.3, 0 and 0.3, all hidden at the start.
        holder.ingredients = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            holder.ingredients[i] = UI<Image>("Topping" + (i + 1), p.transform, i * 0.3f - 0.3f, 0);
            holder.ingredients[i].enabled = false;
        }
        Image progress = UI<Image>("Progress", p.transform, 0, 0.6f);
        // Slots starts with one IngredientSlot child. Growth gets the separate slotPrefab as
        // slotImage, and gets Slots both as IngredientSlots and as slotCountDisplay.
        RectTransform slots = Make("Slots", p.transform, 0, -0.6f, true).GetComponent<RectTransform>();
        Slot(Make("Slot", slots.transform, 0, 0, true));
        // This is built here with a RectTransform because Prefab makes plain objects. Nothing
        // checks slotPrefab itself, so it is rebuilt only together with the pizza prefab.
        slotPrefab = Host.Prefab(new GameObject("Slot", typeof(RectTransform)));
        Slot(slotPrefab);
        growth.IngredientSlots = slots;
        Set(growth, "growthGainSpeed", 2f, "growthNeededForNewSlot", 1f, "scaleIncreasePerGrowth", 0.1f, "progressImage", progress,
            "slotCountDisplay", slots, "slotImage", slotPrefab.GetComponent<RectTransform>(), "growLimit", 3);
        // The outline goes on the Progress image's object, and the trail on a child of its own.
        Set(fx, "redColor", new Color(1, 0, 0), "blueColor", new Color(0, 0, 1),
            "trail", Make("Trail", p.transform, 0, 0).AddComponent<ParticleSystem>(), "outline", progress.gameObject.AddComponent<Outline>());
        return p;
    }

    static GameObject IngredientPrefab()
    {
        if (ingredientPrefab == null)
        {
            GameObject p = ingredientPrefab = Prefab("Ingredient", "Ingredient");
            Draw(p, "Ingredient", 0.5f, 0.5f);
            p.AddComponent<IngredientType>();
            MakeThrowable(p);
            Trigger(p, 0.5f, 0.5f);
            p.AddComponent<OutOfBounds>();
        }
        return ingredientPrefab;
    }

    static IngredientMap Map()
    {
        if (map == null)
        {
            map = ScriptableObject.CreateInstance<IngredientMap>();
            // There is one entry per value of GameManager.ingredients, each with a sprite named
            // after that value. The Vector2 is the sprite's size in world units, 0.5 by 0.5, not a
            // pivot.
            foreach (GameManager.ingredients type in Enum.GetValues(typeof(GameManager.ingredients)))
            {
                map.ingredients.Add(new IngredientMap.IngredientEntry { Type = type, Sprite = Sprite.Create(type.ToString(), new Vector2(0.5f, 0.5f)) });
            }
        }
        return map;
    }

    static void MakeThrowable(GameObject go)
    {
        Throwable throwable = go.AddComponent<Throwable>();
        // Both sources sit on one object. Which one plays the throw and which the fall is set only
        // by the fields in the Set below.
        AudioSource throwSound = go.AddComponent<AudioSource>(), fallSound = go.AddComponent<AudioSource>();
        throwSound.clip = Clip("Throw");
        fallSound.clip = Clip("Fall");
        Set(throwable, "drag", 0.2f, "throwAudioSource", throwSound, "fallAudioSource", fallSound);
        throwable.throwStrengthModifier = 1;
    }

    static void Slot(GameObject go)
    {
        go.AddComponent<IngredientSlot>().FilledImage = UI<Image>("Filled", go.transform, 0, 0);
    }

    static letterSpriteholder Holder(string name, Transform parent, float y)
    {
        letterSpriteholder holder = Make(name, parent, 0, y, true).AddComponent<letterSpriteholder>();
        holder.entry = Map();
        holder.sprites = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            // The three sprites sit at local x -2, 0 and 2.
            holder.sprites[i] = UI<Image>("Ingredient" + (i + 1), holder.transform, i * 2 - 2, 0);
        }
        return holder;
    }

    static void MainCamera()
    {
        GameObject camera = Make("Main Camera", null, 0, 0);
        camera.tag = "MainCamera";
        // The MainCamera tag set above is what lets Camera.main find this camera. At z = -10 with
        // orthographicSize 5, the view is 10 units high; on the 1920 by 1080 screen it is about
        // 17.8 units wide, x from -8.9 to 8.9.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
    }

    // A scene object (a UI one with a RectTransform) under parent, at a local position.
    static GameObject Make(string name, Transform parent, float x, float y, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps the local values set next. A null parent leaves the object at the
        // root, where local and world positions agree.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (ui)
        {
            // UI objects start at 1 by 1 in size.
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
        }
        return go;
    }

    static T UI<T>(string name, Transform parent, float x, float y) where T : Component
    {
        return Make(name, parent, x, y, true).AddComponent<T>();
    }

    static GameObject Prefab(string name, string tag)
    {
        GameObject go = Host.Prefab(new GameObject(name));
        go.tag = tag;
        return go;
    }

    static SpriteRenderer Draw(GameObject go, string sprite, float width, float height)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        // The second argument of Sprite.Create is the size in world units, and the renderer's
        // bounds scale it by the object's lossy scale.
        renderer.sprite = Sprite.Create(sprite, new Vector2(width, height));
        return renderer;
    }

    static BoxCollider2D Trigger(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        // size is in the object's own units, and the collider's bounds multiply it by the object's
        // lossy scale.
        box.size = new Vector2(width, height);
        box.isTrigger = true;
        return box;
    }

    static AudioClip Clip(string name)
    {
        // 4410 samples at 44100 Hz give a 0.1 second clip, so an AudioSource playing it counts as
        // playing for 0.1 s of simulated time.
        return AudioClip.Create(name, 4410, 1, 44100, false);
    }
}
