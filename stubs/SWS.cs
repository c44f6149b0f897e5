// Stand-in for the Simple Waypoint System asset (SWS): a car's spline path, kept as its state only.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public bool paused;
        public bool stopped;

        public void Pause(float seconds = 0f) { paused = true; }

        public void Resume() { paused = false; }

        public void Stop() { stopped = true; }
    }
}
