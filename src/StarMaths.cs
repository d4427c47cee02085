/*
 * Vector helpers for the XZ plane and for rotations about single axes. ReturnPointAtDistance
 * rescales a point's XZ direction to a given length, which RadarController uses to pin icons to
 * the radar rim. The random methods sample points inside a circle, and one of them pushes each
 * point outward by a minimum distance. The Rotate methods change a Vector3 in place through ref,
 * with angles in radians.
 */
using UnityEngine;

public static class StarMaths
{

    public static Vector3 randomPointInsideCircleMinDistance(float Radius, float avoidInner)
    {
        float t = Random.Range(0.0f, 1.0f);
        float u = Random.Range(0.0f, 1.0f);
        // After the swap, u is the smaller of the two uniform values and sets the fraction of
        // Radius used.
        if (u > t)
        {
            float tmp = t;
            t = u;
            u = tmp;
        }

        float x = u * Radius * Mathf.Cos(2.0f * Mathf.PI * t / u);
        float z = u * Radius * Mathf.Sin(2.0f * Mathf.PI * t / u);
        var vectorhack = new Vector2(x, z);
        float magnitude = vectorhack.magnitude;
        // Adding avoidInner to the length puts the result at least avoidInner from the origin, and
        // at most Radius plus avoidInner away.
        magnitude += avoidInner;
        float initialMagnitude = Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(z, 2));
        // SEE https://www.mathsisfun.com/algebra/trig-finding-angle-right-triangle.html
        float shipAngleRadian = Mathf.Asin(z / initialMagnitude);
        return new Vector3(Mathf.Cos(shipAngleRadian) * magnitude * Mathf.Sign(x), 0, Mathf.Sin(shipAngleRadian) * magnitude);
    }

    public static Vector3 ReturnPointAtDistance(Vector3 point, float distance)
    {
        // The angle comes from asin(z / XZ length), which only covers -90° to 90°, so Sign(x)
        // restores the left half. For example, (-3,0,4) with a distance of 10 gives a length of 5,
        // asin(0.8), and a result of (-6,0,8). The y value is dropped. If x and z are both zero,
        // the division gives NaN.
        float initialMagnitude = Mathf.Sqrt(Mathf.Pow(point.x, 2) + Mathf.Pow(point.z, 2));
        // SEE https://www.mathsisfun.com/algebra/trig-finding-angle-right-triangle.html

        float shipAngleRadian = Mathf.Asin(point.z / initialMagnitude);
        return new Vector3(Mathf.Cos(shipAngleRadian) * distance * Mathf.Sign(point.x), 0, Mathf.Sin(shipAngleRadian) * distance);
    }

    public static Vector3 randomPointInsideCircle(float Radius)
    {
        float t = Random.Range(0.0f, 1.0f);
        float u = Random.Range(0.0f, 1.0f);
        if (u > t)
        {
            float tmp = t;
            t = u;
            u = tmp;
        }
   
        float x = u * Radius * Mathf.Cos(2.0f * Mathf.PI * t / u);
        float z = u * Radius * Mathf.Sin(2.0f * Mathf.PI * t / u);
        return new Vector2(x, z);
    }

    //# Vector3 Rotation Methods

    public static void RotateX(ref Vector3 v, float angle)
    {
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);

        float ty = v.y;
        float tz = v.z;
        // Rotation about the X axis: y and z are mixed by sin and cos, and x is unchanged. The
        // original values are stored first so the second line does not read the updated y.
        v.y = (cos * ty) - (sin * tz);
        v.z = (cos * tz) + (sin * ty);
    }

    public static void RotateY(ref Vector3 v, float angle)
    {
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);

        float tx = v.x;
        float tz = v.z;
        v.x = (cos * tx) + (sin * tz);
        v.z = (cos * tz) - (sin * tx);
    }

    /// <summary>
    /// Declared with this ref, so it can also be called as v.RotateZ(angle), which changes v
    /// itself.
    /// </summary>
    public static void RotateZ(this ref Vector3 v, float angle)
    {
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);

        float tx = v.x;
        float ty = v.y;
        v.x = (cos * tx) - (sin * ty);
        v.y = (cos * ty) + (sin * tx);
    }
}
