// Stand-in for the vehicle-physics package: no physics, the vehicle moves forward by speed each
// frame, and the host (the example's player) sets speed, steer angle and gear.
using UnityEngine;

namespace EVP
{
    public class WheelData
    {
        public float steerAngle;
    }

    public class VehicleController : MonoBehaviour
    {
        public float speed;
        public WheelData[] wheelData = { new WheelData() };

        void Update()
        {
            transform.position += transform.forward * speed * Time.deltaTime;
        }

        /// <summary>
        /// Stops the vehicle and sets it upright, keeping its heading.
        /// </summary>
        public void ResetVehicle()
        {
            speed = 0;
            transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
        }
    }

    public class VehicleAudio : MonoBehaviour
    {
        public int simulatedGear;
    }

    /// <summary>
    /// Puts the camera at the target in SmoothFollow and at targetFixedPosition in Fixed.
    /// </summary>
    public class VehicleCameraController : MonoBehaviour
    {
        public enum Mode { Fixed, SmoothFollow }

        public Mode mode;
        public Transform target;
        public Transform targetFixedPosition;

        void Update()
        {
            transform.position = (mode == Mode.Fixed ? targetFixedPosition : target).position;
        }
    }
}
