// Stand-in for the Unity engine's renderer (Camera, Renderer, Material, Canvas): not Unity. A camera keeps
// the position and colour of every active Renderer each frame, and forgets them first unless it stops clearing.
using System.Collections.Generic;
using Vectrosity;

namespace UnityEngine {
	public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }

	public class Camera : Component {
		public CameraClearFlags clearFlags;
		public List<(Vector3 position, Color color)> drawing = new List<(Vector3, Color)>();

		internal void Render() {
			if (clearFlags != CameraClearFlags.Nothing) {
				drawing.Clear();
			}
			foreach (var r in FindObjectsOfType<Renderer>()) {
				drawing.Add((r.transform.position, r.material.color));
			}
		}
	}

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Canvas : Component {
		public List<VectorLine> lines = new List<VectorLine>();
	}
}
