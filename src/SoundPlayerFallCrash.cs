/*
 * Plays the AudioSource's assigned clip on every collision, with no filtering.
 */
using UnityEngine;

public class SoundPlayerFallCrash : MonoBehaviour 
{

	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
	
	void OnCollisionEnter (Collision collision) 
	{
		audio.Play();
	}
}
