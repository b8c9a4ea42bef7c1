/*
 * Alternates the scene between waiting for input and drawing. StopDrawing, first called from
 * Start, pauses every turtle with ObeyCommands set and starts a loop that, every
 * DrawingDurationInSeconds, replaces preview clones of those turtles with fresh ones. The clones
 * run with the pen off to show where each turtle would go. StartDrawing removes the previews, ends
 * that loop, unpauses the real turtles and schedules StopDrawing after the same duration. Update
 * shows ShowWhenWaitingForInput objects only while waiting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIMaster : MonoBehaviour {

    public Turtle PreviewTurtlePrefab;

    public float DrawingDurationInSeconds = 1.0f;

    // GameObjects to turn off/on whether the game is waiting for input
    public List<GameObject> ShowWhenWaitingForInput;

    private bool IsWaitingForInput = true;

    public IEnumerable<Turtle> CommandableTurtles {
        get {
            // Searched anew on every access. Previews drop out because CreatePreviewTurtles clears
            // their ObeyCommands.
            return UnityEngine.Object.FindObjectsOfType<Turtle>().Where(t => t.ObeyCommands);
        }
    }

    List<Turtle> PreviewTurtles = new List<Turtle>();
    void Start () {
        StopDrawing();
        // Send all the turtles to black,
        // and then we can fade them all at the same time
        foreach (var t in CommandableTurtles) {
            // Starting from black lets every turtle fade in together on its first move.
            t.StartColor = Color.black;
        }
	}

    Coroutine coAnimatePreviewTurtles;

    public void StartDrawing() {
        IsWaitingForInput = false;
        KillPreviewTurtles();
        StartCoroutine(timeoutDrawing(DrawingDurationInSeconds));
        // Ends the preview loop so it stops spawning clones while drawing.
        StopCoroutine(coAnimatePreviewTurtles);

        // all the 'real' turtles turn on
        foreach (var t in CommandableTurtles) {
            t.IsPaused = false;
        }
    }

    private void KillPreviewTurtles() {
        foreach (var t in PreviewTurtles) {
            Destroy(t.gameObject);
        }
        PreviewTurtles.Clear();
    }

    IEnumerator timeoutDrawing(float drawingDurationInSeconds) {
        yield return new WaitForSeconds(drawingDurationInSeconds);
        StopDrawing();
    }

    public void StopDrawing() {
        IsWaitingForInput = true;

        // all the 'real' turtles turn off
        foreach (var t in CommandableTurtles) {
            t.IsPaused = true;
            // The next fade begins from the colour already reached instead of jumping back.
            t.StartColor = t.EndColor;
        }

        coAnimatePreviewTurtles = StartCoroutine(showPreviewTurtles(DrawingDurationInSeconds));
    }

    IEnumerator showPreviewTurtles(float drawingDurationInSeconds) {
        while (true) {
            // Old clones are removed before new ones are made, so only one set exists per cycle.
            KillPreviewTurtles();
            CreatePreviewTurtles();
            yield return new WaitForSeconds(drawingDurationInSeconds);
        }
    }

    private void CreatePreviewTurtles() {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Turtle>().Where(t => t.ObeyCommands)) {
            // Clone the object
            var preview = Instantiate<Turtle>(PreviewTurtlePrefab);

            // Make it the same turtle as the original
            preview.transform.position = t.transform.position;
            preview.CopyFrom(t);
            preview.SetDrawing(false);
            // Unpaused so the clone moves. Clearing ObeyCommands keeps it out of
            // CommandableTurtles and out of later cloning.
            preview.IsPaused = false;
            preview.ObeyCommands = false;

            PreviewTurtles.Add(preview);
        }
    }

    void Update () {
        foreach (var go in ShowWhenWaitingForInput) {
            go.SetActive(IsWaitingForInput);
        }
	}
}
