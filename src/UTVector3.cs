/*
 * Turns a Vector3 into a Vector2 by dropping z and keeping x and y.
 */
using UnityEngine;

public static class UTVector3
{
    public static Vector2 ToVector2(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }
}
