/*
 * While the player is inside this trigger, it turns off their gravity, halves the drag force,
 * points the drag plane along -Z and pushes them along +Z. Otherwise it restores those settings
 * and eases the shadow back to 90 degrees on X.
 */
using UnityEngine;

public class Lvl5Bridge : MonoBehaviour 
{
	public GameObject player;
	public static bool onBridge;
	public Transform shadow;
	
	void Start () 
	{
		
	}
	
	void FixedUpdate()
	{
		if (onBridge == true)
		{
			shadow.rotation = Quaternion.Lerp(shadow.rotation, Quaternion.Euler(0,0,0), Time.deltaTime * 4);
			player.rigidbody.useGravity = false;
			DragShotMoverTilt.forceMult = 0.5f;
			DragShotMoverTilt.dragPlaneNormal = new Vector3(0,0,-1);
			player.rigidbody.AddForce(new Vector3(0,0,55), ForceMode.Force);
		}
		else
		{
			shadow.rotation = Quaternion.Lerp(shadow.rotation, Quaternion.Euler(90,0,0), Time.deltaTime * 4);
			DragShotMoverTilt.forceMult = 1f;
			player.rigidbody.useGravity = true;
			DragShotMoverTilt.dragPlaneNormal = new Vector3(0,1,0);
		}
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			onBridge = true;
		}
	}

	void OnTriggerExit (Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			onBridge = false;
		}
	}
}
