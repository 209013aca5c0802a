/*
 * Shows or hides the controls panel and stores the player's steering choice in the shared
 * GameSettings singleton. The in-game HUD reads that choice when it starts.
 */
using UnityEngine;

public class ControlsChooser : MonoBehaviour
{
    public GameObject controlsContainer;

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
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
         GameSettings.Instance.controlsType = ControlsType.Accelerometer;
    }

    public void SelectSimpleControls()
    {
         GameSettings.Instance.controlsType = ControlsType.Simple;
    }
}
