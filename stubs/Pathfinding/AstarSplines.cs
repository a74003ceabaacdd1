// Stand-in for the A* Pathfinding Project (Aron Granberg): AstarSplines, the Catmull-Rom spline through road markers.
using UnityEngine;

namespace Pathfinding
{
    public static class AstarSplines
    {
        // The point at t (0..1) on the uniform Catmull-Rom segment from start to end, shaped by the
        // points before (previous) and after (next): passes through start at t=0 and end at t=1.
        public static Vector3 CatmullRom(Vector3 previous, Vector3 start, Vector3 end, Vector3 next, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * ((2f * start)
                + (end - previous) * t
                + (2f * previous - 5f * start + 4f * end - next) * t2
                + (3f * start - previous - 3f * end + next) * t3);
        }
    }
}
