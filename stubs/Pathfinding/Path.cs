// Stand-in for A* Pathfinding Project's Path: a list of points with an error flag and claim bookkeeping.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error;

        private readonly List<object> claims = new List<object>();

        /// <summary>Marks the path as failed.</summary>
        public void Error()
        {
            error = true;
        }

        public void Claim(object owner)
        {
            claims.Add(owner);
        }

        public void Release(object owner, bool silent = false)
        {
            claims.Remove(owner);
        }
    }
}
