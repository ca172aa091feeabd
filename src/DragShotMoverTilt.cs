using UnityEngine;

/// <summary>
/// Moves the ball toward a point derived from tilt or the mouse, runs the dizzy wander, and drives
/// the shatter or fall respawn sequence through marbleState (1 normal, 2 dizzy, 3 dead).
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class DragShotMoverTilt : MonoBehaviour {

	//Enum
	public enum SnapDir { toward, away };

	//Exposed Variables
	public float magBase = 2f; //Determines the base effect of the drag
	public float magMultiplier = 5f; //Determines the multiplier of the base effect
	public SnapDir snapDirection = SnapDir.away; //Determines whether to go toward or away
	public Transform resetPoint;
	public Light ballLight;
	public float tiltMultiplier;

	//tweakables
	public ForceMode forceTypeToApply = ForceMode.VelocityChange; //Tweakable


	public bool overrideVelocity = true; //whether to stop moving if you try to move again
	public bool pauseOnDrag = true; //whether to pause game dragging
	public bool useMouse = true; //whether to use the mouse for input

	//dizziness changes
	private int targetDizzyWaypoint = 1;
	public float dizzyRange = 0.6f; //range of waypoints
	private Vector3 dizzy1, dizzy2, dizzy3, dizzy4; // four waypoints
	private Vector3 currentDizzy; //current waypoint


	private Vector3 forceVector; // holds a temporary vector for force calculations
	private Vector3 dizzyForceVector;

	//Private variables
	private Vector3 dir; //the directional vector
	private Vector3 mousePos3D; //the mouse position as a Vector3
	private float dragDistance; //how far the mouse is from the game object
	private float dragDizzyDistance;
	private Plane dragPlane; //The plane on which to drag
	private Ray mouseRay; //the raytraced position of the cursor at a given depth
	private GameObject dragZone; //A drag zone which the mouse can use
	/// <summary>
	/// Static, so every instance shares one plane normal; a zero normal skips the drag zone
	/// rotation.
	/// </summary>
	public static Vector3 dragPlaneNormal = new Vector3 (0, 1, 0); //The normal to the drag plane

	private Transform currentWaypoint; // current waypoint target
	private Vector3 attractPos;
	
	/// <summary>
	/// Shared multiplier on the normal-state force only; the dizzy state uses a fixed 0.6 instead.
	/// </summary>
	public static float forceMult = 1.0f;

	private Vector3 screenPos;

	public static bool useMouseOn = true;

	private float directionCounter;
	private float maxDirectionTime;

	/// <summary>
	/// Static and rewritten by collision and trigger callbacks every physics step, so floor contact
	/// gates whether any force is applied.
	/// </summary>
	public static bool playerControl = true;

	private float dizzyTime;

	public static int lives = 3;
	public static int restarts = 3;

	private float logTimer;

	/// <summary>
	/// Only slots 1 to 4 are ever written, and only slot 1 is read as the respawn point; slot 0
	/// stays zero.
	/// </summary>
	private Vector3[] positionHistory = new Vector3[5];
	private int historyIndex = 1;

	private Vector3 lastPosition;

	private float deadTimer;
	private float reformTimer;
	private GameObject[] shards;
	public static int deathType;

	private float testTimer;

	private Vector3 tempPos;

	private bool spawnTested;

	public GameObject testSpawnObj;

	public Projector shadow;


	private bool hoovered;

	public static bool levelStarted;

	public GameObject menuButton;

	/// <summary>
	/// Static shared state: 1 normal, 2 dizzy, 3 dead; other scripts can read it between frames.
	/// </summary>
	public static int marbleState = 1;

	public AudioClip dizzySound;
	private bool dizzyStart;

	public AudioClip smashSound;
	private bool smashStart;


	public AudioClip reformSound;

	private bool willVibrate;

	//Start method. Sets up the drag zone, drag plane and shards
	void Start () {
		// Copied to a static so other scripts can see the inspector choice.
		useMouseOn = useMouse;
		//initialise waypoints on scene start
		InitialiseWaypoints();

		dragZone = new GameObject("dragZone_" + gameObject.name);
		dragZone.name = "dragZone_" + gameObject.name;
		dragZone.transform.localScale = new Vector3(magBase * 2, 0.025f, magBase * 2);

		//create plane and position at start position (if drag zone in use); set rotation
		dragPlane = new Plane(dragPlaneNormal, transform.position);

		if (dragPlaneNormal != Vector3.zero) //If we've got a normal, set the rotation and position. Else position only
		{
			// The quaternion (1,0,0,1) is unnormalised; Unity treats it as a 90 degree turn about
			// X, laying the zone flat on the plane.
			dragZone.transform.rotation = Quaternion.LookRotation(dragPlaneNormal) * new Quaternion(1.0f, 0.0f, 0.0f, 1.0f);
		}
		else
		{
			dragZone.transform.position = transform.position;
		}

		dir = Vector3.zero; //zero out the vector
		maxDirectionTime = 0.3f;

		// Every object tagged Shard in the scene is claimed by this ball, so only one ball per
		// scene should use them.
		shards = GameObject.FindGameObjectsWithTag ("Shard");
		foreach(GameObject obj in shards){
			obj.collider.enabled = false;
			obj.rigidbody.isKinematic = true;
			obj.renderer.enabled = false;
		}

		marbleState = 1;
		levelStarted = false;

		MessageHandlerGUI MHGUI = GetComponent<MessageHandlerGUI>();
		MHGUI.SendMessage("Marblin...", false);

		if(PlayerPrefs.GetInt("VibLevel") == 1){

			willVibrate = true;

		}else{
			willVibrate = false;
		}



		// Static counters survive scene loads, so they are reset here on each level start.
		lives = 3;
		restarts = 3;
	}
	
	//FixedUpdate method. Creates a force vector from the tilt or mouse position and adds it to the rigidbody.
	void FixedUpdate () {


		// Only moves once the level is started and not finished; both flags are set elsewhere.
		if (levelStarted && !RestartLevel.levelFinished) {



			//Set drag plane
			dragPlane = new Plane(dragPlaneNormal, transform.position);
			Debug.DrawLine(transform.position, 
			               new Vector3(transform.position.x + dragPlaneNormal.x * 4, 
			            transform.position.y + dragPlaneNormal.y * 4, 
			            transform.position.z + dragPlaneNormal.z * 4));
			if (dragPlaneNormal != Vector3.zero) //If we've got a normal, set the rotation and position. Else position only
			{
				dragZone.transform.rotation = Quaternion.LookRotation(dragPlaneNormal) * new Quaternion(1.0f, 0.0f, 0.0f, 1.0f);
			}
			else
			{
				dragZone.transform.position = transform.position;
			}
			
			//Check to see of plane hasn't changed position/orientation from the position its raycast uses to find the normal
			if (dragPlane.GetDistanceToPoint(transform.position) != 0) //if the object has moved
			{
				//create plane and position at start position (if drag zone in use); set rotation
				dragPlane = new Plane(dragPlaneNormal, transform.position);
			}
			// Tilt maps to a screen scale factor: a level device (0,0 with zero offsets) gives 1,
			// placing the target on the ball itself; a tilt of 0.5 gives 2, doubling the ball's
			// screen coordinate.
			dir.x = (-Input.acceleration.y + GameGUI.tiltOffSetY) * 2 + 1;
			dir.y = (Input.acceleration.x - GameGUI.tiltOffSetX) * 2 + 1;
			screenPos = Camera.main.WorldToScreenPoint(transform.position);
			
			attractPos.x = dir.x * screenPos.x;
			attractPos.y = dir.y * screenPos.y;
			
			if(useMouse){
				mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			}else{
				mouseRay = Camera.main.ScreenPointToRay(attractPos);
			}
			
			
			float mouseOrthDist = 0f; // the returned distance to the mouseRay from our drag plane
			
			dragZone.transform.position = transform.position;

			
			if (playerControl) {
				switch(marbleState){
				case 1:
					// If the ray misses the plane, forceVector keeps last step's value and is
					// applied again.
					if (dragPlane.Raycast(mouseRay, out mouseOrthDist)) {
						//Get the 3D position of the mouse
						mousePos3D = mouseRay.GetPoint(mouseOrthDist);
						
						//Determine how far we are from the object and clamp it based on base
						dragDistance = Mathf.Clamp((mousePos3D - transform.position).magnitude, 0f, magBase);
						// Dead zone: with magMultiplier 5, distances under 0.2 give no force.
						if(dragDistance * magMultiplier < 1)
						{
							dragDistance = 0f;
						}
						
						//get the direction through the Vector difference
						forceVector = mousePos3D - transform.position;
						
						//Normalise the force vector to create direction
						forceVector.Normalize();
						
						
						forceVector *= dragDistance * magMultiplier;
					} //else not in drag area
					int forceMultiplier = 1;
					if (snapDirection == SnapDir.away) {
						// Away flips the push so the ball rolls opposite to the target point.
						forceMultiplier = -1;
					}
					rigidbody.AddForce((forceMultiplier * (forceVector * forceMult)), forceTypeToApply);
					break;
				case 2:
					
					//Randmise waypoints continually
					InitialiseWaypoints();
					
					if (dragPlane.Raycast(mouseRay, out mouseOrthDist)) {
						//Get the 3D position of the mouse
						mousePos3D = mouseRay.GetPoint(mouseOrthDist);
						
						//Determine how far we are from the object and clamp it based on base
						dragDistance = Mathf.Clamp((mousePos3D - transform.position).magnitude, 0f, magBase);
						
						if(dragDistance * magMultiplier < 1)
						{
							dragDistance = 0f;
						}
						
						//get the direction through the Vector difference
						forceVector = mousePos3D - transform.position;
						
						//Normalise the force vector to create direction
						forceVector.Normalize();
						
						
						forceVector *= dragDistance * magMultiplier;
						
					} //else not in drag area
					rigidbody.AddForce(forceVector * 0.6f, forceTypeToApply);
					switch(targetDizzyWaypoint){
					case 1:
						currentDizzy = dizzy1;
						break;
					case 2:
						currentDizzy = dizzy2;
						break;
					case 3:
						currentDizzy = dizzy3;
						break;
					case 4:
						currentDizzy = dizzy4;
						break;
					}
					// Clamped to magBase; with dizzyRange 0.6 the waypoint lies 0.6 to 1.1 away,
					// so magBase 2 never clips it.
					dragDizzyDistance = Mathf.Clamp((currentDizzy - transform.position).magnitude, 0f, magBase);
					//get the direction through the Vector difference
					dizzyForceVector = currentDizzy - transform.position;
					
					//Normalise the force vector to create direction
					dizzyForceVector.Normalize();
					
					dizzyForceVector *= dragDizzyDistance * magMultiplier;
					// Times 4 makes the wander outweigh the 0.6-scaled steering.
					rigidbody.AddForce(dizzyForceVector * 4f, forceTypeToApply);
					break;
				}
				
			}
		}
	}


	void Update () {

		if (levelStarted && !RestartLevel.levelFinished) {

			if(Lvl5Tube.beingUsed){
							lastPosition = transform.position;
					}


			RaycastHit floorCheck;
			// Records a safe spot only when all four diagonal rays hit Floor, i.e. the ball is not
			// near an edge.
			if(	
			   playerControl && Physics.Linecast(transform.position, transform.position + new Vector3(1,-1,0), out floorCheck) &&
			   floorCheck.collider.gameObject.tag == "Floor" &&
			   
			   Physics.Linecast(transform.position, transform.position + new Vector3(-1,-1,0), out floorCheck) &&
			   floorCheck.collider.gameObject.tag == "Floor" &&
			   
			   Physics.Linecast(transform.position, transform.position + new Vector3(0,-1,1), out floorCheck) &&
			   
			   floorCheck.collider.gameObject.tag == "Floor" &&
			   
			   Physics.Linecast(transform.position, transform.position + new Vector3(0,-1,-1), out floorCheck) &&
			   floorCheck.collider.gameObject.tag == "Floor" 
			   ){
				logTimer += Time.deltaTime;
				// Sampled about every 0.07 s into slots 1 to 4 cyclically.
				if(logTimer >= 0.07){
					logTimer = 0;
					positionHistory[historyIndex] = transform.position;
					historyIndex ++;
					if(historyIndex == 5){
						historyIndex = 1;
					}
				}
			}


			switch(marbleState){

			case 1:



				break;
				
			case 2:
				if(!dizzyStart){
					audio.PlayOneShot(dizzySound, SoundPlayerCrash.sfxVolume);
					dizzyStart = true;
				}
				//mover is dizzy
				dizzyTime += Time.deltaTime;
				// The threshold is rerolled every frame, so dizziness ends somewhere between 1.5
				// and 3.5 s in total.
				if(dizzyTime > 1.5f + Random.value * 2){
					marbleState = 1;
					dizzyTime = 0;
					dizzyStart = false;
				}
				//randomise the time the force is applied
				directionCounter += Time.deltaTime;
				if(directionCounter >= maxDirectionTime)
				{	
					directionCounter = 0.0f; //reset the counter
					// Up to 0.075 s per heading after the first 0.3 s.
					maxDirectionTime = Random.value * 0.075f; //get a random time to apply the force
					// CeilToInt of Random.value gives 1 to 4, or 0 if the value is exactly 0,
					// which keeps the previous waypoint.
					targetDizzyWaypoint = Mathf.CeilToInt(Random.value * 4); //pick a different point to set as target
				}
				
				break;
				
			case 3:
				if(DirtAggregator.dirtChanged){
					DirtAggregator.tempDirt = 0;
					DirtAggregator.dirtChanged = false;
				}
				playerControl = false;
				//mover killed
				if(deathType == 1){
					if(!smashStart){
						audio.PlayOneShot(smashSound, SoundPlayerCrash.sfxVolume);
						if(willVibrate){
							Handheld.Vibrate();
						}
						smashStart = true;
					}
					//Mover Explodes into shards
					deadTimer += Time.deltaTime;
					
					// Runs every frame for 0.8 s so the body stays hidden while shards fly;
					// timeScale 0.4 set on impact slows it.
					if(deadTimer < 0.8){
						//Switch off light
						ballLight.enabled = false;
						//Disable shadow
						shadow.enabled = false;
						//Switch off main body
						renderer.enabled = false;
						
						rigidbody.isKinematic = true;
						collider.enabled = false;
						
						//Turn on shards
						foreach(GameObject obj in shards){
							obj.collider.enabled = true;
							obj.rigidbody.isKinematic = false;
							obj.renderer.enabled = true;
						}
					}
					
					//Get position of Spawn
					if(deadTimer > 0.8f){
						
						//Unpause for recreation
						Time.timeScale = 1.0f;
						
						//Move Camera
						GameObject camControl = GameObject.FindGameObjectWithTag("CamControl");
						camControl.transform.position = Vector3.Lerp(camControl.transform.position, positionHistory[1], Time.deltaTime * 4);

						lastPosition = positionHistory[1];

						// The ball is parked at the respawn point every frame while invisible and
						// kinematic.
						transform.position = positionHistory[1];
						
						if(!spawnTested)
						{
							//if safe spawn position, test
							testSpawnObj.transform.position = positionHistory[1];



							// Reads the flag the test object set in an earlier frame, since it was
							// just moved this frame.
							if(TestSpawn.spawnNotSafe){
								
								tempPos = Checkpoint.newSpawn.position;
								positionHistory[1] = tempPos;
								
								spawnTested = true;

								testSpawnObj.transform.position = transform.position;
								audio.clip = reformSound;
								audio.volume = SoundPlayerCrash.sfxVolume;
								audio.loop = false;
								audio.Play();
								
							}else{
								
								tempPos = positionHistory[1];

								
							}
						
							
							if(!spawnTested && reformTimer == 0){
								audio.clip = reformSound;
								audio.volume = SoundPlayerCrash.sfxVolume;
								audio.loop = false;
								audio.Play();
							}
						}
						
						//Move Shards into position
						foreach(GameObject obj in shards){
							//Lerp position of shards into main body
							obj.collider.enabled = false;
							obj.rigidbody.isKinematic = true;
							
							obj.transform.position = Vector3.Lerp(obj.transform.position, positionHistory[1], Time.deltaTime * 5);
							obj.transform.rotation = Quaternion.Lerp(obj.transform.rotation, transform.rotation, Time.deltaTime * 5);
						}
						
						reformTimer += Time.deltaTime;
						// Reform finishes 1.6 s after the shatter began (0.8 dead plus 0.8
						// reform).
						if(reformTimer > 0.8f){
							//Re-enable the light
							ballLight.enabled = true;
							//Re-enable the model
							renderer.enabled = true;
							
							rigidbody.isKinematic = false;
							rigidbody.velocity = Vector3.zero;
							collider.enabled = true;

							shadow.enabled = true;
							//Turn off/reset shards
							foreach(GameObject obj in shards){
								obj.renderer.enabled = false;
							}

							spawnTested = false;
							lives--;

							reformTimer = 0;
							deadTimer = 0;
							
							marbleState = 1;

							smashStart = false;
						}
					}
				}
				
				if(deathType == 2){
					//Mover Falls
					//Switch off light
					shadow.enabled = false;
					ballLight.enabled = false;
					//test for safe position, generate random spawn if no go then slide mover to respawn position and restart
					//use dead timer
					deadTimer += Time.deltaTime;
					// Respawn after a fall finishes after 0.2 s plus 0.8 s; the ball stays visible
					// and is teleported at the end.
					if(deadTimer > 0.2f){
						if(!spawnTested)
						{
							testSpawnObj.transform.position = positionHistory[1];
							if(TestSpawn.spawnNotSafe){
								
								tempPos = Checkpoint.newSpawn.position;
								
								spawnTested = true;
								
								testSpawnObj.transform.position = transform.position;
								
							}else{
								
								tempPos = positionHistory[1];
							
							}
						}
						//Move Camera
						GameObject camControl = GameObject.FindGameObjectWithTag("CamControl");
						camControl.transform.position = Vector3.Lerp(camControl.transform.position, tempPos, Time.deltaTime * 4);
						
						
						reformTimer += Time.deltaTime;
						if(reformTimer > 0.8f){
							// Writing tempPos back keeps the safe slot pointing at where the ball
							// actually reappeared.
							positionHistory[1] = tempPos; 
							lastPosition = positionHistory[1];

							transform.position = positionHistory[1];
							//Re-enable the light
							ballLight.enabled = true;
							rigidbody.velocity = Vector3.zero;

							shadow.enabled = true;
							
							reformTimer = 0;
							testSpawnObj.transform.position = transform.position;
							spawnTested = false;
							deadTimer = 0;
							lives--;
							marbleState = 1;
						}
					}
				}
				
				break;
			}

		}

	}


	private void OnCollisionStay(Collision collision){
		// While the tube is in use, floor contact neither restores control nor resets the fall
		// height.
		if(collision.gameObject.tag == "Floor" && !Lvl5Tube.beingUsed){
			playerControl = true;
			lastPosition = transform.position;
		}
		if(collision.gameObject.tag == "Pipe"){
			playerControl = true;
			lastPosition = transform.position;
		}
	}
	private void OnCollisionExit(Collision collision){
		if(collision.gameObject.tag == "Floor" || collision.gameObject.tag == "Pipe"){
			playerControl = false;
			// During death, lastPosition holds the respawn point and must not be overwritten by
			// leaving the floor.
			if(marbleState != 3){
				lastPosition = transform.position;
			}
		}
	}

	private void OnCollisionEnter(Collision collision){
		MessageHandlerGUI MHGUI = GetComponent<MessageHandlerGUI>();
		if(collision.gameObject.tag == "Floor"){
			if(!Lvl5Tube.beingUsed){
				playerControl = true;
			}
			if(DirtAggregator.dirtChanged){
				DirtAggregator.dirtLevel += DirtAggregator.tempDirt;

				// Each landing with pending dirt tints the menu button redder and less green,
				// scaled by total dirt, so colour drifts further every time.
				menuButton.renderer.material.color = new Color(menuButton.renderer.material.color.r + 0.07f * DirtAggregator.dirtLevel, menuButton.renderer.material.color.g - 0.04f * DirtAggregator.dirtLevel, menuButton.renderer.material.color.b);
				DirtAggregator.dirtChanged = false;
				DirtAggregator.tempDirt = 0;
			}
			//choose state depending on fall
			//if under 1.5 then normal state
			if((lastPosition.y - transform.position.y) <= 1.5f){
				marbleState = 1;
			}
			//if over 1.5 and under 4 then dizzy state
			if((lastPosition.y - transform.position.y) > 1.5f){
				if((lastPosition.y - transform.position.y) <= 4){

					// Random.Range with ints returns 0 to 9, so the messages split 3/4/3.
					float randomNumber = Random.Range(0,10);
					
					if(randomNumber < 3){
						MHGUI.SendMessage("Gravitacularly discombobulated!", false);
					}
					if(randomNumber > 2 && randomNumber < 7){
						MHGUI.SendMessage("Need some direction", false);
					}
					if(randomNumber > 6){
						MHGUI.SendMessage("Dizzied!", false);
					}

					marbleState = 2;

				}
			}
			//if over 4 then squash
			if((lastPosition.y - transform.position.y) > 4){
				float randomNumber = Random.Range (0, 10);
				
				if (randomNumber < 3) {
					MHGUI.SendMessage("Gravitacularly segmentatized!", false);
				}
				if (randomNumber > 2 && randomNumber < 7) {
					MHGUI.SendMessage("After the bad news he was in pieces", false);
				}
				if (randomNumber > 6) {
					MHGUI.SendMessage("Wings are too small", false);
				}

				deathType = 1;

				marbleState = 3;
				// Slowed time makes the shatter play in slow motion until the respawn resets it.
				Time.timeScale = 0.4f;
				foreach(GameObject obj in shards){
					obj.rigidbody.isKinematic = false;
					// Explosion centred 3 units above the ball throws shards up and outward.
					obj.rigidbody.AddExplosionForce(6150, transform.position + new Vector3(0,3.0f,0), 5, 2);
				}
			}
		}

		if(collision.gameObject.tag == "Floobs"){
			//Kill the mover
			Time.timeScale = 0.4f;
			
			deathType = 1;
			
			marbleState = 3;
			playerControl = false;
			
			positionHistory[1] = Checkpoint.newSpawn.position;




			lastPosition = Checkpoint.newSpawn.position;
			
			foreach(GameObject obj in shards){
				obj.rigidbody.isKinematic = false;
				obj.rigidbody.AddExplosionForce(6150, collision.gameObject.transform.position, 5, 2);
			}

		}
		if(collision.gameObject.tag == "Pipe"){
			playerControl = true;
			lastPosition = transform.position;
			if(DirtAggregator.dirtChanged){
				DirtAggregator.dirtLevel += DirtAggregator.tempDirt;
				menuButton.renderer.material.color = new Color(menuButton.renderer.material.color.r + 0.07f * DirtAggregator.dirtLevel, menuButton.renderer.material.color.g - 0.04f * DirtAggregator.dirtLevel, menuButton.renderer.material.color.b);
				DirtAggregator.dirtChanged = false;
				DirtAggregator.tempDirt = 0;
			}
		}
		
		if(collision.gameObject.tag == "Platform"){
			playerControl = true;
		}

		//Stop Touching Marble AI
		if(collision.gameObject.tag == "EvilMarbles"){

			float randomNumber = Random.Range(0,10);

			if(randomNumber < 3){
				MHGUI.SendMessage("Shunned!", false);
			}
			if(randomNumber > 2 && randomNumber < 7){
				MHGUI.SendMessage("Disliked!", false);
			}
			if(randomNumber > 6){
				MHGUI.SendMessage("Doesn't want a hug!", false);
			}

			Vector3 forceVect;
			forceVect = collision.gameObject.transform.position - transform.position;
			forceVect.Normalize();
			rigidbody.AddForce (-1 * (forceVect * 18000), ForceMode.Force);

			collision.gameObject.rigidbody.AddForce (forceVect * 25000, ForceMode.Force);

			marbleState = 2;
		}

		//Stop touching Bird or die!
		if(collision.gameObject.tag == "EvilBird"){
			// A dizzy ball is killed by the bird; a normal one is only knocked away and made
			// dizzy.
			if(marbleState == 2){
				//Mover explodes into shards kills mover
				deathType = 1;

				marbleState = 3;
				playerControl = false;
				
				positionHistory[1] = Checkpoint.newSpawn.position;
				lastPosition = Checkpoint.newSpawn.position;
				
				Time.timeScale = 0.4f;
				foreach(GameObject obj in shards){
					obj.rigidbody.isKinematic = false;
					obj.rigidbody.AddExplosionForce(6150, collision.gameObject.transform.position, 5, 2);
				}
			}
			if(marbleState == 1){
				float randomNumber = Random.Range(0,10);
				
				if(randomNumber < 3){
					MHGUI.SendMessage("Shunned!", false);
				}
				if(randomNumber > 2 && randomNumber < 7){
					MHGUI.SendMessage("Disliked!", false);
				}
				if(randomNumber > 6){
					MHGUI.SendMessage("Doesn't want a hug!", false);
				}

				Vector3 forceVect;
				forceVect = collision.gameObject.transform.position - transform.position;
				forceVect.Normalize();
				rigidbody.AddForce (-1 * (forceVect * 18000), ForceMode.Force);
				marbleState = 2;
			}

		}
	}

	private void OnTriggerEnter(Collider collider){
		MessageHandlerGUI MHGUI = GetComponent<MessageHandlerGUI>();
		//Send Mover to spawn point fall
		if(collider.gameObject.tag == "DeathCollider"){
			float randomNumber = Random.Range(0,10);
			
			// Same 3/4/3 split over 0 to 9 as the collision messages.
			if(randomNumber < 3){
				MHGUI.SendMessage("There was no space for a parachute", false);
			}
			if(randomNumber > 2 && randomNumber < 7){
				MHGUI.SendMessage("Trying to look cool while plummeting", false);
			}
			if(randomNumber > 6){
				MHGUI.SendMessage("BRB Gone to explore the void", false);
			}

			marbleState = 3;
			deathType = 2;
		}
		//Kill Mover
		if(collider.gameObject.tag == "ExplodeCollider"){
			MHGUI.SendMessage("Hull integrity compromised", false);
			marbleState = 3;
			deathType = 1;
		}

		//kill mover and respawn regardless
		if(collider.gameObject.tag == "PitCollider"){
			MHGUI.SendMessage("Exploratory spelunking denied", false);
			marbleState = 3;
			deathType = 1;
			playerControl = false;
			
			// The pit always respawns at the checkpoint instead of the last safe floor spot.
			positionHistory[1] = Checkpoint.newSpawn.position;
			lastPosition = Checkpoint.newSpawn.position;
		}
	}
	private void OnTriggerStay(Collider collider){
		if(collider.gameObject.tag == "Floor"){
			// Inside the vacuum, floor contact must not replace the checkpoint height set below.
			if(!hoovered){
				lastPosition = transform.position;
			}
			playerControl = true;
		}
		if(collider.gameObject.tag == "HooverTrigger"){
			hoovered = true;
			// Forces any respawn while being sucked to the checkpoint.
			positionHistory[1] = Checkpoint.newSpawn.position;
			lastPosition = Checkpoint.newSpawn.position;
		}
	}
	private void OnTriggerExit(Collider collider){
		if(collider.gameObject.tag == "HooverTrigger"){
			hoovered = false;
		}
	}

	private void InitialiseWaypoints(){
		//initialise
		dizzy1 = transform.position;
		dizzy2 = transform.position;
		dizzy3 = transform.position;
		dizzy4 = transform.position;
		
		// Each waypoint lies dizzyRange plus up to 0.5 along one horizontal axis, e.g. 0.6 to 1.1.
		dizzy1 = new Vector3(transform.position.x + (dizzyRange + (Random.value/2)), transform.position.y, transform.position.z);
		dizzy2 = new Vector3(transform.position.x - (dizzyRange + (Random.value/2)), transform.position.y, transform.position.z);
		dizzy3 = new Vector3(transform.position.x , transform.position.y, transform.position.z + (dizzyRange + (Random.value/2)));
		dizzy4 = new Vector3(transform.position.x , transform.position.y, transform.position.z - (dizzyRange + (Random.value/2)));
	}
}
