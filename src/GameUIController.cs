/*
 * Drives the in-game HUD. TrainGame pushes gear, speed and distance into it each frame, and it
 * turns them into label text and a needle angle. At Start it shows either the accelerometer or the
 * simple control set, following GameSettings, so that singleton must be set before this Start.
 */
using UnityEngine;

public class GameUIController : MonoBehaviour
{
    public static GameUIController Instance;
    public GameObject controlsContainer;
    public GameObject accelerometerControls;
    public GameObject simpleControls;
    public UILabel gearLabel;
    public UILabel distanceLabel;
    public Transform speedometerSprite;
    /// <summary>
    /// x is the needle angle at zero speed, and y is the angle at full scale.
    /// </summary>
    public Vector2 speedometerAngles = new Vector2(132, -132);

    private Vector3 speedometerRotation;
    /// <summary>
    /// Half-width of the speed band around zero that reads as P.
    /// </summary>
    public float nStep = 0.5f;
    void Awake()
    {
        Instance = this;
        speedometerRotation = new Vector3(0, 0, speedometerAngles.x);
    }

    // Applies the controls chosen in the menu.
    void Start ()
    {
        if (GameSettings.Instance.controlsType == ControlsType.Accelerometer)
        {
            SelectAcceleration();
        }
        else
        {
            SelectSimpleControls();
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void UpdateGearLabel(int gearValue, float speedValue)
    {
        // Gears are zero-based, so gear 0 shows as 1.
        string _gearText = (gearValue + 1).ToString();

        // With nStep 0.5, speed -1 gives R, 0.3 gives P and 12 gives the gear number; exactly -0.5
        // or 0.5 falls through to the number.
        if (speedValue < -nStep)
        {
            _gearText = "R";
        }
        else
        {
            if (speedValue < nStep && speedValue > -nStep)
            {
                _gearText = "P";
            }
            else 
            {
                _gearText = (gearValue + 1).ToString();
            }
        }

        gearLabel.text = _gearText;
    }

    public void UpdateDistanceLabel(int value)
    {
        distanceLabel.text = value.ToString();
    }

    public void UpdateSpeedometer(float value)
    {
        // Each speed unit turns the needle 3 degrees. Speed 20 gives 132-60 = 72, speed 100 would
        // give -168 and clamps to -132, and any negative speed clamps to 132.
        speedometerRotation.z = Mathf.Clamp(speedometerAngles.x - (value * 3), speedometerAngles.y, speedometerAngles.x);
        speedometerSprite.localRotation = Quaternion.Euler(speedometerRotation);
    }

    public void OpenControlsChooser()
    {
        controlsContainer.SetActive(true);
    }

    public void CloseControlsChooser()
    {
        controlsContainer.SetActive(false);
    }

    public void SelectAcceleration()
    {
        simpleControls.SetActive(false);
        accelerometerControls.SetActive(true);
    }

    public void SelectSimpleControls()
    {
        simpleControls.SetActive(true);
        accelerometerControls.SetActive(false);
    }
}
