/*
 * Builds the two levels as object trees in code and registers the builders with Host, so that a
 * finished level load can build them again. Start resets the host and keeps the chosen settings in
 * static fields, because each load of Game reads them again. It then builds Menu at once, while
 * later builds run inside Host.Frame when a load ends. Each builder wires buttons to methods of
 * the components it creates and records its panels in panels, which Program reads to report what
 * is shown. Objects made inactive stay out of FindObjectsOfType, so their buttons cannot be tapped
 * and their scripts do not run until they and all their parents are active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button of the interface: tapping a shown one calls onClick, as NGUI's button would.
/// </summary>
public class Button : MonoBehaviour
{
    public Action onClick;
}

/// <summary>
/// Builds the "Menu" and "Game" levels in code, as their scenes would, with blank art.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Copied into each new TrainGame by Game; gameType also forms the best-score pref key.
    /// </summary>
    public static GameType gameType;
    public static SpaceType spaceType;
    public static bool countUp, debugWaypoints;
    /// <summary>
    /// The current level's panels in creation order; Program lists only the active ones.
    /// </summary>
    public static readonly List<GameObject> panels = new List<GameObject>();

    /// <summary>
    /// Starts a new session on "Menu", with the game level's inspector settings.
    /// </summary>
    public static void Start(GameType game, SpaceType space, bool increaseTimer = false, bool waypoints = false)
    {
        // Reset clears objects, prefs and the level table, so it must come before the
        // registrations below.
        Host.Reset();
        gameType = game;
        spaceType = space;
        countUp = increaseTimer;
        debugWaypoints = waypoints;
        // With the default 0.02 s frame a load lasts about 225 frames, counted in unscaled frame
        // time, so a changed timeScale does not stretch it.
        Host.loadTime = 4.5f;
        Host.levels["Menu"] = Menu;
        Host.levels["Game"] = Game;
        // Menu is built without running a frame; its Awake and Start calls wait for the first
        // Host.Frame.
        Menu();
    }

    static void Menu()
    {
        panels.Clear();
        Add<GameSettings>("GameSettings");
        var loading = Add<LoadingScreen>("LoadingScreen");
        loading.dontDestroy = true;
        loading.loadingScreen = Panel("Loading", loading.gameObject, true);
        loading.loadingLabel = Add<UILabel>("Loading", loading.loadingScreen);
        var menu = Panel("Menu", null, true);
        // Without an onClick the tap sends OnClick, which reaches the LoadLevelOnClickAsync added
        // here; its level name must match a key registered in Start.
        Button("play", menu).AddComponent<LoadLevelOnClickAsync>().levelName = "Game";
        Button("store", menu).AddComponent<OpenUrl>().andoidURL = "market://details?id=com.example.driving";
        var chooser = Add<ControlsChooser>("ControlsChooser");
        // Hidden at first, so its buttons cannot be tapped until it is activated.
        chooser.controlsContainer = Panel("Controls", null, false);
        Button("controls", menu, chooser.OpenControlsChooser);
        Button("accelerometer", chooser.controlsContainer, chooser.SelectAcceleration);
        Button("simple", chooser.controlsContainer, chooser.SelectSimpleControls);
        Button("close", chooser.controlsContainer, chooser.CloseControlsChooser);
    }

    static void Game()
    {
        panels.Clear();
        var game = Add<TrainGame>("TrainGame");
        game.gameType = gameType;
        game.spaceType = spaceType;
        // True only for space2D.
        game.isOneCarController = spaceType == SpaceType.space2D;
        game.isIncraseTimer = countUp;
        game.debugModeWaypoint = debugWaypoints;
        game.timeToGameOver = 60;
        game.isCountdown = true;
        game.timerCountdown = 3;
        game.fuelValue = 1;
        game.factorFuelDecrease = 1;
        game.jerrycanValue = 0.3f;
        game.jerrycanValueRandom = 0.05f;
        game.helpFactorFuelSlider = 0.1f;
        game.leverOff = new Sprite { name = "lever off" };
        game.leverOn = new Sprite { name = "lever on" };
        // The digits 3, 2, 1 for timerCountdown 3, then "go".
        game.countdown = new[] { new Sprite { name = "3" }, new Sprite { name = "2" }, new Sprite { name = "1" }, new Sprite { name = "go" } };
        game.countDownSounds = new[] { new AudioClip { name = "go", length = 1 }, new AudioClip { name = "beep", length = 0.5f } };
        game.pickUpItemSound = new AudioClip { name = "pick-up", length = 0.5f };
        game.startEngine = new AudioClip { name = "engine start", length = 2 };
        game.groundTexture = new Material { name = "ground" };

        // UI Root is not a panel, so State never lists it; it parents the three top panels and the
        // cabin views.
        var ui = new GameObject("UI Root");
        var select = Panel("Select", ui, true);
        // The HUD starts hidden, so everything below it stays out of FindObjectsOfType until it is
        // activated.
        var hud = Panel("Game", ui, false);
        var end = Panel("End", ui, false);
        var train = Add<TrainSelect>("TrainSelect");
        train.selectContainer = select;
        train.gameContainer = hud;
        train.endGameContainer = end;
        train.selectItems = new[] { Make("vehicle 0", select, false), Make("vehicle 1", select, false) };
        Button("left", select, train.SwitchLeft);
        Button("right", select, train.SwitchRight);
        Button("load", select, train.Load);

        var gameUI = Add<GameUIController>("GameUIController");
        game.distanceContainer = Panel("Distance HUD", hud, false);
        game.collectedItemContainer = Panel("Items HUD", hud, false);
        game.checkpointContainer = Panel("Checkpoint HUD", hud, false);
        gameUI.distanceLabel = Add<UILabel>("Distance", game.distanceContainer);
        game.fuelSlider = Add<UISlider>("Fuel", game.distanceContainer);
        game.timerDecreaseLabel = Add<UILabel>("Timer", game.collectedItemContainer);
        game.distanceLabel = Add<UILabel>("Checkpoint", game.checkpointContainer);
        game.timerIncreaseLabel = Add<UILabel>("Time", hud);
        gameUI.gearLabel = Add<UILabel>("Gear", hud);
        // Program reports this transform's z angle as the needle.
        gameUI.speedometerSprite = Make("Needle", hud).transform;
        gameUI.accelerometerControls = Panel("Accelerometer controls", hud, true);
        gameUI.simpleControls = Panel("Simple controls", hud, true);
        gameUI.controlsContainer = Panel("Controls", hud, false);
        Button("controls", hud, gameUI.OpenControlsChooser);
        Button("accelerometer", gameUI.controlsContainer, gameUI.SelectAcceleration);
        Button("simple", gameUI.controlsContainer, gameUI.SelectSimpleControls);
        Button("close", gameUI.controlsContainer, gameUI.CloseControlsChooser);
        // A Button whose onClick is game.Engine; its sprite starts as leverOff.
        var lever = Button("engine", hud, game.Engine);
        lever.AddComponent<UI2DSprite>().sprite2D = game.leverOff;
        lever.AddComponent<Lever>();
        var wheel = Add<UI2DSprite>("Wheel", hud);
        var rudder = wheel.gameObject.AddComponent<Rudder>();
        rudder.rudder = wheel;
        rudder.smooth = 5;
        game.countdownSprite = Add<UI2DSprite>("Countdown", hud, false);
        game.countdownScale = game.countdownSprite.gameObject.AddComponent<TweenScale>();
        game.resetButton = Button("reset", hud, game.ResetCar);
        // Hidden right after creation, so ResetCar cannot be tapped until something shows it
        // again.
        game.resetButton.SetActive(false);
        // The camera button exists only when the space is not space3D.
        if (spaceType != SpaceType.space3D)
            Button("camera", hud, game.ChengeCameraState);
        var floating = Add<UILabel>("+1", hud);
        floating.text = "+1";
        floating.gameObject.AddComponent<ScoreTextScript>();

        var score = Add<BestScore>("BestScore");
        score.currentScoreLabel = Add<UILabel>("Score", hud);
        score.bestScoreLabel = Add<UILabel>("Best", end);
        // For example "Best CollectedItem"; Program.State reads the same key, so both must keep
        // this form.
        score.bestScorePrefName = "Best " + gameType;
        Button("again", end).AddComponent<LoadLevelOnClickAsync>().levelName = "Game";
        Button("menu", end).AddComponent<LoadLevelOnClickAsync>().levelName = "Menu";
        var audio = Add<AudioPlayer>("AudioPlayer");
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        Add<RewardedVideoController>("RewardedVideoController");

        var camera = Add<Camera>("Main Camera");
        // The tag lets Camera.main find this camera.
        camera.gameObject.tag = "MainCamera";
        game.vehicleCamera = camera.gameObject.AddComponent<EVP.VehicleCameraController>();
        game.vehicleCamera.enabled = false;

        // World starts inactive, so the cars, checkpoints, ground, pick-ups and spawner under it
        // neither collide nor run until it is activated.
        game.scene3D = Make("World", null, false);
        game.carModels = new[] { Vehicle("car 0", game.scene3D), Vehicle("car 1", game.scene3D) };
        game.carDummy = Vehicle("dummy", game.scene3D);
        game.viewsCarInside = new[] { Make("cabin 0", ui, false), Make("cabin 1", ui, false) };
        game.checkpoints = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.checkpoints[i] = Make("checkpoint " + i, game.scene3D, false);
            // Checkpoint i sits at (20i, 0, 50(i+1)): 0 at (0, 0, 50), 1 at (20, 0, 100), 2 at
            // (40, 0, 150).
            game.checkpoints[i].transform.position = new Vector3(i * 20, 0, 50 * (i + 1));
        }
        game.ArrowPointer = Make("Arrow", null, false).transform;
        game.ArrowPointer.position = new Vector3(0, 2, 0);

        // A 200 by 1 by 200 box centred at y -0.5, so its top face lies at y 0.
        var ground = Make("Ground", game.scene3D).AddComponent<Collider>();
        ground.size = new Vector3(200, 1, 200);
        ground.transform.position = new Vector3(0, -0.5f, 0);
        var views = new[] { new Sprite { name = "jerrycan" }, new Sprite { name = "star" } };
        PickUp("pick-up A", game.scene3D, new Vector3(0, 1.5f, 10), views).isBillBoard = true;
        PickUp("pick-up B", game.scene3D, new Vector3(-10, 1.5f, 20), views).isRotate = true;
        // This pick-up has no parent; Host.Prefab takes its spawn tree out of the live objects, so
        // it is never found, woken or updated and is only handed to the spawner as
        // prefabPickUpItem.
        var prefab = PickUp("pick-up", null, new Vector3(0, 0, 0), views);
        prefab.isMoved = true;
        Host.Prefab(prefab.ItemSpawn.gameObject);
        var spawner = Add<Spawner>("Spawner", game.scene3D);
        spawner.sizeX = spawner.sizeZ = 50;
        spawner.step = 10;
        spawner.positionY = 10;
        spawner.parent = Make("Items", game.scene3D);
        spawner.prefabPickUpItem = prefab.ItemSpawn.gameObject;

        var waypoint = Make("Waypoint", game.scene3D);
        waypoint.AddComponent<MeshRenderer>();
        waypoint.AddComponent<Waypoint>();
        game.routes.Add(Add<UnityStandardAssets.Utility.WaypointCircuit>("Route"));
        game.botsPrefabs = new[] { Make("bot 0"), Make("bot 1") };
        // Bot prefabs are root objects, so removing them from the live list keeps them out of the
        // scene.
        foreach (var bot in game.botsPrefabs) Host.Prefab(bot);
        var particles = Add<ParticleSystem>("Particles");
        particles.gameObject.AddComponent<ParticleSystemRenderer>();
        particles.gameObject.AddComponent<ParticleNoTimeScale>();
    }

    /// <summary>
    /// The parent is set before SetActive; activeInHierarchy also needs every ancestor to be
    /// active.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The new() constraint mirrors GameObject.AddComponent, which constructs the component itself.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static GameObject Panel(string name, GameObject parent, bool active)
    {
        var panel = Make(name, parent, active);
        panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// Without onClick, a tap sends OnClick to the button's scripts.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Action onClick = null)
    {
        var button = Add<Button>(name, parent);
        // The lambda captures button, so components added to it after this call, such as
        // LoadLevelOnClickAsync, still get the message.
        button.onClick = onClick ?? (() => button.gameObject.SendMessage("OnClick"));
        return button.gameObject;
    }

    static GameObject Vehicle(string name, GameObject parent)
    {
        // Vehicles start inactive with the Player tag and a 2 by 4 by 4 box, and they get an empty
        // child named targetFixedPosition.
        var car = Make(name, parent, false);
        car.tag = "Player";
        car.AddComponent<EVP.VehicleController>();
        car.AddComponent<EVP.VehicleAudio>();
        car.AddComponent<Collider>().size = new Vector3(2, 4, 4);
        Make("targetFixedPosition", car);
        return car;
    }

    static PickUpItem PickUp(string name, GameObject parent, Vector3 position, Sprite[] views)
    {
        var spawn = Add<PickUpItemsSpawn>(name, parent);
        spawn.timeToRespawn = 5;
        var item = Add<PickUpItem>("item", spawn.gameObject);
        // Transforms keep positions as given, with no parent offset, so the spawn and its item
        // must both be set to the same position.
        spawn.transform.position = item.transform.position = position;
        spawn.itemModel = item.gameObject;
        item.ItemSpawn = spawn;
        item.itemSprite = item.gameObject.AddComponent<SpriteRenderer>();
        item.pickUpItemViews = views;
        item.speed = 1;
        // The default 1 by 1 by 1 box; a car box that overlaps it while both are active starts
        // OnTriggerEnter in the next Host.Frame.
        item.gameObject.AddComponent<Collider>().isTrigger = true;
        return item;
    }
}
