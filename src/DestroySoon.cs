/*
 * Destroys its GameObject once more than Duration seconds have passed since Start.
 */
using UnityEngine;

public class DestroySoon : MonoBehaviour {

    private float Timeout; // set in Start
	public float Duration = 1.0f;

    public void Start() {
        Timeout = Duration + Time.time;
    }


	public void Update () {
	    if (Time.time > Timeout) {
            Destroy(gameObject);
        }
	}
}
