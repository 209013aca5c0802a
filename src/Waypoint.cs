/*
 * Hides the waypoint's mesh at start unless TrainGame has waypoint debugging turned on.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        if (!TrainGame.Instance.debugModeWaypoint)
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
