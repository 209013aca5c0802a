using UnityEngine;

public class Rudder : MonoBehaviour
{
    public UI2DSprite rudder;
    public float smooth;
    private TrainGame GS;

	// Use this for initialization
	void Start ()
    {
        GS = TrainGame.Instance;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Runs for the cabin view and for mixed mode. The wheel sprite turns opposite to the front
        // wheel's steer angle at twice that angle, eased by smooth.
        if (GS.spaceType == SpaceType.space2D || GS.spaceType == SpaceType.space2D_and_space3D)
        {
            if (GS.isOneCarController)
            {
                if (GS.carDummy.activeSelf)
                {
                    Quaternion _neededRotation = Quaternion.Euler(0, 0, -2 * GS.carController.wheelData[0].steerAngle);
                    rudder.transform.rotation = Quaternion.Slerp(transform.rotation, _neededRotation, Time.deltaTime * smooth);
                }
            }
            else
                if (GS.car.activeSelf)
                {
                    Quaternion _neededRotation = Quaternion.Euler(0, 0, -2 * GS.carController.wheelData[0].steerAngle);
                    rudder.transform.rotation = Quaternion.Slerp(transform.rotation, _neededRotation, Time.deltaTime * smooth);
                }
        }
    }
}
