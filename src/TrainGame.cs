/*
 * Runs one driving session. The selection screen calls Open with a car index, which activates the
 * car, aims the vehicle camera and sets up the game mode. In the pure cabin view, Engine starts
 * play and wakes the car once the start sound ends; the other views start at once. After an
 * optional countdown, Update advances the timer, distance and fuel for the mode, feeds speed and
 * gear to GameUIController and scrolls the ground texture. GameOver stops play, freezes time,
 * saves score and currency and shows the end screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainGame : MonoBehaviour
{
    public static TrainGame Instance;

    /// <summary>
    /// Cached in Start, so GameUIController.Instance must be set before this Start.
    /// </summary>
    private GameUIController GameUI;

    [Header ("Game Starded?")]
    public bool isStart;

    [Header ("Game Mods")]
    public bool isOneCarController;
    public SpaceType spaceType;
    public GameType gameType;

    [Header ("Game Distance")]
    public GameObject distanceContainer;
    /// <summary>
    /// Metres covered in the current frame, written by UpdateDistance and spent by UpdateFuelValue
    /// in the same frame.
    /// </summary>
    private float distance;
    public float currentDistance;

    [Header ("Game Collected Item")]
    public GameObject collectedItemContainer;
    public int countPickUpItems;

    [Header ("Game Checkpoint")]
    public GameObject checkpointContainer;
    public GameObject[] checkpoints;
    public GameObject nextCheckpoint;
    public int nextCheckpointIndex;
    /// <summary>
    /// Counts checkpoints advanced past, and sets the currency reward in checkpoint mode.
    /// </summary>
    private int countCheckPoints;

    public Transform ArrowPointer;
    public UILabel distanceLabel;
    public UILabel timerIncreaseLabel;
    public float distanceToNextChepoint;

    [Header ("3D Location")]
    public GameObject scene3D;

    [Header ("Player")]
    public EVP.VehicleController carController;
    public GameObject[] carModels;
    public GameObject car;
    public GameObject[] viewsCarInside;
    public GameObject carInside;
    public EVP.VehicleCameraController vehicleCamera;
    public Material groundTexture;
    /// <summary>
    /// Accumulated ground texture offset; only x changes.
    /// </summary>
    Vector2 currentUV;

    [Header ("Car Dashboard")]
    public float carSpeed;
    public int carGear;

    [Header ("Settings for 2dMode")]
    private float delayStart;
    public GameObject resetButton;
    public GameObject carDummy;
    public UI2DSprite keySprite;
    public Sprite leverOff, leverOn;

    [Header ("Settings for Fuel")]
    public UISlider fuelSlider;
    [Range (0.0f, 1.0f)]
    public float fuelValue;
    public float factorFuelDecrease;
    public float jerrycanValue;
    public float jerrycanValueRandom;
    public float helpFactorFuelSlider;

    [Header ("Timer")]
    public bool isIncraseTimer;
    public UILabel timerDecreaseLabel;
    public float timeToGameOver;
    private float timeInSeconds;
    int seconds;
    int minutes;

    [Header("Countdown")]
    public bool isCountdown;
    /// <summary>
    /// Seconds left in the start countdown; game logic runs only once this is at or below 0.
    /// </summary>
    public float  timerCountdown;
    public UI2DSprite countdownSprite;
    public TweenScale countdownScale;
    public Sprite[] countdown;
    public AudioClip[] countDownSounds;

    [Header ("Game Sounds")]
    public AudioClip pickUpItemSound;
    public AudioClip startEngine;

    [Header ("Settings for Bots")]
    public bool debugModeWaypoint;
    public GameObject[] botsPrefabs;
    public List<UnityStandardAssets.Utility.WaypointCircuit> routes = new List<UnityStandardAssets.Utility.WaypointCircuit>();

    void Awake()
    {
        Instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Time stands still from load until Open sets timeScale back to 1.
        Time.timeScale = 0;
    }

	void Start ()
    {
        GameUI = GameUIController.Instance;
	}
	
	void Update () 
    {
        if (isStart)
        {
            // Nonzero only after Engine. Unscaled time lets this wait run even while timeScale is
            // 0.
            if (delayStart > 0)
            {
                delayStart -= Time.unscaledDeltaTime;
                if (delayStart <= 0)
                {
                    if (isOneCarController)
                    {
                        if (!carDummy.activeSelf)
                        {
                            carDummy.SetActive(true);
                        }
                    }
                    else
                    {
                        car.SetActive(true);
                    }

                    // Only the pure cabin view restarts time here; the other views keep the
                    // timeScale that Open set.
                    if (spaceType == SpaceType.space2D)
                    {
                        Time.timeScale = 1;

                    }
                } 
            }
            else
            {
                // Countdown keeps being called after 0, so the last image can show and then hide.
                if(isCountdown)
                {
                    Countdown();
                }
                // GameSettingsInitialization zeroes this when there is no countdown, so play
                // starts at once.
                if(timerCountdown <= 0)
                {
                    if (gameType == GameType.LimitedFuel)
                    {
                        // UpdateDistance must run first, because it writes the frame distance that
                        // UpdateFuelValue spends.
                        UpdateDistance();
                        UpdateFuelValue();
                    }
                    else if (gameType == GameType.CollectedItem)
                    {
                        UpdateTime();
                    }
                    else if (gameType == GameType.Checkpoints)
                    {
                        // Measures from whichever object is driving: the dummy in one-controller
                        // mode, otherwise the chosen car.
                        if (isOneCarController)
                        {
                            distanceToNextChepoint = Vector3.Distance(carDummy.transform.position, nextCheckpoint.transform.position);
                        }
                        else
                        {
                            distanceToNextChepoint = Vector3.Distance(car.transform.position, nextCheckpoint.transform.position);
                        }
                        UpdateTime();
                        // The format "0 m" rounds to whole metres, so 37.6 shows as 38 m.
                        distanceLabel.text = distanceToNextChepoint.ToString("0 m");
                    }

                    UpdateUI();
                    UpdateSpeed();
                    UpdateGear();

                    AnimateGround();
                }
            }
        }

        // Runs whether or not play has started, as long as the arrow is visible.
        if (ArrowPointer.gameObject.activeSelf && gameType == GameType.Checkpoints)
        {
            ArrowPointer.transform.LookAt(nextCheckpoint.transform.position, Vector3.up);
            // Keeps only the yaw, so the arrow turns flat toward the checkpoint without tilting.
            ArrowPointer.transform.localEulerAngles = new Vector3(0, ArrowPointer.transform.localEulerAngles.y, 0); 
        }
    }

    void UpdateTime()
    {
        if (!isIncraseTimer)
        {
            // Once the clock is at or below 0 it stops and calls GameOver, but the label is still
            // written that frame.
            if (timeInSeconds > 0)
            {
                timeInSeconds -= Time.deltaTime;
            }
            else
            {
                GameOver();
            }

            // 125.7 seconds gives minutes 2 and seconds 5, shown as 02:05.
            seconds = (int)(timeInSeconds % 60);
            minutes = (int)(timeInSeconds / 60);

            timerDecreaseLabel.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
        else
        {
            timeInSeconds += Time.deltaTime;

            seconds = (int)(timeInSeconds % 60);
            minutes = (int)(timeInSeconds / 60);

            timerIncreaseLabel.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
    }

    void UpdateUI()
    {
        // The live score per mode is items collected, whole metres driven, or the timer in whole
        // seconds.
        if (gameType == GameType.CollectedItem)
        {
            BestScore.Instance.UpdateCurrentScore(countPickUpItems);
        }
        else if (gameType == GameType.LimitedFuel)
        {
            BestScore.Instance.UpdateCurrentScore((int)currentDistance);
        }
        else if (gameType == GameType.Checkpoints)
        {
            BestScore.Instance.UpdateCurrentScore((int)timeInSeconds);
        }
    }

    private void AnimateGround()
    {
        // Offset grows with speed times frame time, so the ground scrolls faster at speed and
        // backwards in reverse.
        currentUV.x += Time.deltaTime * carSpeed;
        groundTexture.mainTextureOffset = currentUV;
    }

    private void GameSettingsInitialization()
    {
        if (gameType == GameType.CollectedItem)
        {
            countPickUpItems = 0;
            timeInSeconds = timeToGameOver;

            distanceContainer.SetActive(false);
            collectedItemContainer.SetActive(true);
            checkpointContainer.SetActive(false);
            ArrowPointer.gameObject.SetActive(false);
        }
        else if (gameType == GameType.LimitedFuel)
        {
            currentDistance = 0;
            // Starts with a full tank.
            fuelValue = 1;

            distanceContainer.SetActive(true);
            collectedItemContainer.SetActive(false);
            checkpointContainer.SetActive(false);
            ArrowPointer.gameObject.SetActive(false);
        }
        else if (gameType == GameType.Checkpoints)
        {
            nextCheckpointIndex = 0;
            countCheckPoints = 0;
            // Starts from the value that UpdateTime counts from in the chosen direction.
            timeInSeconds = isIncraseTimer ? 0 : timeToGameOver;
            // With an empty array, nextCheckpoint is left as it was.
            if (checkpoints.Length > 0)
            {
                nextCheckpoint = checkpoints[nextCheckpointIndex];
                nextCheckpoint.SetActive(true);
            }
           
            distanceContainer.SetActive(false);
            collectedItemContainer.SetActive(false);
            checkpointContainer.SetActive(true);
            ArrowPointer.gameObject.SetActive(true);
        }

        // Without a countdown, the gate in Update is already open.
        if (!isCountdown)
            timerCountdown = 0;
    }

    /// <summary>
    /// index selects the same slot in viewsCarInside and carModels, so both arrays must share one
    /// order. In the cabin view, isStart stays false until Engine.
    /// </summary>
    public void Open(int index)
    {
        if (spaceType == SpaceType.space2D)
        {
            carInside = viewsCarInside[index];
            carInside.SetActive(true);
        }
        else if (spaceType == SpaceType.space3D)
        {
            car = carModels[index];
            car.SetActive(true);
            isStart = true;
        }
        else if (spaceType == SpaceType.space2D_and_space3D)
        {
            carInside = viewsCarInside[index];
            car = carModels[index];
            car.SetActive(true);
            isStart = true;
        }

        // The camera follows the child named targetFixedPosition on whichever object is driven.
        if (isOneCarController)
        {
            carController = carDummy.GetComponent<EVP.VehicleController>();
            vehicleCamera.target = carDummy.transform.FindChild("targetFixedPosition");
            vehicleCamera.targetFixedPosition = carDummy.transform.FindChild("targetFixedPosition");
        }
        else
        {
            carController = car.GetComponent<EVP.VehicleController>();
            vehicleCamera.target = car.transform.FindChild("targetFixedPosition");
            vehicleCamera.targetFixedPosition = car.transform.FindChild("targetFixedPosition");
            
        }
        vehicleCamera.enabled = true;
        // Runs after carController is chosen, so mode setup sees the final car.
        GameSettingsInitialization();
        scene3D.SetActive(true);
        // Undoes the pause from Awake or from GameOver, in every view.
        Time.timeScale = 1;
    }

    public void Close()
    {
        scene3D.SetActive(false);
    }
    
    void UpdateDistance()
    {
        // Uses the absolute value, so reversing also adds distance. Speed 10 over 0.02 s adds 0.2.
        distance = Mathf.Abs(carController.speed * Time.deltaTime);
        currentDistance += distance;

        GameUI.UpdateDistanceLabel((int)currentDistance);
    }

    void UpdateSpeed()
    {
        carSpeed = carController.speed;     
        GameUI.UpdateSpeedometer(carSpeed);
    }

    void UpdateGear()
    {
        // The gear is read from the VehicleAudio on the controller's object.
        carGear = carController.GetComponent<EVP.VehicleAudio>().simulatedGear;
        GameUI.UpdateGearLabel(carGear, carSpeed);
    }

    private void Countdown()
    {
        // Counts down in scaled time until just past -1, then stops; the first call makes the
        // image visible.
        if (timerCountdown > -1 )
        {
            timerCountdown -= Time.deltaTime;
            if (!countdownSprite.gameObject.activeSelf)
            {
                countdownSprite.gameObject.SetActive(true);
            }
        }
        // At 3 seconds or more the image is left unchanged.
        if (timerCountdown >= 3 )
        {
        }
        else
            if(timerCountdown >= 2)
            {
                // Each stage checks its own image, so its sound and tween fire only once. From 3
                // to 2 it shows countdown[0], from 2 to 1 countdown[1], from 1 to 0 countdown[2],
                // and from 0 to -0.9 countdown[3].
                if (countdownSprite.sprite2D != countdown[0])
                {
                    countdownSprite.sprite2D = countdown[0];
                    AudioPlayer.Instance.PlaySound(countDownSounds[1]);
                    countdownScale.PlayForward();
                }
            }
            else
                if (timerCountdown >= 1)
                {
                    if (countdownSprite.sprite2D != countdown[1])
                    {
                        countdownSprite.sprite2D = countdown[1];
                        AudioPlayer.Instance.PlaySound(countDownSounds[1]);
                        countdownScale.ResetToBeginning();
                        countdownScale.PlayForward();
                    }
                }
                else
                    if (timerCountdown >= 0)
                    {
                        if (countdownSprite.sprite2D != countdown[2])
                        {
                            countdownSprite.sprite2D = countdown[2];
                            AudioPlayer.Instance.PlaySound(countDownSounds[1]);
                            countdownScale.ResetToBeginning();
                            countdownScale.PlayForward(); 
                        }
                    }
                        else
                            if (timerCountdown >= -0.9f)
                            {
                                if (countdownSprite.sprite2D != countdown[3])
                                {
                                    countdownSprite.sprite2D = countdown[3];
                                    // The last stage plays the other sound and shows the reset
                                    // button; play is already running by then, since the timer is
                                    // at or below 0.
                                    AudioPlayer.Instance.PlaySound(countDownSounds[0]);
                                    countdownScale.ResetToBeginning();
                                    countdownScale.PlayForward();
                                    resetButton.SetActive(true);
                                }
                            }
                            else
                            {
                                // Below -0.9 the image is hidden, though Countdown is still called
                                // each frame while isCountdown is set.
                                countdownSprite.gameObject.SetActive(false);
                            }

    }

    /// <summary>
    /// Only the expected checkpoint counts, so they must be passed in order. The last one ends the
    /// game. countCheckPoints counts advances only, so 5 checkpoints give 4.
    /// </summary>
    public void NextCheckpoint(GameObject currentCheckpoint)
    {
        if (currentCheckpoint == nextCheckpoint)
        {
            // With 3 checkpoints, hitting index 0 and then index 1 advances each time, and hitting
            // index 2 ends the game.
            if(nextCheckpointIndex < checkpoints.Length - 1)
            {
                nextCheckpointIndex++;
                nextCheckpoint = checkpoints[nextCheckpointIndex];
                currentCheckpoint.SetActive(false);
                nextCheckpoint.SetActive(true);
                countCheckPoints++;
            }
            else
                if (nextCheckpointIndex == checkpoints.Length - 1)
                {
                    GameOver();
                }
        }
    }

    public void Engine()
    {
        // Only the first call acts, until GameOver clears isStart.
        if (!isStart)
        {
            isStart = true;
            AudioPlayer.Instance.PlaySound(startEngine);
            // The car waits this many unscaled seconds, which is the length of the start sound.
            delayStart = startEngine.length;

            if (leverOn != null)
            {
                // keySprite is the lever image registered through SetLeverSprite.
                keySprite.sprite2D = leverOn;
            }
        }     
    }

    public void ResetCar()
    {
        carController.ResetVehicle();
    }

    /// <summary>
    /// From any other mode it switches to Fixed, which culls all but layers 0 and 12 (mask 4097).
    /// From Fixed it switches to SmoothFollow, which adds layer 10 (mask 5121) and hides the interior.
    /// </summary>
    public void ChengeCameraState()
    {
        if (vehicleCamera.mode != EVP.VehicleCameraController.Mode.Fixed)
        {
            vehicleCamera.mode = EVP.VehicleCameraController.Mode.Fixed;
            Camera.main.cullingMask = (int)(Mathf.Pow(2, 12) + 1);
            carInside.SetActive(true);
        }
        else
        {
            vehicleCamera.mode = EVP.VehicleCameraController.Mode.SmoothFollow;
            Camera.main.cullingMask = (int)(Mathf.Pow(2, 10) + Mathf.Pow(2, 12) + 1);
            carInside.SetActive(false);
        }
    }

    public void SetLeverSprite(UI2DSprite newSprite)
    {
        // Called by the lever object at its Start, so Engine can switch that image.
        keySprite = newSprite;
    }

    void UpdateFuelValue()
    {
        // A refill above 1 is capped to 1 on that frame, and no fuel is spent that frame.
        if (fuelValue > 1)
        {
            fuelValue = 1;
        }
        else
            if (fuelValue <= 1 && fuelValue >= 0)
            {
                // Drain per frame is distance × factor × 0.01, so 0.2 m with factor 5 takes 0.01.
                fuelValue -= distance * factorFuelDecrease * 0.01f;
                // Maps fuel into the range from h to 1-h. With h 0.1, a full tank shows 0.9 and an
                // empty one 0.1.
                fuelSlider.value = fuelValue * (1 - helpFactorFuelSlider * 2) + helpFactorFuelSlider;
            }
            else
                if (fuelValue < 0)
                {
                    // The game ends only after fuel has dropped below 0, on the following frame.
                    GameOver();
                }
    }

    public void IncraseFuelValue()
    {
        // Float Random.Range includes both ends, so 0.3 ± 0.1 adds between 0.2 and 0.4.
        fuelValue += jerrycanValue + Random.Range(-jerrycanValueRandom, jerrycanValueRandom);
    }

    public void IncraseCountPickUpItems()
    {
        countPickUpItems += 1;
    }

    public void GameOver()
    {
        // Clearing isStart stops Update's game logic, and the zero timeScale at the end halts
        // physics.
        isStart = false;
        if (carDummy)
        {
            carDummy.SetActive(false);
        }
        if (car)
        {
            car.SetActive(false);
        }

        // Both calls read the same counters, which are not reset until the next Open.
        SaveRecordsByTypeGame();
        AddCurrencyByType();

        TrainSelect.Instance.ShowEndGame();
        ArrowPointer.gameObject.SetActive(false);
        Time.timeScale = 0;
    }

    public void SaveRecordsByTypeGame()
    {
        if (gameType == GameType.CollectedItem)
        {
            BestScore.Instance.SaveRecords(countPickUpItems);
        }
        else if (gameType == GameType.LimitedFuel)
        {
            BestScore.Instance.SaveRecords((int)currentDistance);
        }
        else if (gameType == GameType.Checkpoints)
        {
            BestScore.Instance.SaveRecords((int)timeInSeconds);
        }
    }

    public void AddCurrencyByType()
    {
        if (gameType == GameType.CollectedItem)
        {
            RewardedVideoController.Instance.AddCurrency(countPickUpItems);
        }
        else if (gameType == GameType.LimitedFuel)
        {
            RewardedVideoController.Instance.AddCurrency((int)currentDistance);
        }
        else if (gameType == GameType.Checkpoints)
        {
            // Pays 100 per checkpoint advanced, so 3 advances give 300.
            RewardedVideoController.Instance.AddCurrency(countCheckPoints * 100);

        }
    }

    public GameObject GetRandomBotPrefab()
    {
        // Integer Random.Range excludes the top, so every prefab can be returned; the array needs
        // at least one entry.
        return botsPrefabs[Random.Range(0, botsPrefabs.Length)];
    }
}
