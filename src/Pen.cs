using System.Linq;
using UnityEngine;
using Vectrosity;


// This object just defines a pen, where I can instantiate them and store them for later

[System.Serializable]
public class Pen {
	public Vector2 ScreenStartPoint;  
	public float StartAngleInDegrees; 
	public float Width; // in screen fraction
	public float DrawSpeed;

	public Color Color = Color.white;

	public float DrawDuration;



	public string Decoration = "Line"; // defines a GameObject name to instantiate and move around
	

	/// <summary>
	/// Viewport units here are fractions of the shorter screen side. On 1920x1080, (0.5, 0) maps to
	/// (540, 0).
	/// </summary>
	public static Vector2 ToScreenFromViewport(Vector2 viewport_space) {
		return viewport_space * Pen.MinScreen;
	}

	public static Vector2 ToViewportFromScreen(Vector2 screen_space) {
		return screen_space / Pen.MinScreen;
	}

	public static float MinScreen {
		get {
			return Mathf.Min(Screen.width, Screen.height);
		}
	}

	/// <summary>
	/// A Width of 0.01 on a 1920x1080 screen gives 10.8 pixels.
	/// </summary>
	public float ScreenWidth {
		get {
			return Width * Mathf.Min(Screen.width, Screen.height);
		}
	}

	public Vector2 ViewportStartPoint {
		get {
			return ToViewportFromScreen(ScreenStartPoint);
		}
	}

	/// <summary>
	/// This is the direction of StartAngleInDegrees: 0 points right and 90 points up.
	/// </summary>
	public Vector2 UnitVectorForAngle {
		get {
			return new Vector2(Mathf.Cos(StartAngleInRadians), Mathf.Sin(StartAngleInRadians));
		}
	}

	public float StartAngleInRadians {
		get {
			return StartAngleInDegrees * Mathf.Deg2Rad;
		}
	}
}
