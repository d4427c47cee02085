// Stand-in for A* Pathfinding Project's Seeker: every path is the straight line from start to end, delivered at once.
using System;
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        /// <summary>Called with each finished path that was started without its own callback.</summary>
        public Action<Path> pathCallback;

        private Path currentPath;

        public Path StartPath(Vector3 start, Vector3 end, Action<Path> callback = null)
        {
            Path path = new Path();
            path.vectorPath.Add(start);
            path.vectorPath.Add(end);
            currentPath = path;
            Action<Path> handler = callback ?? pathCallback;
            if (handler != null)
            {
                handler(path);
            }
            return path;
        }

        /// <summary>Paths complete inside StartPath, so the seeker is never busy.</summary>
        public bool IsDone()
        {
            return true;
        }

        public Path GetCurrentPath()
        {
            return currentPath;
        }
    }
}
