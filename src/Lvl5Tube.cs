/*
 * Carries the player through a tube once they enter its trigger. Their collider and physics are
 * switched off, then Update eases the marble through ten waypoints on a timer, hiding it on the
 * way, and restores it at the end. The static beingUsed flag links the trigger to Update.
 */
using UnityEngine;

public class Lvl5Tube : MonoBehaviour 
{
	private float r;
	private float timer;
	
	public static bool beingUsed;
	
	public Transform path1;
	public Transform path2;
	public Transform path3;
	public Transform path4;
	public Transform path5;
	public Transform path6;
	public Transform path7;
	public Transform path8;
	public Transform path9;
	public Transform path10;
	
	public GameObject playerMarble;
	public GameObject shadow;

	void Start () 
	{
		
	}
	
	void Update () 
	{
		if (beingUsed == true)
		{
			// Halving deltaTime makes each 0.1 stage below last about 0.2 seconds, and the whole
			// run about 2.4 seconds.
			timer = timer + (Time.deltaTime / 2);
			if (timer < 0.2)
			{
				// Lerp by deltaTime*3 moves only part of the way each frame, so the marble eases
				// toward each waypoint and trails behind it rather than landing on it.
				playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path1.position, Time.deltaTime * 3);
			}
			if (timer > 0.2 && timer < 0.3)
			{
				shadow.GetComponent<Projector>().enabled = false;
				playerMarble.renderer.enabled = false;
				playerMarble.GetComponent<TrailRenderer>().enabled = false;
				playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path2.position, Time.deltaTime * 3);
			}
			if (timer > 0.3 && timer < 0.4)
			{
				playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path3.position, Time.deltaTime * 3);
			}
			if (timer > 0.4 && timer < 0.5)
			{
				playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path4.position, Time.deltaTime * 3);
			}
			if (timer > 0.5 && timer < 0.6)
			{
				playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path5.position, Time.deltaTime * 3);
			}
			if (timer > 0.6 && timer < 0.7)
			{
				playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path6.position, Time.deltaTime * 3);
			}
			if (timer > 0.7 && timer < 0.8)
			{
				playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path7.position, Time.deltaTime * 3);
			}
			if (timer > 0.8 && timer < 0.9)
			{
				// The integer overload returns 0 or 1 and is re-rolled every frame of this stage,
				// so the last roll picks the exit: 0 goes to path9, 1 to path10.
				r = Random.Range(0, 2);
				playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path8.position, Time.deltaTime * 3);
			}
			if (timer > 0.9 && timer < 1.2)
			{
				if (r < 0.8)
				{
					playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path9.position, Time.deltaTime * 3);
				}
				if (r > 0.8)
				{
					playerMarble.transform.position = Vector3.Lerp(playerMarble.transform.position, path10.position, Time.deltaTime * 3);
				}
			}
			if (timer > 1.2)
			{
				beingUsed = false;
				timer = 0;
				// Sets the scale to a fixed 0.37 and turns the collider, physics, shadow, renderer
				// and trail back on.
				playerMarble.transform.localScale = new Vector3(0.37f, 0.37f, 0.37f);
				playerMarble.collider.enabled = true;
				playerMarble.rigidbody.isKinematic = false;
				shadow.GetComponent<Projector>().enabled = true;
				playerMarble.renderer.enabled = true;
				playerMarble.GetComponent<TrailRenderer>().enabled = true;
			}
		}
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			beingUsed = true;
			// Turning off the collider and making the body kinematic stops physics from fighting
			// the scripted movement.
			collider.gameObject.collider.enabled = false;
			collider.gameObject.rigidbody.isKinematic = true;
		}
	}
}
