/*
 * Holds settings that outlive a scene, reached through the static Instance. With dontDestroy set,
 * the first copy persists across loads and any later copy destroys itself. Without it, each new
 * copy takes over Instance and none persists.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public static GameSettings Instance;
    public ControlsType controlsType;
    public bool dontDestroy = true;
    public int selectedCar;
    public string totalDistancePrefName = "TotalDistance";
    public string currentDistancePrefName = "CurrentDistance";

    void Awake()
    {
        if (dontDestroy)
        {
            if (Instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
        }
        else
        {
            Instance = this;
        }

        // Runs on every copy, including a duplicate that is being destroyed, so that case resets
        // only its own field and not Instance's.
        selectedCar = 0;
    }

    void Start ()
    {
	}
	
	void Update ()
    {
	}

    public void ReloadNormalBanner()
    {
    }

    public void ShowInterstitialBanner()
    {
    }

    public void SaveToLeaderBoard()
    {
    }
}
