/*
 * Each time the player enters this trigger, it flips EvilTubeMover.seeingPlayer, so a second entry
 * restores the earlier value.
 */
using UnityEngine;

public class TurnOffFloobSight : MonoBehaviour 
{
	
	void Start () 
	{
			
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			if (EvilTubeMover.seeingPlayer == false)
			{
				EvilTubeMover.seeingPlayer = true;
			}
			else
			{
				EvilTubeMover.seeingPlayer = false;
			}
		}
	}
}
