// A plain stand-in for the Unity engine, so that the scripts build and run outside it: the math
// types, with only the members that the scripts and the example use.
using System;
using System.Globalization;

namespace UnityEngine {

  /// <summary>
  /// No == or Equals is defined, so two Vector3 values compare exactly, field by field, through the
  /// default struct Equals, where Unity's == treats nearly equal vectors as equal.
  /// </summary>
  public struct Vector3 {
    public float x, y, z;

    public Vector3 (float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

    /// <summary>
    /// Any index but 0 or 1 reads and writes z here, where Unity throws for an index outside 0 to
    /// 2.
    /// </summary>
    public float this[int axis] {
      get { return axis == 0 ? x : axis == 1 ? y : z; }
      set { if (axis == 0) x = value; else if (axis == 1) y = value; else z = value; }
    }

    public float sqrMagnitude { get { return x * x + y * y + z * z; } }
    public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
    /// <summary>
    /// Any length above zero is normalized here, where Unity returns zero for a vector shorter than
    /// about 0.00001.
    /// </summary>
    public Vector3 normalized { get { return magnitude > 0 ? this / magnitude : zero; } }

    public static Vector3 Cross (Vector3 a, Vector3 b) {
      return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

    public override string ToString () {
      return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3})", x, y, z);
    }
  }

  public struct Vector2 {
    public float x, y;

    public Vector2 (float x, float y) {
      this.x = x;
      this.y = y;
    }

    public override string ToString () {
      return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3})", x, y);
    }
  }

  public struct Quaternion {
    public float x, y, z, w;

    public Quaternion (float x, float y, float z, float w) {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    public static Quaternion AngleAxis (float angle, Vector3 axis) {
      double half = angle * Math.PI / 360;
      Vector3 v = axis.normalized * (float)Math.Sin(half);
      return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
    }

    // About z first, then x, then y.
    public static Quaternion Euler (Vector3 euler) {
      return AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, new Vector3(1, 0, 0)) * AngleAxis(euler.z, Vector3.forward);
    }

    // Turns forward to face the given direction, keeping up on the side of the world's y axis.
    public static Quaternion LookRotation (Vector3 forward) {
      Vector3 f = forward.normalized;
      return AngleAxis((float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), Vector3.up) * AngleAxis((float)(-Math.Asin(f.y) * 180 / Math.PI), new Vector3(1, 0, 0));
    }

    public static Quaternion Inverse (Quaternion q) {
      return new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    // Along the shorter arc, with t held within 0 and 1.
    public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
      t = Mathf.Clamp(t, 0, 1);
      double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, wa = 1 - t, wb = t;
      if (dot < 0) {
        b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        dot = -dot;
      }
      if (dot < 0.9999) {
        double angle = Math.Acos(dot);
        wa = Math.Sin(wa * angle) / Math.Sin(angle);
        wb = Math.Sin(t * angle) / Math.Sin(angle);
      }
      Quaternion q = new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
      float length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
    }

    public static Quaternion operator * (Quaternion a, Quaternion b) {
      return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator * (Quaternion q, Vector3 v) {
      Vector3 u = new Vector3(q.x, q.y, q.z);
      Vector3 t = Vector3.Cross(u, v) * 2;
      return v + t * q.w + Vector3.Cross(u, t);
    }

    public override string ToString () {
      return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w);
    }
  }

  public static class Mathf {
    public static float Abs (float f) { return Math.Abs(f); }
    public static float Sqrt (float f) { return (float)Math.Sqrt(f); }
    public static float Max (float a, float b) { return Math.Max(a, b); }
    public static float Sign (float f) { return f >= 0 ? 1 : -1; }
    public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
  }
}
