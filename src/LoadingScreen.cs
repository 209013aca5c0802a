/*
 * Shows a loading panel while Unity reports a scene load and hides it afterwards, polling
 * Application.isLoadingLevel each frame. LabelUpdate appends one dot every labelUpdateTime seconds
 * and wraps back to the bare prefix. Hide resets the label state and ends that chain.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour 
{
	public static LoadingScreen Instance;
	public bool dontDestroy;
	public GameObject loadingScreen;
    public UILabel loadingLabel;
    public string labelPerfix = "Loading";
    public float labelUpdateTime = 1;

    private int maxPoints = 3;
    public bool isShown;
    private float labelUpdateTimer = 0.0f;

    private int currentPoints;
	
	void Awake()
    {
		if(dontDestroy)
        {
            DontDestroyOnLoad(gameObject);

			if(Instance != null)
            {
				Destroy(gameObject);
			}
            else
            {
				Instance = this;
			}
		}
        else
        {
			Instance = this;
		}

        // disabled LoadingScreen
        loadingScreen.SetActive(false);
        loadingLabel.text = labelPerfix;
	}
	
	void Update()
    {
        // check if level is loading
        if (Application.isLoadingLevel && !isShown)
        {
            // activate LoadingScreen
            Show();
        }
        // check if level is loaded
        else if(!Application.isLoadingLevel && isShown)
        {
            // deactivate LoadingScreen
            Hide();
        }
    }

    public void Show()
    {
        // activate LoadingScreen
        loadingScreen.SetActive(true);
        isShown = true;
        loadingLabel.text = labelPerfix;
    }

    public void Hide()
    {
        // deactivate LoadingScreen
        loadingScreen.SetActive(false);
        isShown = false;

        labelUpdateTimer = 0;
        loadingLabel.text = labelPerfix;
        currentPoints = 0;
        StopCoroutine("LabelUpdate");
    }

    public IEnumerator LabelUpdate()
    {
        yield return new WaitForSeconds(labelUpdateTime);
        
        currentPoints += 1;
        // With maxPoints 3 and the default prefix, the label cycles Loading, Loading., Loading..,
        // Loading..., then back to Loading on the fourth tick.
        if (currentPoints > maxPoints)
        {
            currentPoints = 0;
            loadingLabel.text = labelPerfix;
        }
        else
        {
            loadingLabel.text = loadingLabel.text + ".";
        }

        // Restarts itself by name, each run waiting one interval. Starting by name is what lets
        // Hide end the chain with StopCoroutine("LabelUpdate").
        StartCoroutine("LabelUpdate");
    }
}
