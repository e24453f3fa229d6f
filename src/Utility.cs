/*
 * Static maths and string helpers: easing curves, angle wrapping and conversion, direction and
 * projection vectors, and random or MD5 strings. The yaw helpers treat 0° as +z and 90° as +x.
 * Player uses eulerToDirection, projectionTranslate and directionToEuler.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Utility : MonoBehaviour {

    public static Vector3 copyVector(Vector3 vector) {
        return new Vector3(vector.x, vector.y, vector.z);
    }

    /// <summary>
    /// Expects t from 0 to 1. The curve starts slowly: at t=0.5 it is 1-cos(45°), about 0.293 of
    /// the way.
    /// </summary>
    public static float easeIn(float from, float to, float t) {
        return Mathf.Lerp(from, to, 1 - Mathf.Cos(t * Mathf.PI * 0.5f));
    }

    /// <summary>
    /// Starts fast: at t=0.5 it is sin(45°), about 0.707 of the way.
    /// </summary>
    public static float easeOut(float from, float to, float t) {
        return Mathf.Lerp(from, to, Mathf.Sin(t * Mathf.PI * 0.5f));
    }

    /// <summary>
    /// Reaches to at t=0.5 and returns to from at t=1. At t=0.25 it is halfway.
    /// </summary>
    public static float easeBellCurve(float from, float to, float t) {
        return Mathf.Lerp(from, to, -0.5f * Mathf.Cos(2.0f * Mathf.PI * t) + 0.5f);
    }

    public static Vector3 smoothStep(Vector3 from, Vector3 to, float t) {
        return new Vector3(Mathf.SmoothStep(from.x, to.x, t), Mathf.SmoothStep(from.y, to.y, t), Mathf.SmoothStep(from.z, to.z, t));
    }

    /// <summary>
    /// Uses atan2(-x, y), so (1,0) gives 270 and (0,1) gives 0. angleBetween runs the other way
    /// round.
    /// </summary>
    public static float directionToAngle(Vector2 dir) {
        //returns degree angle between 0 and 360
        float r = Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg;
        if (r < 0)
            r += 360;

        return r;
    }

    public static Vector3 directionToEuler(Vector3 direction) {
        // Avoids passing a zero vector to LookRotation.
        if (direction == Vector3.zero)
            return Vector3.zero;
        return Quaternion.LookRotation(direction).eulerAngles;
    }

    /// <summary>
    /// Value 15 in 10..20 gives 0.5. Abs makes swapped bounds keep a positive range, and equal
    /// bounds divide by zero, giving infinity or NaN.
    /// </summary>
    public static float ratio(float value, float min, float max) {
        float range = Mathf.Abs(max - min);
        return (value - min) / range;
    }

    public static float ratioClamped(float value, float min, float max) {
        float range = Mathf.Abs(max - min);
        return Mathf.Clamp((value - min) / range, 0f, 1f);
    }

    public static float clampAngle(float value) {
        // C# % keeps the dividend's sign, so -30 becomes 330 and 725 becomes 5.
        float r = value % 360;
        if (r < 0)
            r += 360;
        return r;
    }

    /// <summary>
    /// Maps into (-180, 180], so 270 becomes -90.
    /// </summary>
    public static float clampAngleOffset(float value) {
        float r = clampAngle(value);
        if (r > 180)
            r -= 360;
        return r;
    }

    /// <summary>
    /// Equal points give a zero vector, because Unity's Normalize zeroes tiny vectors.
    /// </summary>
    public static Vector3 direction(Vector3 from, Vector3 to) {
        Vector3 line = to - from;
        line.Normalize();
        return line;
    }

    /// <summary>
    /// Angle 90 gives (1,0,0).
    /// </summary>
    public static Vector3 angleToDirection(float angle) {
        return new Vector3(Mathf.Sin(Mathf.Deg2Rad * angle), 0f, Mathf.Cos(Mathf.Deg2Rad * angle));
    }

    /// <summary>
    /// Returns a unit vector. Positive pitch points up, and yaw 0 points along +z.
    /// </summary>
    public static Vector3 eulerToDirection(float pitch, float yaw) {
        pitch *= Mathf.Deg2Rad;
        yaw *= Mathf.Deg2Rad;
        return new Vector3(Mathf.Sin(yaw) * Mathf.Cos(pitch), Mathf.Sin(pitch), Mathf.Cos(yaw) * Mathf.Cos(pitch));
    }

    /// <summary>
    /// Ignores height. A target due +x of the start gives 90.
    /// </summary>
    public static float directionYaw(Vector3 from, Vector3 to) {
        float dx = to.x - from.x;
        float dz = to.z - from.z;
        float r = Mathf.Atan2(dx, dz) * Mathf.Rad2Deg;
        if (r < 0)
            r += 360;
        return r;
    }

    public static float angleBetween(Vector2 from, Vector2 to) {
        //returns the angle between 2 positions
        Vector2 diff = to - from;
        // atan2(x, y): a difference of (1,0) gives 90, the mirror of directionToAngle.
        float r = Mathf.Atan2(diff.x, diff.y) * Mathf.Rad2Deg;
        if (r < 0) {
            r += 360;
        }

        return r;
    }

    public static float angleBetweenDirections(Vector3 from, Vector3 to) {
        return Vector3.Angle(from, to);
    }

    public static bool angleInCone(float angle, float coneLeftAngle, float coneRightAngle) {
        float clampedAngle = clampAngle(angle);
        float clampedLeft = clampAngle(coneLeftAngle);
        float clampedRight = clampAngle(coneRightAngle);
        // Measured back from the right edge. With edges 350 and 10 the size is 20; angle 0 is 10
        // in and passes, while angle 20 wraps to 350 and fails.
        float coneSize = clampAngle(clampedRight - clampedLeft);
        float clampedRelative = clampAngle(clampedRight - clampedAngle);
        // Equal edges count as a full circle, so every angle passes.
        if (coneSize == 0)
            return true;
        return clampedRelative >= 0 && clampedRelative <= coneSize;
    }

    public static Vector3 projection(Vector3 start, float pitch, float yaw, float distance) {
        return start + eulerToDirection(pitch, yaw) * distance;
    }

    public static Vector3 projection(Vector3 start, Vector3 direction, float distance) {
        return start + direction * distance;
    }

    public static Vector3 projectionTranslate(Vector3 position, Vector3 forward, Vector3 offset) {
        // For forward +z this gives right +x and up +y. A forward parallel to world up gives zero
        // vectors.
        Vector3 right = -Vector3.Cross(forward.normalized, Vector3.up).normalized;
        Vector3 up = Vector3.Cross(-right, forward.normalized).normalized;
        // forward itself is not normalised, so offset.z scales with its length.
        return position + up * offset.y + right * offset.x + forward * offset.z;
    }

    /// <summary>
    /// Clamps to the segment. a=(0,0,0), b=(10,0,0), p=(3,5,0) gives (3,0,0), and p=(-2,0,0) gives
    /// a. When a equals b the result is a.
    /// </summary>
    public static Vector3 lineClosestPoint(Vector3 a, Vector3 b, Vector3 position) {
        Vector3 ap = position - a;
        Vector3 ab = (b - a).normalized;
        float d = Vector3.Distance(a, b);
        float dot = Vector3.Dot(ab, ap);

        if (dot <= 0)
            return a;
        if (dot >= d)
            return b;
        return a + ab * dot;
    }

    public static string randString(int length) {
        string characters = "!@#$%^&*()_-=+[]{}:;,<.>/?0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        string s = "";
        for (int i = 0; i < length; i++) {
            // Draws from UnityEngine.Random, so results follow Unity's shared random state. A
            // length of 0 or less gives an empty string.
            s += characters[UnityEngine.Random.Range(0, characters.Length)];
        }
        return s;
    }

    /// <summary>
    /// Same as randString, but with letters and digits only.
    /// </summary>
    public static string randHash(int length) {
        string characters = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        string s = "";
        for (int i = 0; i < length; i++) {
            s += characters[UnityEngine.Random.Range(0, characters.Length)];
        }
        return s;
    }

    //MD5 Hashing
    public static string md5(string value) {
        byte[] encodedValue = new UTF8Encoding().GetBytes(value);
        // Looks up the MD5 algorithm by name through CryptoConfig and hashes the UTF-8 bytes.
        byte[] hash = ((HashAlgorithm)CryptoConfig.CreateFromName("MD5")).ComputeHash(encodedValue);
        string returnValue = "";
        for (int i = 0; i < hash.Length; i++) {
            // Writes each byte as two lowercase hex digits; 10 becomes "0a".
            returnValue += Convert.ToString(hash[i], 16).PadLeft(2, '0');
        }
        return returnValue.PadLeft(32, '0');
    }
}
