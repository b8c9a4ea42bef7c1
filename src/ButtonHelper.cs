/*
 * Holds public methods for UI buttons to call. Some reload the active scene, handing text forward
 * through the static ParsePath.OverrideStartText, which ParsePath.Start reads and then clears. The
 * example and challenge cursors are static fields, so they keep their place across those reloads.
 * Other methods append words to ParsePath's input field, toggle a target object, toggle pausing
 * between commands, or quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonHelper : MonoBehaviour {

    public GameObject Target;

    public Text TextTarget;

    #region Message Methods To Hook Up To Scene
    public void Activate() {
        Target.SetActive(true);
    }

    public void Deactivate() {
        Target.SetActive(false);
    }

    public void ToggleActivate() {
        Target.SetActive(!Target.activeSelf);
    }

    public void AddWordToIncantation() {
        // The word comes from the first Text under this button and is appended after a space.
        var text = GetComponentInChildren<Text>().text;
        var source = FindObjectOfType<ParsePath>().Source;
        source.text = source.text + " " + text;
    }

    public void ResetGraphics() {
        // Keeps the typed program so the reloaded scene starts with it instead of the default.
        ParsePath.OverrideStartText = FindObjectOfType<ParsePath>().Source.text;
        UnityEngine.SceneManagement.SceneManager
            .LoadScene(UnityEngine.SceneManagement.SceneManager
                .GetActiveScene().name);
    }

    static string[] examples = new string[] {
        ParsePath.cross_circle,
        ParsePath.hourglass, 
        ParsePath.hexagon, 
        ParsePath.star, 
        ParsePath.pentagram,
        ParsePath.spiral
    };

    /// <summary>
    /// Starts at 1 because index 0, cross_circle, is what ParsePath.Start loads by default.
    /// Example: the first call loads hourglass and moves the index to 2, and after spiral (index 5)
    /// it wraps to 0.
    /// </summary>
    static int nextExampleIndex = 1;

    public void NextExample() {
        ParsePath.OverrideStartText = examples[nextExampleIndex];
        nextExampleIndex++;
        nextExampleIndex %= examples.Length;
        UnityEngine.SceneManagement.SceneManager
            .LoadScene(UnityEngine.SceneManagement.SceneManager
                .GetActiveScene().name);
    }


    static string[] challenges = new string[] {
        "a CURVE",
        "a SQUARE",
        "a CROSS",
        "a TRIANGLE in a CIRCLE",
    };
    static int nextChallange = 0;

    
    public void TogglePauseBetweenCommands() {
        ParsePath.PauseBetweenCommands = !ParsePath.PauseBetweenCommands;
    }

    public void QuitApp() {
        Application.Quit();
    }

    public void ClearText() {
        FindObjectOfType<ParsePath>().Source.text = "Lux";
    }

    public void NextChallenge() {
        // Cycles through the four challenges: CURVE first, then wrapping back after the TRIANGLE
        // one.
        TextTarget.text = "Inscribe " + challenges[nextChallange];
        nextChallange++;
        nextChallange %= challenges.Length;
    }
    #endregion
}
