// Stand-in for the Forge3D Forcefield asset (Forcefield, Forcefield_Mobile): a hit is kept as state, nothing is drawn.
using UnityEngine;

namespace Forge3D
{
    public class Forcefield : MonoBehaviour
    {
        public Vector3 lastHitPosition;
        public float lastHitStrength;
        public int hitCount;

        public void OnHit(Vector3 position, float strength)
        {
            lastHitPosition = position;
            lastHitStrength = strength;
            hitCount++;
        }
    }

    public class Forcefield_Mobile : Forcefield
    {
    }
}
