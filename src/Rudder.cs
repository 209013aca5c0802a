using UnityEngine;

public class Rudder : MonoBehaviour
{
    public UI2DSprite rudder;
    public float smooth;
    private TrainGame trainGame;

	// Use this for initialization
	void Start ()
    {
        trainGame = TrainGame.Instance;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Runs for the cabin view and for mixed mode. The wheel sprite turns opposite to the front
        // wheel's steer angle at twice that angle, eased by smooth.
        if (trainGame.spaceType == SpaceType.space2D || trainGame.spaceType == SpaceType.space2D_and_space3D)
        {
            if (trainGame.isOneCarController)
            {
                if (trainGame.carDummy.activeSelf)
                {
                    Quaternion _neededRotation = Quaternion.Euler(0, 0, -2 * trainGame.carController.wheelData[0].steerAngle);
                    rudder.transform.rotation = Quaternion.Slerp(transform.rotation, _neededRotation, Time.deltaTime * smooth);
                }
            }
            else
                if (trainGame.car.activeSelf)
                {
                    Quaternion _neededRotation = Quaternion.Euler(0, 0, -2 * trainGame.carController.wheelData[0].steerAngle);
                    rudder.transform.rotation = Quaternion.Slerp(transform.rotation, _neededRotation, Time.deltaTime * smooth);
                }
        }
    }
}
