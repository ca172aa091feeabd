using UnityEngine;

/// <summary>
/// Attached behaviour with no effect yet.
/// </summary>
public class Level2BGHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
