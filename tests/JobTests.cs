/*
 * Drives the menu and the rounds end to end through the Play helpers. Each test builds a level
 * with Menu or Game, giving the game type, the space type and, for Game, optional extra commands.
 * It then feeds script commands to Run: taps on named buttons, waits in seconds, drive with three
 * numbers, pickup, checkpoint n and bot. Run returns the printed output, where sounds and opened
 * pages appear as lines. The tests then read what is shown, label texts, sprites, PlayerPrefs and
 * fields of the game's singletons. Game leaves the scene on the vehicle choice, where tap load
 * starts the round.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// One test a job of the menu and game levels.
/// </summary>
public class JobTests
{
    [Fact]
    public void SettingsOutliveALevelLoadAndALaterCopyDestroysItself()
    {
        Game(GameType.Checkpoints, SpaceType.space3D, "tap controls", "tap simple");
        // These are captured before any level load. Assert.Same against them after returning to
        // the menu shows the original instances survived, and Single shows no second copy remains.
        var settings = GameSettings.Instance;
        var loading = LoadingScreen.Instance;
        // Waiting 4 s lets the countdown, about 3.1 s in the countdown test, finish before the
        // checkpoints are hit. The three checkpoints end the round, and 5 s after tap menu the
        // menu is up.
        Run("tap load", "wait 4", "checkpoint 0", "checkpoint 1", "checkpoint 2", "tap menu", "wait 5");
        Assert.True(Shown("Menu"));
        Assert.Same(settings, Object.FindObjectsOfType<GameSettings>().Single());
        Assert.Same(loading, Object.FindObjectsOfType<LoadingScreen>().Single());
        // Simple was chosen by the extra commands given to Game, so the choice also outlives the
        // trip back to the menu.
        Assert.Equal(ControlsType.Simple, GameSettings.Instance.controlsType);
    }

    [Fact]
    public void TheMenusControlsChoiceIsTheSetShownInTheGame()
    {
        Menu(GameType.CollectedItem, SpaceType.space3D);
        Run("tap controls", "tap simple");
        // Choosing a set leaves the controls panel open; only tap close shuts it.
        Assert.True(Shown("Controls"));
        // Five seconds covers the loading screen, which is gone by 4.7 s in the loading test, so
        // tap load then reaches the round.
        Run("tap close", "tap play", "wait 5", "tap load");
        Assert.True(Shown("Simple controls"));
        Assert.False(Shown("Accelerometer controls"));
    }

    [Fact]
    public void LoadingScreenAddsDotsAndStartsAgainAfterThree()
    {
        Menu(GameType.CollectedItem, SpaceType.space3D);
        Run("tap play");
        // The samples fall at 0.5, 1.5, 2.5, 3.5 and 4.2 s after tap play. A dot is added each
        // second, and the fourth second brings the text back to no dots instead of a fourth dot.
        var texts = new[] { "wait 0.5", "wait 1", "wait 1", "wait 1", "wait 0.7" }.Select(c => { Run(c); return Text("Loading"); }).ToList();
        Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading...", "Loading" }, texts);
        // At 4.7 s the loading is over and the vehicle choice is up.
        Run("wait 0.5");
        Assert.False(Shown("Loading"));
        Assert.True(Shown("Select"));
    }

    [Fact]
    public void StoreButtonOpensItsPageAndHidesWhenAndroidIsOff()
    {
        Menu(GameType.CollectedItem, SpaceType.space3D);
        // Tapping the store button prints the page it opens, which shows up in Run's returned
        // text.
        Assert.Contains("open market://details?id=com.example.driving", Run("tap store"));
        Levels.Start(GameType.CollectedItem, SpaceType.space3D);
        // Clearing android on the only OpenUrl and running one Host.Frame is enough for the store
        // button to hide.
        Object.FindObjectsOfType<OpenUrl>().Single().android = false;
        Host.Frame();
        Assert.False(Shown("store"));
    }

    [Fact]
    public void CarouselWrapsAtBothEndsAndLoadsTheShownVehicle()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        Assert.True(Shown("vehicle 0"));
        // Left from vehicle 0 shows vehicle 1, and right brings back vehicle 0, with one vehicle
        // shown at a time.
        Run("tap left");
        Assert.True(Shown("vehicle 1"));
        Assert.False(Shown("vehicle 0"));
        Run("tap right");
        Assert.True(Shown("vehicle 0"));
        // The carousel is left on vehicle 1, so tap load must bring car 1 into the round and close
        // the choice.
        Run("tap left", "tap load");
        Assert.True(Shown("car 1"));
        Assert.False(Shown("Select"));
        Assert.True(Shown("Game"));
    }

    [Theory]
    [InlineData(SpaceType.space2D, "dummy", "cabin 0")]
    [InlineData(SpaceType.space3D, "car 0", "car 0")]
    [InlineData(SpaceType.space2D_and_space3D, "car 0", "car 0")]
    public void OpenStartsARoundInTheSpaceType(SpaceType space, string followed, string shown)
    {
        Game(GameType.LimitedFuel, space);
        // Time is stopped on the vehicle choice, and starting the round sets Time.timeScale to 1.
        Assert.Equal(0, Time.timeScale);
        Run("tap load");
        var camera = TrainGame.Instance.vehicleCamera;
        Assert.True(camera.enabled);
        // In 2D the camera follows the object named dummy while cabin 0 is shown. In 3D and the
        // mixed type it follows and shows car 0. The name is read from the target's parent.
        Assert.Equal(followed, camera.target.transform.parent.gameObject.name);
        Assert.Equal("targetFixedPosition", camera.targetFixedPosition.gameObject.name);
        Assert.True(Shown(shown));
        // LimitedFuel shows the distance HUD and not the items HUD.
        Assert.True(Shown("Distance HUD"));
        Assert.False(Shown("Items HUD"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EngineShowsTheLeverAndTheVehicleAfterTheStartSound()
    {
        Game(GameType.CollectedItem, SpaceType.space2D);
        // Tap engine plays the start sound and turns the lever sprite on at once.
        Assert.Contains("sound engine start", Run("tap load", "tap engine"));
        Assert.Equal("lever on", Sprite("engine"));
        // The vehicle appears between 1.9 and 2 s after the engine start.
        Run("wait 1.9");
        Assert.False(Shown("dummy"));
        Run("wait 0.1");
        Assert.True(Shown("dummy"));
    }

    [Fact]
    public void CountdownShowsItsStagesAndTheRoundWaitsForIt()
    {
        Game(GameType.LimitedFuel, SpaceType.space3D);
        string printed = "";
        // Every step also drives at -10, and each result is the countdown sprite plus " driving"
        // once the distance has grown. The results are 3 after tap load, 2 at 1 s, 1 at 2 s and go
        // at 3.1 s. Only the last has moved, so driving is held back until go.
        var stages = new[] { "tap load", "wait 1", "wait 1", "wait 1.1" }.Select(c =>
        {
            printed += Run(c, "drive -10 0 0");
            return Sprite("Countdown") + (TrainGame.Instance.currentDistance > 0 ? " driving" : "");
        }).ToList();
        Assert.Equal(new[] { "3", "2", "1", "go driving" }, stages);
        // Only printed lines starting with sound are compared: one beep per number, then go.
        Assert.Equal(new[] { "sound beep", "sound beep", "sound beep", "sound go" }, printed.Split('\n').Where(p => p.StartsWith("sound")));
        Assert.True(Shown("reset"));
        // Right after go the reset button is up and the countdown's scale factor is still
        // positive. One second later the countdown is hidden.
        Assert.True(TrainGame.Instance.countdownScale.factor > 0);
        Run("wait 1");
        Assert.False(Shown("Countdown"));
    }

    [Fact]
    public void FuelDrainsWithDistanceRefuelsAndClampsAtOne()
    {
        Game(GameType.LimitedFuel, SpaceType.space3D);
        // Driving at -10 for 1 s after the countdown adds 10 m, so a negative speed still adds
        // distance. The fuel field drops from 1 to 0.9, which is 0.01 per metre. The slider shows
        // 0.82, so it is not a plain copy of the field.
        Run("tap load", "wait 4", "drive -10 0 0", "wait 1");
        Assert.Equal(10, TrainGame.Instance.currentDistance, 1);
        Assert.Equal(0.9, TrainGame.Instance.fuelValue, 2);
        Assert.Equal(0.82, TrainGame.Instance.fuelSlider.value, 2);
        // Stopping first keeps more distance from draining fuel. The pick-up then fills the tank
        // to exactly 1, not above it.
        Run("drive 0 0 0", "pickup", "wait 0.1");
        Assert.Equal(1, TrainGame.Instance.fuelValue);
    }

    [Fact]
    public void ItemsAreCountedWhileTheTimerCountsDown()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        // One pick-up scores 1, and 5 s after tap load the timer reads 00:57.
        Run("tap load", "wait 4", "pickup", "wait 1");
        Assert.Equal("1", Text("Score"));
        Assert.Equal("00:57", Text("Timer"));
        // At 62 s after the load the round is still on, and by 63.1 s the end screen shows.
        Run("wait 57");
        Assert.True(Shown("Game"));
        Run("wait 1.1");
        Assert.True(Shown("End"));
        // countUp: true builds the menu again with the timer counting up. After 66.5 s of the
        // round the Time label reads 02:03.
        Menu(GameType.CollectedItem, SpaceType.space3D, countUp: true);
        Run("tap play", "wait 5", "tap load", "wait 66.5");
        Assert.Equal("02:03", Text("Time"));
    }

    [Fact]
    public void CheckpointsAdvanceInOrderAndTheLastEndsTheRound()
    {
        Game(GameType.Checkpoints, SpaceType.space3D);
        Run("tap load", "wait 4");
        Assert.True(Shown("checkpoint 0"));
        // The label gives the distance to the current checkpoint: 50 m to checkpoint 0.
        Assert.Equal("50 m", Text("Checkpoint"));
        // A checkpoint hit out of order is ignored, so checkpoint 0 stays shown until it is hit
        // itself.
        Run("checkpoint 1");
        Assert.True(Shown("checkpoint 0"));
        Run("checkpoint 0");
        Assert.False(Shown("checkpoint 0"));
        Assert.True(Shown("checkpoint 1"));
        Assert.Equal("54 m", Text("Checkpoint"));
        // The arrow toward checkpoint 1 turns about y only: 11.3 degrees of yaw and no pitch.
        var arrow = TrainGame.Instance.ArrowPointer.localEulerAngles;
        Assert.Equal(11.3, arrow.y, 1);
        Assert.Equal(0, arrow.x, 3);
        // Hitting checkpoints 1 and 2 in order ends the round, and Currency then holds 200.
        Run("checkpoint 1", "checkpoint 2");
        Assert.True(Shown("End"));
        Assert.Equal(200, PlayerPrefs.GetInt("Currency"));
    }

    [Fact]
    public void GameOverHidesTheVehicleSavesTheRecordAndPays()
    {
        Game(GameType.LimitedFuel, SpaceType.space3D);
        // At 0.01 fuel per metre, as in the fuel test, 100 m at -100 empties the tank near the 1 s
        // mark. The round is still on then, and 0.1 s later the game is over.
        Run("tap load", "wait 4", "drive -100 0 0", "wait 1");
        Assert.True(Shown("Game"));
        Run("wait 0.1");
        // The vehicle may cover a few more metres before the end, so 100 to 104 m is accepted.
        // That whole-metre count becomes the best shown and the currency paid, and time stops.
        int metres = (int)TrainGame.Instance.currentDistance;
        Assert.InRange(metres, 100, 104);
        Assert.False(Shown("car 0"));
        Assert.True(Shown("End"));
        Assert.Equal(metres.ToString(), Text("Best"));
        Assert.Equal(metres, PlayerPrefs.GetInt("Currency"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ScoreShowsEachFrameAndTheBestIsKept()
    {
        Game(GameType.Checkpoints, SpaceType.space3D);
        // Checkpoints shows a live score: 57 at 5.5 s after tap load.
        Run("tap load", "wait 5.5");
        Assert.Equal("57", Text("Score"));
        Run("checkpoint 0", "checkpoint 1", "checkpoint 2");
        Assert.Equal("57", Text("Best"));
        // The second round finishes 8 s after its load, later than the first, and the best stays
        // 57, saved under Best Checkpoints.
        Run("tap again", "wait 5", "tap load", "wait 8", "checkpoint 0", "checkpoint 1", "checkpoint 2");
        Assert.Equal("57", Text("Best"));
        Assert.Equal(57, PlayerPrefs.GetInt("Best Checkpoints"));
    }

    [Fact]
    public void DashboardShowsSpeedGearAndDistance()
    {
        Game(GameType.LimitedFuel, SpaceType.space3D);
        Run("tap load", "wait 4");
        // At rest the needle sits at 132 degrees, and at speed 10 it turns to 102, 30 degrees
        // less.
        Assert.Equal(132, GameUIController.Instance.speedometerSprite.localEulerAngles.z, 1);
        Run("drive 10 0 1", "wait 1.05");
        Assert.Equal(102, GameUIController.Instance.speedometerSprite.localEulerAngles.z, 1);
        // A third drive number of 1 shows gear 2. Distance shows whole metres: 10 after a second
        // at 10.
        Assert.Equal("2", Text("Gear"));
        Assert.Equal("10", Text("Distance"));
    }

    [Fact]
    public void InGameControlsSwitchBetweenTheTwoSets()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        Run("tap load");
        // The accelerometer set is the default when the round opens.
        Assert.True(Shown("Accelerometer controls"));
        Assert.False(Shown("Simple controls"));
        Run("tap controls", "tap simple");
        Assert.True(Shown("Simple controls"));
        Assert.False(Shown("Accelerometer controls"));
        // Switching back and closing shows the accelerometer set again and hides the panel.
        Run("tap accelerometer", "tap close");
        Assert.True(Shown("Accelerometer controls"));
        Assert.False(Shown("Simple controls"));
        Assert.False(Shown("Controls"));
    }

    [Fact]
    public void CameraToggleSwitchesViewAndMask()
    {
        Game(GameType.CollectedItem, SpaceType.space2D_and_space3D);
        // The first camera tap moves to SmoothFollow and hides the cabin, and the second goes back
        // to Fixed and shows it. Each view sets its own culling mask on Camera.main.
        Run("tap load", "tap camera");
        Assert.Equal(EVP.VehicleCameraController.Mode.SmoothFollow, TrainGame.Instance.vehicleCamera.mode);
        Assert.Equal(5121, Camera.main.cullingMask);
        Assert.False(Shown("cabin 0"));
        Run("tap camera");
        Assert.Equal(EVP.VehicleCameraController.Mode.Fixed, TrainGame.Instance.vehicleCamera.mode);
        Assert.Equal(4097, Camera.main.cullingMask);
        Assert.True(Shown("cabin 0"));
    }

    [Fact]
    public void ResetStopsTheVehicle()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        // Reset comes while driving at 10, and the speed reads 0 right after.
        Run("tap load", "wait 4", "drive 10 0 0", "tap reset");
        Assert.Equal(0, TrainGame.Instance.carController.speed);
    }

    [Fact]
    public void SteeringWheelEasesTowardTwiceTheSteerAngle()
    {
        Game(GameType.CollectedItem, SpaceType.space2D);
        // In 2D the vehicle appears only 2 s after tap engine, so 2.1 s passes before driving with
        // 10 as the second number.
        Run("tap load", "tap engine", "wait 2.1", "drive 5 10 0", "wait 0.02");
        var wheel = Object.FindObjectsOfType<Rudder>().Single().transform;
        // The stub's eulerAngles run from 0 to 360, so 360 is taken off to read the negative
        // angle. After one 0.02 s step the wheel is at -2, a tenth of the way to -20, which is
        // twice the 10 given. It has settled there 2 s later.
        Assert.Equal(-2, wheel.rotation.eulerAngles.z - 360, 1);
        Run("wait 2");
        Assert.Equal(-20, wheel.rotation.eulerAngles.z - 360, 1);
    }

    [Fact]
    public void PickUpsAnimateAndAreTakenThenRespawn()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        Run("tap load", "wait 4");
        var items = Object.FindObjectsOfType<PickUpItem>();
        // Each item's sprite is a jerrycan or a star.
        Assert.All(items, i => Assert.Contains(i.itemSprite.sprite.name, new[] { "jerrycan", "star" }));
        // Moving items bob between heights 1.3 and 1.81, the only rotating item has turned away
        // from 0, and the billboard item faces 180 degrees of yaw.
        Assert.All(items.Where(i => i.isMoved), i => Assert.InRange(i.transform.position.y, 1.3, 1.81));
        Assert.NotEqual(0, items.Single(i => i.isRotate).transform.rotation.eulerAngles.y);
        var billboard = items.Single(i => i.isBillBoard).transform;
        Assert.Equal(180, billboard.rotation.eulerAngles.y, 1);
        // The pick-up plays its sound, counts, and hides the billboard item.
        Assert.Contains("sound pick-up", Run("pickup"));
        Assert.Equal(1, TrainGame.Instance.countPickUpItems);
        Assert.False(billboard.gameObject.activeSelf);
        // It stays hidden 4.9 s after the pick-up and is back by 5.1 s.
        Run("drive -20 0 0", "wait 4.9");
        Assert.False(billboard.gameObject.activeSelf);
        Run("wait 0.2");
        Assert.True(billboard.gameObject.activeSelf);
    }

    [Fact]
    public void SpawnerPlacesItemsOnTheGridInsideTheOuterRing()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        Run("tap load");
        // Only spawn points under the spawner's parent are counted.
        var items = Object.FindObjectsOfType<Spawner>().Single().parent.transform;
        var places = Object.FindObjectsOfType<PickUpItemsSpawn>().Where(s => s.transform.parent == items).Select(s => s.transform.position);
        // OrderBy sorts the tuples by x, then y, then z, so the check does not rest on spawn
        // order. The four places lie on a 10-unit grid at height 2.
        Assert.Equal(new[] { (20f, 2f, 20f), (20f, 2f, 30f), (30f, 2f, 20f), (30f, 2f, 30f) }, places.Select(p => (p.x, p.y, p.z)).OrderBy(p => p));
    }

    [Fact]
    public void GroundTextureScrollsWithSpeed()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        Run("tap load", "wait 4", "drive 10 0 0", "wait 1");
        // After 1 s at speed 10, the ground texture's x offset has moved 10.
        Assert.Equal(10, TrainGame.Instance.groundTexture.mainTextureOffset.x, 1);
    }

    [Fact]
    public void FloatingScoreTextFadesAndDestroysItself()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        Run("tap load", "wait 0.5");
        // Half a second after the load the floating text's alpha is about 0.5, and by 1.1 s it is
        // gone.
        Assert.Equal(0.5, Object.FindObjectsOfType<ScoreTextScript>().Single().GetComponent<UILabel>().alpha, 1);
        Run("wait 0.6");
        Assert.False(Shown("+1"));
    }

    [Fact]
    public void ParticlesRunOnlyWhileTimeIsPaused()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        var particles = Object.FindObjectsOfType<ParticleSystem>().Single();
        // Time is stopped before tap load, yet 1 s of waiting moves the particles 1 s. After the
        // round starts, another second leaves them where they were.
        float paused = particles.time;
        Run("wait 1");
        Assert.Equal(paused + 1, particles.time, 2);
        Run("tap load", "wait 1");
        Assert.Equal(paused + 1, particles.time, 2);
    }

    [Fact]
    public void WaypointMarkersShowOnlyInDebugMode()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        Run("tap load");
        // The only MeshRenderer is disabled by default and enabled once the menu is built with
        // waypoints: true.
        Assert.False(Object.FindObjectsOfType<MeshRenderer>().Single().enabled);
        Menu(GameType.CollectedItem, SpaceType.space3D, waypoints: true);
        Run("tap play", "wait 5", "tap load");
        Assert.True(Object.FindObjectsOfType<MeshRenderer>().Single().enabled);
    }

    [Fact]
    public void BotIsOneOfThePrefabs()
    {
        Game(GameType.CollectedItem, SpaceType.space3D);
        // The bot command prints the chosen prefab, which may be either, so both answers pass.
        Assert.Contains(Run("bot"), new[] { "bot: bot 0", "bot: bot 1" });
    }
}
