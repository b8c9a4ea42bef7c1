/*
 * Moves a 2D turtle every frame unless paused. It rotates at AngularSpeed while turning, moves
 * along Angle at Speed while walking, and fades the pen's material colour from StartColor to
 * EndColor over a time window. GoForward and Curve are command verbs: each picks a new fade
 * colour, sets up motion, and returns a WaitForSeconds of Duration for the caller's coroutine to
 * wait on. While paused, the fade window is pushed forward every frame, so the colour holds at
 * StartColor until motion resumes.
 */
using UnityEngine;

public class Turtle : MonoBehaviour {
	public GameObject Pen;

    public bool ObeyCommands;

    public float Speed = 1.0f;
    // -- walking
	public float Angle;
	public float AngularSpeed;

    public float PenAngle;
    public float PenAngularSpeed;

    public bool IsWalking;
    public bool IsTurning;
    public bool IsPaused;


    public Color[] RandomColors;


    public Color StartColor = Color.white;
    public Color EndColor = Color.red;
    public float ColorFadeStartTime = 1.0f;
    public float ColorFadeEndTime = 2.0f;

    public float Duration = 1.0f;
	public float NextAngleToUseDeg = 60;

    /// <summary>
    /// Chains fades by starting from the last target colour. RandomColors needs at least one entry.
    /// </summary>
    void RandomColor() {
        StartColor = EndColor;
        EndColor = RandomColors[UnityEngine.Random.Range(0, RandomColors.Length)];
        ColorFadeStartTime = Time.time;
        ColorFadeEndTime = ColorFadeStartTime + Duration;
    }

	/// <summary>
	/// Only stops turning, and leaves IsWalking and IsTurning as they are.
	/// </summary>
	internal static object GoForward(Turtle t) {
		t.RandomColor();
		t.AngularSpeed = 0;
		return new WaitForSeconds(t.Duration); // kick back a coroutine
	}

	internal static object Curve(Turtle t) {
		t.RandomColor();
		t.IsWalking = true;
		t.IsTurning = true;
        // Turns through NextAngleToUseDeg over exactly Duration seconds. Example: 90 degrees over
        // 1 s gives 90 degrees per second.
        t.AngularSpeed = t.NextAngleToUseDeg / t.Duration;
        return new WaitForSeconds(t.Duration); // kick back a coroutine
	}

    public void Update() {
        transform.rotation = Quaternion.Euler(0, 0, Angle);
        Pen.transform.rotation = Quaternion.Euler(0, 0, PenAngle);

        // Resetting the window each paused frame keeps the fade fraction at 0 for when motion
        // resumes.
        if (IsPaused) {
            ColorFadeStartTime = Time.time;
            ColorFadeEndTime  = ColorFadeStartTime + 1.0f;
        }
        else {
			if (IsTurning) {
				Angle += Time.deltaTime * AngularSpeed;
			}
			PenAngle += PenAngularSpeed * Time.deltaTime;

			var rad = Angle * Mathf.Deg2Rad;
			// The Vector2 becomes a Vector3 with z = 0, so movement stays in the XY plane.
			Vector3 forward = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));

			if (IsWalking) {
				transform.position += forward * Speed * Time.deltaTime;
			}
			transform.rotation = Quaternion.Euler(0, 0, Angle);
			Pen.transform.rotation = Quaternion.Euler(0, 0, PenAngle);

			{
                // Example: a window from 1 to 2 at time 1.5 gives 0.5, halfway. Color.Lerp clamps
                // values past 1 to EndColor.
                var t = (Time.time - ColorFadeStartTime) / (ColorFadeEndTime - ColorFadeStartTime);
                var color = Color.Lerp(StartColor, EndColor, t);
                var renderer = Pen.gameObject.GetComponent<Renderer> ();
                renderer.material.color = color;
            }
        }
    }

    public bool IsDrawing {
        get {
            return Pen.activeSelf;
        }
    }

	/// <summary>
	/// Returns null so ParsePath treats lux and nox as instant commands.
	/// </summary>
	public object SetDrawing(bool drawing_on) {
		if (drawing_on) {
			Pen.SetActive(true);
		}
		else {
			Pen.SetActive(false);
		}
		return null;
	}

    public void ToggleDrawing() {
        SetDrawing(!IsDrawing);
    }

    /// <summary>
    /// Copies motion and colour state, but not the pen, pen angle, Duration or NextAngleToUseDeg.
    /// Position is copied by the caller.
    /// </summary>
    internal void CopyFrom(Turtle t) {
        this.ObeyCommands = t.ObeyCommands;
        this.Speed = t.Speed;
        this.Angle = t.Angle;
        this.AngularSpeed = t.AngularSpeed;
        this.IsWalking = t.IsWalking;
        this.IsTurning = t.IsTurning;
        this.IsPaused = t.IsPaused;
        this.StartColor = t.StartColor;
        this.EndColor = t.EndColor;
        this.ColorFadeStartTime = t.ColorFadeStartTime;
        this.ColorFadeEndTime = t.ColorFadeEndTime;
    }
}
