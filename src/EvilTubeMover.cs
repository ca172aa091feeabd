/*
 * Moves an enemy that hops between grid cells at random until it has a clear line to the player,
 * then leaps at the player along an arc. Update branches on seenPlayer each frame. Wandering
 * either steps one moveDistance along x or z or pauses to look around. Chasing checks the landing
 * floor and swings the body over a sunk centre point, then either lands and resumes wandering or
 * falls and disables itself. Because seeingPlayer is static, no other instance starts a chase
 * while one instance is chasing.
 */
using UnityEngine;
 
public class EvilTubeMover : MonoBehaviour
 {
	public float jumpSpeed = 1.0f;
	public float moveDistance = 1.0f;
	private int direction = 1;
	private Vector3 newPosition;
	private Vector3 testedPosition;
	private Vector3 testedForFloor;
	public Transform resetPoint;
	private bool walking = true;
	public float sightDistance = 9;
	private Vector3 seenPlayerVec;
	private Vector3 jumpTarget;
	private Vector3 oldPosition;
	private Vector3 unJumpedPosition;
	private Vector3 midJumpTarget;
	private Transform lookAtTransform;
	private Quaternion lookAtRotation;
	private RaycastHit floorPos;
	/// <summary>
	/// Bit mask selecting only physics layer 25; the sight check treats colliders on that layer as
	/// blocking.
	/// </summary>
	private LayerMask floobLayer = 1 << 25;
	private Vector3 oldCen;
	private Vector3 targetCen;
	private float startTime;
	private float jumpDistance;
	private float jumpedDistance;
	private float landTimer = 0;
	private float fallenTimer = 0;
	public float jumpHeight;
	private bool seenPlayer = false;
	private bool reached = false;
	private bool targetted = false;
	private bool jumping = false;
	private bool fallen = false;
	private bool reachedEndOfJump = false;
	private bool stoppedFall = false;
	public GameObject goodMarble;
	public float tubeSpeed;
	public Transform shadow;
	private Rigidbody kinematic;
	/// <summary>
	/// Shared by every instance; it is set when one instance starts chasing and cleared when that
	/// chase ends.
	/// </summary>
	public static bool seeingPlayer = false;
	public AudioClip jumpSound;
	public AudioClip lookSound;
 
 
	void Start()
	 {
		transform.position = resetPoint.position;
		newPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		seeingPlayer = false;
		landTimer = 0;
		seenPlayer = false;
		targetted = false;
		jumping = false;
		fallen = false;
	 }
 
 
	void Update()
	 {
		seenPlayerVec = goodMarble.transform.position-transform.position;
		// Sight is not tested during a jump, so losing line of sight never cancels a leap in
		// progress.
		if(jumping == false && seenPlayerVec.magnitude < sightDistance)
		 {
			if (Physics.Linecast(transform.position, new Vector3(goodMarble.transform.position.x, transform.position.y, goodMarble.transform.position.z), floobLayer ))
			 {
			seenPlayer = false;
			 }
			else
			 {
				if(seeingPlayer == false)
				 {
				seeingPlayer = true;
				seenPlayer = true;
				 }
			 }
		 }
 
		if(seenPlayer == false)
		 {
			if(walking == true)
			 {
			animation["Walk"].speed = tubeSpeed;
			animation["Walk"].weight = 0;
			animation.Play("Walk");
			shadow.transform.position = Vector3.Lerp(shadow.transform.position, new Vector3(newPosition.x, Mathf.CeilToInt(newPosition.y+moveDistance), newPosition.z), Time.deltaTime * 8.0f);
			// startTime counts scaled time within a step. Once it passes 0.5 the body snaps to
			// newPosition, so a step lasts 0.5/tubeSpeed seconds, e.g. 0.25 s at tubeSpeed 2.
			startTime = startTime + (Time.deltaTime * tubeSpeed);
			if(startTime > 0.5f)
			 {
				transform.position = newPosition;
				animation.Rewind("Walk");
				startTime = 0;
			 }
			 }
 
			if(reached == true)
			 {
			// Rolls 1 to 5, or 0 when Random.value is exactly 0, which matches no case. Values 1
			// to 4 are the step directions and 5 is a look pause.
			direction = Mathf.CeilToInt(Random.value * 5);
			 }
 
			switch(direction)
			 {
				case 1:
				if(reached == true)
				 {
				   // A step is accepted only if nothing lies between here and the target cell and
				   // a collider lies within moveDistance below that cell. Otherwise reached stays
				   // true and the next frame rolls again.
				   testedPosition = transform.position + new Vector3(moveDistance, 0, 0);
					if (Physics.Linecast(transform.position, testedPosition ) == false)
					  {
						testedForFloor = new Vector3(testedPosition.x, testedPosition.y-moveDistance, testedPosition.z);
						if (Physics.Linecast(testedPosition, testedForFloor ))
						  {
						newPosition = testedPosition;
						transform.rotation = Quaternion.Euler(0, 90, 0);
						reached = false;
						  }
					  }
				 }
				if(transform.position.x == newPosition.x)
				 {
				reached = true;
				 }
				break;
 
				case 2:
				if(reached == true)
				 {
				   testedPosition = transform.position - new Vector3(moveDistance, 0, 0);
					if (Physics.Linecast(transform.position, testedPosition ) == false)
					  {
						testedForFloor = new Vector3(testedPosition.x, testedPosition.y-moveDistance, testedPosition.z);
						if (Physics.Linecast(testedPosition, testedForFloor ))
						  {
						newPosition = testedPosition;
						transform.rotation = Quaternion.Euler(0, -90, 0);
						reached = false;
						  }
					  }
				 }
				if(transform.position.x == newPosition.x)
				 {
				reached = true;
				 }
				break;
 
				case 3:
				if(reached == true)
				 {
				   testedPosition = transform.position + new Vector3(0, 0, moveDistance);
					if (Physics.Linecast(transform.position, testedPosition ) == false)
					  {
						testedForFloor = new Vector3(testedPosition.x, testedPosition.y-moveDistance, testedPosition.z);
						if (Physics.Linecast(testedPosition, testedForFloor ))
						  {
						newPosition = testedPosition;
						transform.rotation = Quaternion.Euler(0, 0, 0);
						reached = false;
						  }
					  }
				 }
				if(transform.position.z == newPosition.z)
				 {
				reached = true;
				 }
				break;
 
				case 4:
				if(reached == true)
				 {
				   testedPosition = transform.position - new Vector3(0, 0, moveDistance);
					if (Physics.Linecast(transform.position, testedPosition ) == false)
					  {
						testedForFloor = new Vector3(testedPosition.x, testedPosition.y-moveDistance, testedPosition.z);
						if (Physics.Linecast(testedPosition, testedForFloor ))
						  {
						newPosition = testedPosition;
						transform.rotation = Quaternion.Euler(0, 180, 0);
						reached = false;
						  }
					  }
				 }
				if(transform.position.z == newPosition.z)
				 {
				reached = true;
				 }
				break;
 
				case 5:
				// reached stays false during the pause, so direction stays 5 and this case repeats
				// each frame until landTimer passes 1.
				walking = false;
				transform.rotation = Quaternion.Euler(0, 200, 0); //Stays at a diagonal slightly south-east-ish
				shadow.transform.position = Vector3.Lerp(shadow.transform.position, new Vector3(newPosition.x, Mathf.CeilToInt(newPosition.y+moveDistance), newPosition.z), Time.deltaTime * 2.0f);
				animation["Look"].speed = 1;
				animation.Play("Look");
				// landTimer is 0 only on the first frame of the pause, so the sound plays once.
				if(landTimer == 0)
				 {
				audio.PlayOneShot(lookSound, SoundPlayerCrash.sfxVolume);
				 }
				reached = false;
				landTimer = landTimer + Time.deltaTime;
				if(landTimer > 1)
				 {
				reached = true;
				landTimer = 0;
				walking = true;
				 }
				break;
			 }
		 }
		else
		 {
				if(targetted == false && jumping == false)
				 {
			  oldPosition = transform.position;
			  // The candidate cell is the player's x and z rounded up, at the player's height. A
			  // ray cast 10 units down from it looks for a floor.
			  jumpTarget = new Vector3(Mathf.CeilToInt(goodMarble.transform.position.x), goodMarble.transform.position.y, Mathf.CeilToInt(goodMarble.transform.position.z));
				  if (Physics.Linecast(jumpTarget, jumpTarget-(new Vector3(0,10,0)), out floorPos) == true)
				   {
				   // The chase is dropped unless the floor lies within 0.1 of this object's
				   // height, so leaps only reach cells on its own level. Clearing seeingPlayer
				   // lets any instance spot the player again.
				   if(floorPos.point.y > transform.position.y+0.1 || floorPos.point.y < transform.position.y-0.1)
					{
			  seenPlayer = false;
			  seeingPlayer = false;
			  walking = true;
					}
				   else
					{
			  jumpTarget = new Vector3(Mathf.CeilToInt(goodMarble.transform.position.x), transform.position.y, Mathf.CeilToInt(goodMarble.transform.position.z));
			  jumpDistance = Vector3.Distance(oldPosition, jumpTarget);
			  startTime = Time.time;
			  targetted = true;
			  jumping = true;
			  animation["Jump"].speed = 3;
			  animation.Play("Jump");
			  audio.PlayOneShot(jumpSound, SoundPlayerCrash.sfxVolume);
  
					}
				   }
				  else
				   {
			  seenPlayer = false;
			  seeingPlayer = false;
			  walking = true;
				   }
				 }
  
				 if(jumping == true)
				  {
				    // The arc centre is midway between the take-off point and the point halfway
				    // between the rounded target and the player's live x and z, then sunk by
				    // jumpHeight. oldCen and targetCen are the arc's ends relative to that centre.
				    midJumpTarget = (oldPosition + new Vector3(goodMarble.transform.position.x, jumpTarget.y, goodMarble.transform.position.z) - (( new Vector3(goodMarble.transform.position.x, jumpTarget.y, goodMarble.transform.position.z) - jumpTarget)*0.5f)) * 0.5f;
			 midJumpTarget -= new Vector3(0, jumpHeight, 0);
			 oldCen = oldPosition - midJumpTarget;
			 targetCen = (new Vector3(goodMarble.transform.position.x, jumpTarget.y, goodMarble.transform.position.z) - (new Vector3(goodMarble.transform.position.x, jumpTarget.y, goodMarble.transform.position.z) - jumpTarget) * 0.5f) - midJumpTarget;
			 shadow.transform.position = new Vector3(transform.position.x, transform.position.y+1.8f, transform.position.z);
			 // lookAtTransform refers to this same Transform, so LookAt turns the body itself;
			 // only the yaw is kept, and it is then flipped by 180 degrees.
			 lookAtTransform = transform;
			 lookAtTransform.LookAt(goodMarble.transform.position);
			 transform.rotation = Quaternion.Euler(0, lookAtTransform.rotation.eulerAngles.y, 0);
			 transform.Rotate(0, 180, 0, Space.Self);
				  if(reachedEndOfJump == false)
				   {
				  // Slerp swings between the two offsets, bowing the path up over the centre. t is
				  // clamped at 1, so at jumpSpeed 1 the arc ends one second after take-off.
				  transform.position = Vector3.Slerp(oldCen, targetCen, (Time.time - startTime) * jumpSpeed) + midJumpTarget;
				   }
			 unJumpedPosition = new Vector3(transform.position.x, oldPosition.y, transform.position.z);
			 jumpedDistance = Vector3.Distance(oldPosition, unJumpedPosition);
			 if(jumpedDistance > jumpDistance/4)
			  {
				   if(transform.position.y < oldPosition.y+0.05)
					{
					Vector3 endPosition = transform.position;
					reachedEndOfJump = true;
					  // If no collider lies within moveDistance below the landing point, the leap
					  // went over an edge.
					  if (Physics.Linecast(transform.position, transform.position-(new Vector3(0, moveDistance, 0))) == false)
					   {
					  fallen = true;
					   }
					  if(fallen == true)
					   {
					  // endPosition is re-read each frame, so each frame moves a fixed share of
					  // 170 units. At deltaTime 1/60 that is 170×0.2/60 ≈ 0.57 units, about 34
					  // units per second.
					  transform.position = Vector3.Lerp(transform.position, endPosition-(new Vector3(0, 170, 0)), Time.deltaTime * 0.2f);
						if(stoppedFall == false)
						 {
						fallenTimer = fallenTimer + Time.deltaTime;
						  if(fallenTimer > 2)
						   {
						  seeingPlayer = false;
						  stoppedFall = true;
						  // Two seconds into the fall, the shared flag is released and this
						  // component disables itself.
						  enabled = false;
						   }
						 }
					   }
					    else
						 {
					  animation["Land"].speed = 1.7f;
					   animation.Play("Land");
					  landTimer = landTimer + Time.deltaTime;
						  if(landTimer > 1)
						   {
						  seeingPlayer = false;
						  landTimer = 0;
						  seenPlayer = false;
						 targetted = false;
						  jumping = false;
						  walking = true;
						  reachedEndOfJump = false;
						  reached = true;
						 // The new cell is the landing x and z rounded up, at the take-off height.
						 // startTime still holds the take-off Time.time, so unless that was under
						 // 0.5, the next walking frame snaps straight onto this cell.
						 newPosition = new Vector3(Mathf.CeilToInt(transform.position.x), oldPosition.y, Mathf.CeilToInt(transform.position.z));
						   }
						 }
					}
			   }
				  }
		 }
	 }
 }
