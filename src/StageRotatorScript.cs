using UnityEngine;

public class StageRotatorScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 20 degrees per second around the vertical axis, one full turn every 18 seconds.
		transform.Rotate(Vector3.up * Time.deltaTime * 20);
	}
}
