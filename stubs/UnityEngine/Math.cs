// Stand-in for the Unity engine (not Unity itself): vectors, quaternions, Mathf, Random, Time and Input, with only the members the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		internal static Vector3 right => new Vector3(1, 0, 0);

		internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
		internal System.Numerics.Vector3 N => new System.Numerics.Vector3(x, y, z);
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public float magnitude => MathF.Sqrt(Dot(this, this));
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 Project(Vector3 vector, Vector3 onNormal) {
			float length = Dot(onNormal, onNormal);
			return length < 1e-10f ? zero : onNormal * (Dot(vector, onNormal) / length);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
	}

	public struct Quaternion {
		public float x, y, z, w;
		internal const float Deg = 180 / MathF.PI;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		internal System.Numerics.Quaternion N => new System.Numerics.Quaternion(x, y, z, w);
		internal static Quaternion From(System.Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
		internal Quaternion normalized => From(System.Numerics.Quaternion.Normalize(N));
		internal Quaternion inverse => From(System.Numerics.Quaternion.Inverse(N));

		// Unity's order: roll about z first, then pitch about x, then yaw about y.
		public static Quaternion Euler(float x, float y, float z) =>
			From(System.Numerics.Quaternion.CreateFromYawPitchRoll(y / Deg, x / Deg, z / Deg));

		// Degrees 0..360, read back in the same z-x-y order.
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward;
				float pitch = -MathF.Asin(Math.Clamp(f.y, -1, 1));
				float yaw = MathF.Atan2(f.x, f.z);
				float roll = MathF.Atan2((this * Vector3.right).y, (this * Vector3.up).y);
				return new Vector3(Wrap(pitch), Wrap(yaw), Wrap(roll));
			}
		}

		static float Wrap(float radians) => (radians * Deg % 360 + 360) % 360;

		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.N * b.N);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			System.Numerics.Vector3 r = System.Numerics.Vector3.Transform(v.N, q.N);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
		public static float Sign(float f) => f >= 0 ? 1 : -1;

		public static float LerpAngle(float a, float b, float t) {
			float delta = ((b - a) % 360 + 360) % 360;
			return a + (delta > 180 ? delta - 360 : delta) * Clamp(t, 0, 1);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// Never returns max, unlike Unity's float Range, which includes it.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 s per step, unlike Unity, where it is the measured time of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
	}

	/// <summary>
	/// Only the six keys the game reads, unlike Unity's full KeyCode.
	/// </summary>
	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, W, S }

	public static class Input {
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
