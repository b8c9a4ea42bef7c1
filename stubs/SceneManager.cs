// Stand-in for Unity's UnityEngine.SceneManagement: not Unity. The start registers a builder for each
// scene; a load asked for happens at the frame's end, after the scene's objects go. Statics survive.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
		static string pending;
		static Scene active;

		public static void Register(string sceneName, System.Action build) {
			builders[sceneName] = build;
		}

		public static void LoadScene(string sceneName) {
			pending = sceneName;
		}

		public static Scene GetActiveScene() {
			return active;
		}

		internal static void LoadPending() {
			if (pending == null) {
				return;
			}
			foreach (var g in GameObject.all.ToArray()) {
				Object.Kill(g);
			}
			active = new Scene { name = pending };
			pending = null;
			builders[active.name]();
		}
	}
}
