/*
 * Drives the hoover's animations from the player's presence in this trigger: "Down" at start and
 * on exit, "Up" on entry, then "Hoover" while they stay once "Up" has finished.
 */
using UnityEngine;

public class HooverTrigger : MonoBehaviour 
{
	public GameObject hoover;

	void Start()
	{
		hoover.animation.Play("Down");
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			hoover.animation.Play("Up");
		}
	}
	
	void OnTriggerStay (Collider collider)
	{
		if (collider.gameObject.tag == "Player" && hoover.animation.IsPlaying("Up") == false)
		{
			hoover.animation.Play("Hoover");
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			hoover.animation.Play("Down");
		}
	}
}
