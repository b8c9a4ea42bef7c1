// Stand-in for the Unity engine (Vector2, Vector3, Quaternion, Color, Rect): not Unity, only what the game's scripts call.
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;

		/// <summary>
		/// This stub only stores the three angles, while Unity's Quaternion.Euler builds a rotation
		/// quaternion from them.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }

		public static Color Lerp(Color from, Color to, float t) {
			t = System.Math.Clamp(t, 0, 1);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public struct Rect {
		public float xMin, xMax, yMin, yMax;
	}
}
