// Stand-in for Unity's Standard Assets (waypoint tracker, computer driver, touch button, vehicle),
// which can't be had here: only the members that src/ calls. There is no physics, so the program
// that runs the game sets CurrentSpeed itself.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class WaypointProgressTracker : MonoBehaviour { }
}

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarAIControl : MonoBehaviour { }

    public class CarController : MonoBehaviour
    {
        public float CurrentSpeed;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public class AxisTouchButton : MonoBehaviour { }
}
