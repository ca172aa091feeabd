using UnityEngine;

public class Lvl4CylRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Fixed 0.1 degree per frame, so spin speed follows frame rate.
		transform.Rotate(0f,0f,0.1f);
	}
}
