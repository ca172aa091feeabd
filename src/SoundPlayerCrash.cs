/*
 * Plays a sound at the shared sfxVolume when something with the same tag as the collided object
 * hits or enters this one. A collision either plays the sound once or, with looping set, plays it
 * until contact ends; a trigger always plays it once.
 */
using UnityEngine;

public class SoundPlayerCrash : MonoBehaviour 
{
	public GameObject collided;
	public bool looping;
	public static float sfxVolume = 1.0f;
	public AudioClip sound;
	
	void Start () 
	{
	
	}
	
	void OnCollisionEnter (Collision collision) 
	{
		if (looping == false && collision.collider.tag == collided.collider.tag)
		{
			audio.PlayOneShot(sound, sfxVolume);
		}
		
		if (looping == true && collision.collider.tag == collided.collider.tag)
		{
			audio.clip = sound;
			audio.loop = true;
			audio.volume = sfxVolume;
			audio.Play();
		}
	}	
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.tag == collided.collider.tag)
		{
			audio.PlayOneShot(sound, sfxVolume);
		}
	}
	
	void OnCollisionExit (Collision collision)
	{
		if (looping == true && collision.collider.tag == collided.collider.tag)
		{
			audio.Stop();
		}
	}
}
