// Stand-in for Unity's value types (Vector3, Quaternion, Color, Rect, Mathf), as far as the game and
// the engine stand-in use them; System.Numerics does the rotations.
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3 {
  public float x, y, z;

  public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

  public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
  public static Vector3 one { get { return new Vector3(1, 1, 1); } }
  public static Vector3 up { get { return new Vector3(0, 1, 0); } }
  public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

  public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

  public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
  public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
  public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
  public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
  public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
  public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
  public override bool Equals(object other) { return other is Vector3 v && this == v; }
  public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

  public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

  public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
    Vector3 d = target - current;
    float m = d.magnitude;
    return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
  }

  internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }
  internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
}

public struct Quaternion {
  public float x, y, z, w;

  Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
  N.Quaternion n { get { return new N.Quaternion(x, y, z, w); } }

  public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

  const float Rad = (float)(Math.PI / 180);

  /// <summary>Z, then X, then Y, as Unity applies them.</summary>
  public static Quaternion Euler(Vector3 e) { return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Rad, e.x * Rad, e.z * Rad)); }
  public static Quaternion AngleAxis(float angle, Vector3 axis) { return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), angle * Rad)); }
  public static Quaternion Inverse(Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.n)); }

  public static Quaternion LookRotation(Vector3 forward) {
    N.Vector3 f = N.Vector3.Normalize(forward.n);
    N.Vector3 r = N.Vector3.Cross(N.Vector3.UnitY, f);
    r = r.LengthSquared() < 1e-8f ? N.Vector3.UnitX : N.Vector3.Normalize(r);
    N.Vector3 u = N.Vector3.Cross(f, r);
    return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
  }

  public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(N.Quaternion.Concatenate(b.n, a.n)); }
  public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.n, q.n)); }
}

public struct Color {
  public float r, g, b, a;
  public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
  public static Color white { get { return new Color(1, 1, 1, 1); } }
  public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
}

public struct Rect {
  public float x, y, width, height;
  public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Mathf {
  public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
  public static float Clamp01(float value) { return Clamp(value, 0, 1); }
  public static float Ceil(float f) { return (float)Math.Ceiling(f); }
  public static int Min(int a, int b) { return Math.Min(a, b); }
}
