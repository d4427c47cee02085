/*
 * An immutable 3D segment with ordered equality, a comparison that ignores endpoint order, and
 * projection onto the XZ plane as a Line2d. The == and != operators both go through Equals, which
 * compares endpoints in order.
 */
using System;
using UnityEngine;
using Hydra.HydraCommon.Utils.Shapes._2d;

namespace Hydra.HydraCommon.Utils.Shapes._3d
{
    public struct Line3d
    {
        #region Private Fields

        private readonly Vector3 m_PointA;
        private readonly Vector3 m_PointB;

        #endregion

        public Line3d(Vector3 pointA, Vector3 pointB)
        {
            m_PointA = pointA;
            m_PointB = pointB;
        }

        #region Public Properties

        public Vector3 pointA { get { return m_PointA; } }
        public Vector3 pointB { get { return m_PointB; } }
        public Vector3 direction { get { return m_PointB - m_PointA; } }
        public float length { get { return direction.magnitude; } }

        #endregion

        #region Public Methods

        public bool IsEqualUnordered(Line3d other)
        {
            // Also compares with a reversed copy, so A-B matches B-A.
            return (this == other) || this == new Line3d(other.pointB, other.pointA);
        }

        public Line2d FlattenY()
        {
            // Drops y: world x becomes the 2D x, and world z becomes the 2D y.
            var lhs = new Vector2(m_PointA.x, m_PointA.z);
            var rhs = new Vector2(m_PointB.x, m_PointB.z);
            return new Line2d(lhs, rhs);
        }

        #endregion

        #region Overidden Methods

        public override bool Equals(object obj)
        {
            if (!(obj is Line3d))
            {
                return false;
            }
            var line = (Line3d)obj;
            // Uses Vector3 ==, which Unity treats as equal within a small tolerance.
            return this.m_PointA == line.pointA && this.m_PointB == line.pointB;
        }

        public override int GetHashCode()
        {
            // XOR is symmetric, so a line and its reverse share a hash code.
            return m_PointA.GetHashCode() ^ m_PointB.GetHashCode();
        }

        #endregion

        #region Operator Overloads

        public static bool operator ==(Line3d lineA, Line3d lineB)
        {
            return lineA.Equals(lineB);
        }

        public static bool operator !=(Line3d lineA, Line3d lineB)
        {
            return !lineA.Equals(lineB);
        }

        #endregion
    }
}
