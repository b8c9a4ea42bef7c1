/*
 * Draws a straight line that grows from the pen's start point in the pen's direction at DrawSpeed
 * and stops after DrawDuration. The growing length is scaled into pixels by the shorter screen
 * side.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;


public class Line : MonoBehaviour {
	public Pen Pen;
	public Canvas Canvas;

	VectorLine RenderLine;
	List<Vector2> _screenPoints;

	float StartTime;
	bool _done;

	void Start() {
		_screenPoints = new List<Vector2>() { Pen.ScreenStartPoint, Pen.ScreenStartPoint };
		RenderLine = new VectorLine("Li3ne", _screenPoints, Pen.ScreenWidth);
		RenderLine.color = Pen.Color;

		StartTime = -1;
	}

	void Update() {
		if (_done) {
			return;
		}

		// StartTime -1 means not started yet, so the clock starts on the first Update.
		if (StartTime < 0) {
			StartTime = Time.time;
		}
		var delta_time = Time.time - StartTime;

		// Clamping to DrawDuration makes the final frame land exactly on full length before
		// updating stops.
		if (delta_time >= Pen.DrawDuration) {
			delta_time = Pen.DrawDuration;
			_done = true;
		}

		var magnitude = delta_time * Pen.DrawSpeed;

		var second_point = ((Pen.UnitVectorForAngle) * magnitude);
		_screenPoints[1] = Pen.ToScreenFromViewport(second_point) 
			+ 
			Pen.ScreenStartPoint;

		RenderLine.SetCanvas(Canvas);
		RenderLine.Draw();
	}
}
