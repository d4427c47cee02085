/*
 * An immutable 2D segment given by two endpoints. It tests for intersection with another line and
 * with the four edges of a Rect. Both tests solve for each line's parameter with 2D cross products
 * and keep or reject the hit by whether each line is treated as finite.
 */
using System;
using UnityEngine;
using Hydra.HydraCommon.Extensions;
using Hydra.HydraCommon.Utils;

namespace Hydra.HydraCommon.Utils.Shapes._2d
{
    public struct Line2d
    {
        #region Private Fields

        private readonly Vector2 m_PointA;
        private readonly Vector2 m_PointB;

        #endregion

        public Line2d(Vector2 pointA, Vector2 pointB)
        {
            m_PointA = pointA;
            m_PointB = pointB;
        }

        #region Public Properties

        public Vector2 pointA { get { return m_PointA; } }
        public Vector2 pointB { get { return m_PointB; } }
        /// <summary>
        /// This is not normalised, so length is the distance between the endpoints.
        /// </summary>
        public Vector2 direction { get { return m_PointB - m_PointA; } }
        public float length { get { return direction.magnitude; } }

        #endregion

        #region Public Methods

        public bool Intersects(Line2d other, out Vector2 intersection)
        {
            return Intersects(other, true, true, out intersection);
        }

        public bool Intersects(Line2d other, bool finiteThis, bool finiteOther, out Vector2 intersection)
        {
            intersection = Vector2.zero;
            var direction = m_PointB - m_PointA;
            var direction2 = other.pointB - other.pointA;
            // The cross product of the two directions. It is zero for parallel or collinear lines,
            // and for a zero-length one, so no single point exists and overlapping collinear
            // segments also return false.
            var denom = direction.x * direction2.y - direction.y * direction2.x;
            if (HydraMathUtils.Approximately(denom, 0f))
            {
                return false;
            }
            // Line 1
            // X = m_PointA + direction * t
            // note - This is equation for one coord (x)
            //      - do same for other cord (y)
            var diff = other.pointA - m_PointA;
            // Example: this line runs (0,0)-(2,0) and the other (1,-1)-(1,1). Then denom = 2*2 = 4
            // and diff = (1,-1), so t = 2/4 = 0.5, t2 = (0+2)/4 = 0.5, and the intersection is
            // (1,0).
            var t = (diff.x * direction2.y - diff.y * direction2.x) / denom;
            // t * length is where the collision is on the line between m_PointA and m_PointB
            if (finiteThis)
            {
                // Endpoints count as hits, because t equal to 0 or 1 is accepted.
                if (t < 0 || t > 1)
                {
                    return false;
                }
            }
            // Line 2
            var t2 = (diff.x * direction.y - diff.y * direction.x) / denom;
            // t * length is where the collision is on the line between other.m_PointA and other.m_PointB
            if (finiteOther)
            {
                if (t2 < 0 || t2 > 1)
                {
                    return false;
                }
            }
            intersection = m_PointA + t * direction;
            return true;
        }

        public int Intersects(Rect rect, ref Vector2[] intersections)
        {
            return Intersects(rect, true, ref intersections);
        }

        public int Intersects(Rect rect, bool finiteThis, ref Vector2[] intersections)
        {
            var numIntersections = 0;
            // Resized to four slots, one per edge. Slots past the returned count are not cleared.
            Array.Resize(ref intersections, 4);
            var topLeft = rect.GetTopLeft();
            var topRight = rect.GetTopRight();
            var bottomLeft = rect.GetBottomLeft();
            var bottomRight = rect.GetBottomRight();
            var lineTop = new Line2d(topLeft, topRight);
            var lineBottom = new Line2d(bottomLeft, bottomRight);
            var lineLeft = new Line2d(topLeft, bottomLeft);
            var lineRight = new Line2d(topRight, bottomRight);
            Vector2 rectIntersect;
            // Edges are always treated as finite. A line through a corner is reported by both
            // edges that meet there, and edges parallel to the line are skipped.
            if (Intersects(lineTop, finiteThis, true, out rectIntersect))
            {
                intersections[numIntersections] = rectIntersect;
                numIntersections++;
            }
            if (Intersects(lineBottom, finiteThis, true, out rectIntersect))
            {
                intersections[numIntersections] = rectIntersect;
                numIntersections++;
            }
            if (Intersects(lineLeft, finiteThis, true, out rectIntersect))
            {
                intersections[numIntersections] = rectIntersect;
                numIntersections++;
            }
            if (Intersects(lineRight, finiteThis, true, out rectIntersect))
            {
                intersections[numIntersections] = rectIntersect;
                numIntersections++;
            }
            return numIntersections;
        }

        #endregion
    }
}
