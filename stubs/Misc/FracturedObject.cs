// Stand-in for Ultimate Fracturing's FracturedObject: an explosion is kept as state, nothing breaks apart.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
    public bool exploded;
    public Vector3 explosionPosition;
    public float explosionForce;

    public void Explode(Vector3 position, float force)
    {
        exploded = true;
        explosionPosition = position;
        explosionForce = force;
    }
}
