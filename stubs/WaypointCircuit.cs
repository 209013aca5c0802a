// Stand-in for the standard assets' WaypointCircuit: the game only keeps a list of them.
namespace UnityStandardAssets.Utility
{
    public class WaypointCircuit : UnityEngine.MonoBehaviour
    {
    }
}
