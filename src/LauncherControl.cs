/*
 * When the player comes near the seat, it pins them there and disables player control. After 0.4
 * seconds it plays the launch sound and swings this object up around Z, then lowers it back down.
 */
using UnityEngine;

public class LauncherControl : MonoBehaviour 
{
	public float launchSpeed;
	public float maxLaunchAngle;
	public Transform launchSeat;
	public Transform player1;
	private float launchAngle;
	private bool launch;
	private bool launched;
	private float timer;
	public AudioClip launchSound;
	
	void Start () 
	{
	
	}
	
	void FixedUpdate ()
	{
		if (launch == false)
		{
			// The seat's position is taken at the player's own height, so only a horizontal
			// distance under 1 unit counts.
			if (Vector3.Distance(new Vector3(launchSeat.transform.position.x, player1.transform.position.y, launchSeat.transform.position.z), player1.transform.position) < 1)
			{
				player1.rigidbody.velocity = Vector3.zero;
				player1.transform.position = launchSeat.transform.position;
				DragShotMoverTilt.playerControl = false;
				timer = timer + Time.deltaTime;

				if (timer >= 0.4)
				{
					launch = true;
					timer = 0;

					audio.clip = launchSound;
					audio.volume = SoundPlayerCrash.sfxVolume;
					audio.loop = false;
					audio.Play();
				}
			}
		}
		
		if (launch ==true)
		{
			if (launched == false)
			{
				if (launchAngle <= maxLaunchAngle)
				{
					// Adds launchSpeed each fixed step and can overshoot: with speed 5 and max 30
					// the angle reaches 35 before launched flips, then falls by 0.1 per step to 0,
					// which re-arms the seat.
					launchAngle = launchAngle + launchSpeed;
					transform.rotation = Quaternion.Euler (new Vector3(0, 0, launchAngle));
				}
				if (launchAngle > maxLaunchAngle)
				{
					launched = true;
				}
			}
			
			if (launched == true)
			{
				launchAngle = launchAngle - 0.1f;
				transform.rotation = Quaternion.Euler (new Vector3(0, 0, launchAngle));
				
				if (launchAngle <= 0)
				{
					launched = false;
					launch = false;
				}
			}
		}
	}
}
