/*
 * Makes the camera clear to a solid colour briefly after StartClearCamera, then stops clearing, so
 * later frames draw over what is already shown.
 */
using UnityEngine;

public class ClearCameraAtStart : MonoBehaviour {

	public Color ClearColor = Color.black;

	void Start () {
        StartClearCamera();
    }

    [System.NonSerialized]
    int FirstFrame = -1;
	void Update () {
        // Clear for two whole frames
        if (Time.frameCount > FirstFrame + 1) {
            var cam = GetComponent<Camera>();
            cam.clearFlags = CameraClearFlags.Nothing;
        }
	}

    public void StartClearCamera() {
        var cam = GetComponent<Camera>();
        cam.clearFlags = CameraClearFlags.SolidColor;
        // Example: called on frame 10, FirstFrame becomes 11, and Update turns clearing off from
        // frame 13.
        FirstFrame = Time.frameCount + 1;
    }
}
