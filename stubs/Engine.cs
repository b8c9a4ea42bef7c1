// Stand-in for the Unity engine (its player loop, Time, Screen, Input, Random, Debug, Application, Mathf):
// not Unity, only what the game's scripts call and what the start needs to run frames.
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		// One frame: Start/Update, coroutines, cameras, destroyed objects go, a scene load asked for happens.
		public static void Frame() {
			Time.frameCount++;
			Time.time = Time.frameCount * Time.deltaTime;
			foreach (var b in Start()) {
				if (b && b.gameObject.activeInHierarchy) {
					Call(b, "Update");
				}
			}
			MonoBehaviour.RunCoroutines();
			foreach (var cam in Object.FindObjectsOfType<Camera>()) {
				cam.Render();
			}
			Object.DestroyPending();
			SceneManager.LoadPending();
			Start();
		}

		// Start once, before the first Update and before the next click.
		static MonoBehaviour[] Start() {
			var live = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (var b in live) {
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			return live;
		}

		// Unity calls these by name, public or private.
		static void Call(MonoBehaviour b, string method) {
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				System.Type.EmptyTypes)?.Invoke(b, null);
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime = 0.02f;
		public static int frameCount;
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 600;
	}

	public static class Input {
		public static bool anyKey;
		public static bool leftMouse;

		public static bool GetMouseButton(int button) {
			return button == 0 && leftMouse;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.Error.WriteLine(message);
		}
	}

	public static class Application {
		public static event System.Action quitting;

		public static void Quit() {
			quitting?.Invoke();
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(System.Math.PI / 180);

		public static float Min(float a, float b) {
			return System.Math.Min(a, b);
		}

		public static float Cos(float f) {
			return (float)System.Math.Cos(f);
		}

		public static float Sin(float f) {
			return (float)System.Math.Sin(f);
		}
	}
}
