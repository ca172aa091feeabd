/*
 * Any collider entering this trigger ends the level: it stops DragShotMoverTilt, turns this object
 * red, and each fixed step eases the marble's velocity toward zero.
 */
using UnityEngine;

public class RestartLevel : MonoBehaviour
{
	public static bool levelFinished = false;
	public Transform playerMarble;
	public Transform resetPoint;
	public Texture black;
	public Texture red;
	

	void Start()
	{
		// Static fields survive scene loads, so this clears a flag left over from a previous run.
		levelFinished = false;
	}
	
	void FixedUpdate()
	{
		if (levelFinished == true)
		{
			playerMarble.rigidbody.velocity = Vector3.Lerp(playerMarble.rigidbody.velocity, Vector3.zero, Time.deltaTime * 6);
		}
	}	
	
	void OnTriggerEnter (Collider collider)
	{
		DragShotMoverTilt.levelStarted = false;
		renderer.material.mainTexture = red;
		levelFinished = true;
	}
}
