// Stand-in for Unity's Transform and its 2D maths (position, rotation about z, parent): only the
// members that the project calls. Scale is kept but not applied.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class Transform : Component {
    internal readonly List<Transform> children = new List<Transform>();
    Transform _parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Transform parent { get => _parent; set => SetParent(value); }

    public void SetParent(Transform p, bool worldPositionStays = true) {
      var (pos, rot) = (position, rotation);
      _parent?.children.Remove(this);
      _parent = p;
      p?.children.Add(this);
      if (worldPositionStays) { position = pos; rotation = rot; }
    }

    public Vector3 position {
      get => _parent ? _parent.position + _parent.rotation * localPosition : localPosition;
      set => localPosition = _parent ? Quaternion.Euler(0, 0, -_parent.rotation.z) * (value - _parent.position) : value;
    }

    public Quaternion rotation {
      get => _parent ? _parent.rotation * localRotation : localRotation;
      set => localRotation = _parent ? Quaternion.Euler(0, 0, value.z - _parent.rotation.z) : value;
    }

    /// <summary>
    /// Rotation about z only, unlike Unity, whose matrix also holds position and scale.
    /// </summary>
    public Matrix4x4 worldToLocalMatrix => Matrix4x4.rotationZ(-rotation.z);

    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
  }

  public struct Quaternion {
    internal readonly float z;
    Quaternion(float z) { this.z = z; }
    public static Quaternion identity => new Quaternion(0);
    /// <summary>
    /// Only the z angle is kept here, unlike Unity, which builds a full 3D rotation from all three
    /// angles.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new Quaternion(z);
    public Vector3 eulerAngles => new Vector3(0, 0, (z % 360 + 360) % 360);
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.z + b.z);
    public static Vector3 operator *(Quaternion q, Vector3 v) => Matrix4x4.rotationZ(q.z).MultiplyVector(v);
  }

  public struct Matrix4x4 {
    float m00, m01, m10, m11;

    internal static Matrix4x4 rotationZ(float degrees) {
      var r = degrees * Math.PI / 180;
      var (c, s) = ((float) Math.Cos(r), (float) Math.Sin(r));
      return new Matrix4x4 { m00 = c, m01 = -s, m10 = s, m11 = c };
    }

    public Vector3 MultiplyVector(Vector3 v) => new Vector3(m00 * v.x + m01 * v.y, m10 * v.x + m11 * v.y, v.z);
  }

  public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0, 0);
    public float magnitude => (float) Math.Sqrt(x * x + y * y);
    public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public override string ToString() => $"({x:F2}, {y:F2})";
  }

  public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0);
    public float magnitude => (float) Math.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 Normalize(Vector3 v) => v.magnitude > 1e-5f ? v * (1 / v.magnitude) : zero;
    public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? Normalize(v) * max : v;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
  }

  public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white => new Color(1, 1, 1, 1);
  }

  public static class Mathf {
    public static float Max(float a, float b) => Math.Max(a, b);
    public static float Min(float a, float b) => Math.Min(a, b);
    public static float Clamp01(float v) => Math.Clamp(v, 0, 1);
  }
}
