/*
 * An immutable capsule given by the two centres of its end spheres and a radius. Its volume is
 * computed as one full sphere plus the cylinder between the centres.
 */
using UnityEngine;

namespace Hydra.HydraCommon.Utils.Shapes._3d
{
    public struct Capsule
    {
        /// <summary>
        /// Equals 4/3 times pi, the factor in the volume of a sphere.
        /// </summary>
        private const float SPHERE_VOLUME_CONST = 4.18879018114f;

        #region Private Fields

        private readonly Vector3 m_Point1;
        private readonly Vector3 m_Point2;
        private readonly float m_Radius;

        #endregion

        public Capsule(Vector3 point1, Vector3 point2, float radius)
        {
            m_Point1 = point1;
            m_Point2 = point2;
            m_Radius = radius;
        }

        #region Public Properties

        public Vector3 point1 { get { return m_Point1; } }
        public Vector3 point2 { get { return m_Point2; } }
        public float radius { get { return m_Radius; } }

        #endregion

        #region Public Methods

        public float GetVolume()
        {
            // The two hemispherical caps together form one sphere. For example, with radius 1 and
            // centres 2 apart: 4.18879 + pi*1*1*2 = 10.472.
            var sphereVolume = SPHERE_VOLUME_CONST * radius * radius * radius;
            var height = (point1 - point2).magnitude;
            var cylinderVolume = Mathf.PI * radius * radius * height;
            return sphereVolume + cylinderVolume;
        }

        #endregion
    }
}
