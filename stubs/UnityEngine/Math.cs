// Stand-in for the Unity engine's math types (UnityEngine.Vector3 etc.): real math, written for this project's scripts.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Max(params float[] values) { if (values.Length == 0) return 0; float m = values[0]; for (int i = 1; i < values.Length; i++) if (values[i] > m) m = values[i]; return m; }
		// Round/RoundToInt round halves to even, as Unity's do (Math.Round).
		public static float Round(float f) => (float)Math.Round(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static bool Approximately(float a, float b) => Abs(b - a) < Max(1e-6f * Max(Abs(a), Abs(b)), Epsilon * 8f);
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
		public static float PingPong(float t, float length) { t = Repeat(t, length * 2f); return length - Abs(t - length); }
	}

	[Serializable]
	public struct Vector2 : IEquatable<Vector2>
	{
		public const float kEpsilon = 1e-5f;
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0f, 0f);

		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public Vector2 normalized { get { Vector2 v = this; v.Normalize(); return v; } }
		public void Normalize() { float m = magnitude; if (m > kEpsilon) this = this / m; else this = zero; }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static bool operator ==(Vector2 a, Vector2 b) { float dx = a.x - b.x, dy = a.y - b.y; return dx * dx + dy * dy < kEpsilon * kEpsilon; }
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

		public bool Equals(Vector2 o) => x == o.x && y == o.y;
		public override bool Equals(object o) => o is Vector2 v && Equals(v);
		public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2);
	}

	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		public const float kEpsilon = 1e-5f;
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float this[int index]
		{
			get { switch (index) { case 0: return x; case 1: return y; case 2: return z; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
			set { switch (index) { case 0: x = value; break; case 1: y = value; break; case 2: z = value; break; default: throw new IndexOutOfRangeException("Invalid Vector3 index!"); } }
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 down => new Vector3(0f, -1f, 0f);
		public static Vector3 left => new Vector3(-1f, 0f, 0f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 back => new Vector3(0f, 0f, -1f);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public float sqrMagnitude => x * x + y * y + z * z;
		public Vector3 normalized => Normalize(this);
		public void Normalize() { this = Normalize(this); }

		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > kEpsilon ? v / m : zero; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) { float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z; return dx * dx + dy * dy + dz * dz < kEpsilon * kEpsilon; }
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public bool Equals(Vector3 o) => x == o.x && y == o.y && z == o.z;
		public override bool Equals(object o) => o is Vector3 v && Equals(v);
		public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		public override string ToString() => ToString("F1");
		public string ToString(string format) => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x.ToString(format, CultureInfo.InvariantCulture), y.ToString(format, CultureInfo.InvariantCulture), z.ToString(format, CultureInfo.InvariantCulture));
	}

	// Unity conventions: left-handed, Euler angles in degrees applied Z, then X, then Y (q = qY * qX * qZ).
	[Serializable]
	public struct Quaternion
	{
		/// <summary>
		/// No == operator is defined, so two rotations can't be compared with == as in Unity, where
		/// they count as equal when their dot product is within a millionth of 1. Equals here is
		/// the default field-by-field struct comparison.
		/// </summary>
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public Vector3 eulerAngles
		{
			get
			{
				// Rotation matrix R = Ry * Rx * Rz; read the angles back from its entries.
				double xx = x * x, yy = y * y, zz = z * z, xy = x * y, xz = x * z, yz = y * z, wx = w * x, wy = w * y, wz = w * z;
				double r02 = 2 * (xz + wy), r22 = 1 - 2 * (xx + yy), r12 = 2 * (yz - wx);
				double r10 = 2 * (xy + wz), r11 = 1 - 2 * (xx + zz), r00 = 1 - 2 * (yy + zz), r20 = 2 * (xz - wy);
				double sx = Math.Max(-1.0, Math.Min(1.0, -r12)), ex, ey, ez;
				if (Math.Abs(sx) < 0.9999995) { ex = Math.Asin(sx); ey = Math.Atan2(r02, r22); ez = Math.Atan2(r10, r11); }
				else { ex = Math.PI / 2 * Math.Sign(sx); ey = Math.Atan2(-r20, r00); ez = 0; }
				return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
			}
			set { this = Euler(value); }
		}
		static float Wrap360(double rad)
		{
			float d = (float)(rad * (180.0 / Math.PI)) % 360f;
			if (d < 0f) d += 360f;
			return d >= 360f ? 0f : d + 0f; // + 0f turns -0 into 0
		}

		public static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			return m < Mathf.Epsilon ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f, hy = y * Mathf.Deg2Rad * 0.5f, hz = z * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
			Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
			return qy * qx * qz;
		}
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float m = axis.magnitude;
			if (m < Mathf.Epsilon) return identity;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h) / m;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			// A zero forward gives identity silently here, whereas Unity also logs that the look
			// rotation viewing vector is zero.
			if (forward.sqrMagnitude < 1e-12f) return identity;
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f) return FromToRotation(Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}
		// Rotation whose matrix has columns r, u, f (orthonormal).
		internal static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			float m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z;
			float tr = m00 + m11 + m22;
			Quaternion q;
			if (tr > 0f) { float s = (float)Math.Sqrt(tr + 1f) * 2f; q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s); }
			else if (m00 > m11 && m00 > m22) { float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f; q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s); }
			else if (m11 > m22) { float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f; q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s); }
			else { float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f; q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s); }
			return Normalize(q);
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			if (a.sqrMagnitude == 0f || b.sqrMagnitude == 0f) return identity;
			float d = Mathf.Clamp(Vector3.Dot(a, b), -1f, 1f);
			if (d > 1f - 1e-6f) return identity;
			if (d < -1f + 1e-6f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, axis);
			}
			return AngleAxis((float)Math.Acos(d) * Mathf.Rad2Deg, Vector3.Cross(a, b));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < Mathf.Epsilon) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));
		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			double d = Dot(a, b);
			if (d < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			double wa, wb;
			if (d > 0.9995) { wa = 1 - t; wb = t; }
			else { double th = Math.Acos(Math.Min(d, 1.0)), s = Math.Sin(th); wa = Math.Sin((1 - t) * th) / s; wb = Math.Sin(t * th) / s; }
			return Normalize(new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w)));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 p)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2, wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * p.x + (xy - wz) * p.y + (xz + wy) * p.z,
				(xy + wz) * p.x + (1f - (xx + zz)) * p.y + (yz - wx) * p.z,
				(xz - wy) * p.x + (yz + wx) * p.y + (1f - (xx + yy)) * p.z);
		}
	}

	// Fields are mRowColumn; the single index is column-major (index = row + 4 * column), as in Unity.
	[Serializable]
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		public float this[int row, int column] { get => this[row + column * 4]; set => this[row + column * 4] = value; }
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
					case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
					case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
					case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
					case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
					case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
					case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero => new Matrix4x4();

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = Rotate(q);
			m.m00 *= s.x; m.m10 *= s.x; m.m20 *= s.x;
			m.m01 *= s.y; m.m11 *= s.y; m.m21 *= s.y;
			m.m02 *= s.z; m.m12 *= s.z; m.m22 *= s.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			return m;
		}
		public static Matrix4x4 Rotate(Quaternion q)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2, wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Matrix4x4
			{
				m00 = 1f - (yy + zz), m10 = xy + wz, m20 = xz - wy,
				m01 = xy - wz, m11 = 1f - (xx + zz), m21 = yz + wx,
				m02 = xz + wy, m12 = yz - wx, m22 = 1f - (xx + yy),
				m33 = 1f
			};
		}

		public Matrix4x4 inverse => Inverse(this);
		// Inverse by cofactors in double precision; a singular matrix gives Matrix4x4.zero.
		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			double det = Cofactors(m, out double[] c);
			if (det == 0) return zero;
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 16; i++) r[i] = (float)(c[i] / det);
			return r;
		}
		// Fills inv[row + 4 * col] with the adjugate (transposed cofactor matrix) and returns the determinant.
		static double Cofactors(Matrix4x4 m, out double[] inv)
		{
			double[] a = new double[16];
			for (int i = 0; i < 16; i++) a[i] = m[i / 4, i % 4]; // row-major copy
			inv = new double[16];
			double[] o = new double[16];
			o[0] = a[5] * a[10] * a[15] - a[5] * a[11] * a[14] - a[9] * a[6] * a[15] + a[9] * a[7] * a[14] + a[13] * a[6] * a[11] - a[13] * a[7] * a[10];
			o[4] = -a[4] * a[10] * a[15] + a[4] * a[11] * a[14] + a[8] * a[6] * a[15] - a[8] * a[7] * a[14] - a[12] * a[6] * a[11] + a[12] * a[7] * a[10];
			o[8] = a[4] * a[9] * a[15] - a[4] * a[11] * a[13] - a[8] * a[5] * a[15] + a[8] * a[7] * a[13] + a[12] * a[5] * a[11] - a[12] * a[7] * a[9];
			o[12] = -a[4] * a[9] * a[14] + a[4] * a[10] * a[13] + a[8] * a[5] * a[14] - a[8] * a[6] * a[13] - a[12] * a[5] * a[10] + a[12] * a[6] * a[9];
			o[1] = -a[1] * a[10] * a[15] + a[1] * a[11] * a[14] + a[9] * a[2] * a[15] - a[9] * a[3] * a[14] - a[13] * a[2] * a[11] + a[13] * a[3] * a[10];
			o[5] = a[0] * a[10] * a[15] - a[0] * a[11] * a[14] - a[8] * a[2] * a[15] + a[8] * a[3] * a[14] + a[12] * a[2] * a[11] - a[12] * a[3] * a[10];
			o[9] = -a[0] * a[9] * a[15] + a[0] * a[11] * a[13] + a[8] * a[1] * a[15] - a[8] * a[3] * a[13] - a[12] * a[1] * a[11] + a[12] * a[3] * a[9];
			o[13] = a[0] * a[9] * a[14] - a[0] * a[10] * a[13] - a[8] * a[1] * a[14] + a[8] * a[2] * a[13] + a[12] * a[1] * a[10] - a[12] * a[2] * a[9];
			o[2] = a[1] * a[6] * a[15] - a[1] * a[7] * a[14] - a[5] * a[2] * a[15] + a[5] * a[3] * a[14] + a[13] * a[2] * a[7] - a[13] * a[3] * a[6];
			o[6] = -a[0] * a[6] * a[15] + a[0] * a[7] * a[14] + a[4] * a[2] * a[15] - a[4] * a[3] * a[14] - a[12] * a[2] * a[7] + a[12] * a[3] * a[6];
			o[10] = a[0] * a[5] * a[15] - a[0] * a[7] * a[13] - a[4] * a[1] * a[15] + a[4] * a[3] * a[13] + a[12] * a[1] * a[7] - a[12] * a[3] * a[5];
			o[14] = -a[0] * a[5] * a[14] + a[0] * a[6] * a[13] + a[4] * a[1] * a[14] - a[4] * a[2] * a[13] - a[12] * a[1] * a[6] + a[12] * a[2] * a[5];
			o[3] = -a[1] * a[6] * a[11] + a[1] * a[7] * a[10] + a[5] * a[2] * a[11] - a[5] * a[3] * a[10] - a[9] * a[2] * a[7] + a[9] * a[3] * a[6];
			o[7] = a[0] * a[6] * a[11] - a[0] * a[7] * a[10] - a[4] * a[2] * a[11] + a[4] * a[3] * a[10] + a[8] * a[2] * a[7] - a[8] * a[3] * a[6];
			o[11] = -a[0] * a[5] * a[11] + a[0] * a[7] * a[9] + a[4] * a[1] * a[11] - a[4] * a[3] * a[9] - a[8] * a[1] * a[7] + a[8] * a[3] * a[5];
			o[15] = a[0] * a[5] * a[10] - a[0] * a[6] * a[9] - a[4] * a[1] * a[10] + a[4] * a[2] * a[9] + a[8] * a[1] * a[6] - a[8] * a[2] * a[5];
			// o is the row-major adjugate; convert to column-major index (row + 4 * col).
			for (int r = 0; r < 4; r++) for (int col = 0; col < 4; col++) inv[r + 4 * col] = o[r * 4 + col];
			return a[0] * o[0] + a[1] * o[4] + a[2] * o[8] + a[3] * o[12];
		}

		public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
		public Vector3 MultiplyVector(Vector3 v) => new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
			return r;
		}
	}

	[Serializable]
	public struct Color : IEquatable<Color>
	{
		/// <summary>
		/// Unlike Unity's Color, there is no == and no arithmetic operator. Equals compares each
		/// channel exactly.
		/// </summary>
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color red => new Color(1f, 0f, 0f, 1f);
		public static Color green => new Color(0f, 1f, 0f, 1f);
		public static Color blue => new Color(0f, 0f, 1f, 1f);
		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);

		public bool Equals(Color o) => r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	[Serializable]
	public struct Rect
	{
		float m_XMin, m_YMin, m_Width, m_Height;

		public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

		// Setting a min keeps the max edge where it is (and vice versa), as in Unity.
		public float xMin { get => m_XMin; set { float old = xMax; m_XMin = value; m_Width = old - m_XMin; } }
		public float yMin { get => m_YMin; set { float old = yMax; m_YMin = value; m_Height = old - m_YMin; } }
		public float xMax { get => m_Width + m_XMin; set => m_Width = value - m_XMin; }
		public float yMax { get => m_Height + m_YMin; set => m_Height = value - m_YMin; }
	}

	[Serializable]
	public struct Bounds
	{
		Vector3 m_Center, m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 center { get => m_Center; set => m_Center = value; }
		public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
		public Vector3 min { get => m_Center - m_Extents; set => SetMinMax(value, max); }
		public Vector3 max { get => m_Center + m_Extents; set => SetMinMax(min, value); }

		public void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }
		public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		public bool Intersects(Bounds b)
		{
			Vector3 mn = min, mx = max, bmn = b.min, bmx = b.max;
			return mn.x <= bmx.x && mx.x >= bmn.x && mn.y <= bmx.y && mx.y >= bmn.y && mn.z <= bmx.z && mx.z >= bmn.z;
		}
		public bool Contains(Vector3 p)
		{
			Vector3 mn = min, mx = max;
			return p.x >= mn.x && p.x <= mx.x && p.y >= mn.y && p.y <= mx.y && p.z >= mn.z && p.z <= mx.z;
		}
	}

	// Deterministic by default: seeded with a fixed value so runs repeat; InitState reseeds.
	public static class Random
	{
		const int DefaultSeed = 0;
		/// <summary>
		/// System.Random drives every draw, so a given seed, 0 included, yields a different
		/// sequence from the one Unity's own generator gives for that seed.
		/// </summary>
		static System.Random rng = new System.Random(DefaultSeed);

		public static void InitState(int seed) { rng = new System.Random(seed); }
		// Uniform in [0, 1], both ends included.
		public static float value => (float)(rng.NextInt64(0, (1L << 24) + 1) / (double)(1 << 24));
		// Inclusive of both ends.
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
		// Upper bound exclusive; equal bounds give min; if max < min the result lies in (max, min].
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive > minInclusive) return (int)(minInclusive + rng.NextInt64((long)maxExclusive - minInclusive));
			if (maxExclusive < minInclusive) return (int)(minInclusive - rng.NextInt64((long)minInclusive - maxExclusive));
			return minInclusive;
		}
	}

	// Only the values AnimationCurve wrapping looks at.
	public enum WrapMode { Loop = 2, PingPong = 4, ClampForever = 8 }

	[Serializable]
	public struct Keyframe
	{
		float m_Time, m_Value, m_InTangent, m_OutTangent;

		public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; }

		public float time { get => m_Time; set => m_Time = value; }
		public float value { get => m_Value; set => m_Value = value; }
		public float inTangent { get => m_InTangent; set => m_InTangent = value; }
		public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
	}

	// Hermite interpolation between keys using their tangents, like Unity (weighted tangents not supported).
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public WrapMode preWrapMode = WrapMode.ClampForever;
		public WrapMode postWrapMode = WrapMode.ClampForever;

		public AnimationCurve() { m_Keys = new Keyframe[0]; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get => (Keyframe[])m_Keys.Clone();
			set
			{
				var list = new System.Collections.Generic.List<Keyframe>(value ?? new Keyframe[0]);
				m_Keys = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(list, k => k.time)); // stable sort
			}
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0) return 0f;
			if (n == 1) return m_Keys[0].value;
			float begin = m_Keys[0].time, end = m_Keys[n - 1].time, range = end - begin;
			if (time < begin) time = Wrap(preWrapMode, time, begin, range);
			else if (time > end) time = Wrap(postWrapMode, time, begin, range);
			if (time <= begin) return m_Keys[0].value;
			if (time >= end) return m_Keys[n - 1].value;
			int i = 0;
			while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
			Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k0.value;
			float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
			if (float.IsInfinity(m0) || float.IsInfinity(m1) || float.IsNaN(m0) || float.IsNaN(m1)) return k0.value; // stepped
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (t3 - t2) * m1 + (-2f * t3 + 3f * t2) * k1.value;
		}
		static float Wrap(WrapMode mode, float time, float begin, float range)
		{
			if (range <= 0f) return begin;
			if (mode == WrapMode.Loop) return begin + Mathf.Repeat(time - begin, range);
			if (mode == WrapMode.PingPong) return begin + Mathf.PingPong(time - begin, range);
			return time; // clamp: handled by the caller
		}
	}
}
