// Stand-in for the Unity engine (MonoBehaviour, coroutines): not Unity, only what the game's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class MonoBehaviour : Component {
		internal static List<Coroutine> running = new List<Coroutine>();
		internal bool started;

		// Runs to the first yield at once.
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { routine = routine, owner = this };
			running.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine c) {
			running.Remove(c);
		}

		internal static void RunCoroutines() {
			// In this stub, only a destroyed owner ends its coroutines; Unity also stops them when
			// the owner's object is deactivated.
			running.RemoveAll(c => !c.owner);
			foreach (var c in running.ToArray()) {
				if (running.Contains(c) && Time.frameCount > c.frame && Time.time + 0.0001f >= c.until) {
					c.Step();
				}
			}
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal int frame;
		internal float until;

		internal void Step() {
			frame = Time.frameCount;
			if (!routine.MoveNext()) {
				MonoBehaviour.running.Remove(this);
			}
			until = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
