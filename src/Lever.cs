using UnityEngine;

public class Lever : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Hands this sprite to TrainGame so Engine can swap it. This relies on TrainGame's Awake
        // having run.
        TrainGame.Instance.SetLeverSprite(GetComponent<UI2DSprite>());	
	}
}
