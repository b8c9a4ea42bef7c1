using UnityEngine;

public class GoToNextScene : MonoBehaviour {

    public float Timeout;

	void Start () {
        // This overwrites any inspector value, so the scene always advances five seconds after
        // Start.
        Timeout = Time.time + 5;
    }
	
	void Update () {
        // Jump directly to next scene after set time
        if (Time.time > Timeout) {
            Jump();
        }

        // Jump early if a key is pressed
        else if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.anyKey) {
            Jump();
        }
	}

    void Jump() {
        UnityEngine.SceneManagement.SceneManager.LoadScene("TextTest");
    }
}
