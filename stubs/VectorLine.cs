// Stand-in for the Vectrosity line asset (VectorLine): not Vectrosity. It keeps the very list of points
// it is given, and shows on its canvas once drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity {
    public class VectorLine {
        public string name;
        public List<Vector2> points;
        public float width;
        public Color color = Color.white;
        Canvas canvas;

        public VectorLine(string name, List<Vector2> points, float width) {
            this.name = name;
            this.points = points;
            this.width = width;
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
