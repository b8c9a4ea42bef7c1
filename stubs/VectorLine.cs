// Stand-in for the Vectrosity line asset (VectorLine): not Vectrosity. It keeps the very list of points
// it is given, and shows on its canvas once drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity {
	public class VectorLine {
		public List<Vector2> points;
		public Color color = Color.white;
		Canvas canvas;

		public VectorLine(string name, List<Vector2> points, float width) {
			this.points = points;
		}

		public void SetCanvas(Canvas canvas) {
			this.canvas = canvas;
		}

		public void Draw() {
			if (!canvas.lines.Contains(this)) {
				canvas.lines.Add(this);
			}
		}
	}
}
