/*
 * Steers an enemy marble with physics forces. When it can see goodMarble it is pushed relative to
 * it; otherwise it roams among four random waypoints set around where it last lost sight. Forces
 * are applied only while DragShotMoverTilt.levelStarted is set and floor collisions have set
 * evilControl. Update rerolls the target waypoint at random intervals, and FixedUpdate turns that
 * choice into a force each physics step. Entering a DeathCollider trigger disables the component.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class EvilMarbleMover : MonoBehaviour {

    /// <summary>
    /// Sets the sign of the applied force: toward pushes the marble at its target, and away
    /// multiplies the force by −1 to push it off.
    /// </summary>
    public enum SnapDir
    {
        toward,
        away
    }

    public Transform resetPoint;
    public Transform goodMarble;

    public float magBase = 2.0f;
    public float magMultiplier = 5.0f;
    public float roamRange;

    /// <summary>
    /// Defaults to away, so unless changed, the marble is driven from the player and from its
    /// waypoints.
    /// </summary>
    public SnapDir snapDirection = SnapDir.away;
    public ForceMode forceTypeToApply = ForceMode.Impulse;

    Vector3 positionOffset;

    public bool overrideVelocity = true;

    /// <summary>
    /// directionCounter counts up to maxDirectionTime. Because both start at zero, the first Update
    /// picks a waypoint at once.
    /// </summary>
    private float directionCounter = 0.0f;
    private float maxDirectionTime = 0.0f;

    private float tempOffset;

    /// <summary>
    /// Indexes 1–4 into wayPoint1–4. Any other value matches no case in FixedUpdate, which then
    /// keeps the previous currentWaypoint.
    /// </summary>
    private int targetWaypoint = 1;

    Vector3 wayPoint1;
    Vector3 wayPoint2;
    Vector3 wayPoint3;
    Vector3 wayPoint4;

    Vector3 currentWaypoint;

    Vector3 forceVector;

    public int visionDistance = 12;

    Vector3 seenPlayerVec;

    bool seenPlayer = false;
    bool seenMemorised = false;

    /// <summary>
    /// Mask for the sight line: a hit on any layer in it counts as the view being blocked.
    /// </summary>
    LayerMask playerLayer = 31;

    private float dragDistance;

    /// <summary>
    /// True while touching an object tagged Floor; the collision callbacks below set and clear it.
    /// </summary>
    private bool evilControl;

    void Start()
    {
        InitialiseWaypoints();
    }

    void FixedUpdate()
    {
        if (DragShotMoverTilt.levelStarted)
        {

            // see if we can see the player
            seenPlayerVec = goodMarble.transform.position - this.transform.position;
            // Beyond visionDistance, seenPlayer is not updated and keeps its last value.
            if (seenPlayerVec.magnitude < visionDistance)
            {
                if (!Physics.Linecast(this.transform.position, goodMarble.transform.position, playerLayer))
                {
                    seenPlayer = true;
                }
                else
                {
                    seenPlayer = false;
                }
            }

            // if on a floor, do stuff
            if (evilControl)
            {

                // if we see the player 
                if (seenPlayer)
                {


                    // The force grows with distance up to magBase and is then scaled by
                    // magMultiplier. With magBase 2 and magMultiplier 5, a player 10 units away
                    // gives a force of 10, and one 1 unit away gives 5.
                    dragDistance = Mathf.Clamp((goodMarble.transform.position - this.transform.position).magnitude, 0.0f, magBase);

                    forceVector = (goodMarble.transform.position - this.transform.position);
                    forceVector.Normalize();
                    forceVector *= dragDistance * magMultiplier;

                    // Remembers the sighting, so the waypoints are re-centred on this spot once
                    // the player is lost.
                    seenMemorised = true;

                }

                // if we don't see the player
                else
                {
                    // initialise waypoints if seen player
                    if (seenMemorised)
                    {
                        InitialiseWaypoints();
                        seenMemorised = false;
                    }

                    // set current waypoint
                    switch (targetWaypoint)
                    {
                        case 1:
                            currentWaypoint = wayPoint1;
                            break;
                        case 2:
                            currentWaypoint = wayPoint2;
                            break;
                        case 3:
                            currentWaypoint = wayPoint3;
                            break;
                        case 4:
                            currentWaypoint = wayPoint4;
                            break;
                    }

                    // Roaming caps the distance at half of magBase, so with the defaults the force
                    // tops out at 5 instead of 10.
                    dragDistance = Mathf.Clamp((currentWaypoint - this.transform.position).magnitude, 0.0f, magBase / 2.0f);

                    forceVector = (currentWaypoint - this.transform.position);
                    forceVector.Normalize();
                    forceVector *= dragDistance * magMultiplier;
                }

                int forceMultiplier = 1;
                if (snapDirection == SnapDir.away)
                {
                    forceMultiplier = -1;
                }

                // Applied every physics step while on a floor. With the default Impulse mode, each
                // step adds a fresh velocity change.
                rigidbody.AddForce(forceMultiplier * forceVector, forceTypeToApply);

            }
        }
        else
        {

        }
    }

    void Update()
    {
        directionCounter += Time.deltaTime;
        if (directionCounter >= maxDirectionTime)
        {
            directionCounter = 0.0f;
            maxDirectionTime = Random.value * 2.0f;
            // Random.value includes both 0 and 1, so this yields 1 to 4, and 0 only when the draw
            // is exactly 0.
            targetWaypoint = Mathf.CeilToInt(Random.value * 4.0f);


            // if the target waypoint is off an edge, reassign
            if (targetWaypoint == 1 && !Physics.Linecast(this.transform.position, this.transform.position + new Vector3(4, -1, 0)))
            {
                // The line cast aims 4 units out along the waypoint's axis and 1 unit down. If it
                // hits nothing, there is no ground ahead, so the pick is redrawn once. A redrawn
                // value is tested only by the checks that follow in this sequence.
                targetWaypoint = Mathf.CeilToInt(Random.value * 4.0f);
            }

            if (targetWaypoint == 2 && !Physics.Linecast(this.transform.position, this.transform.position + new Vector3(-4, -1, 0)))
            {
                targetWaypoint = Mathf.CeilToInt(Random.value * 4.0f);
            }

            if (targetWaypoint == 3 && !Physics.Linecast(this.transform.position, this.transform.position + new Vector3(0, -1, 4)))
            {
                targetWaypoint = Mathf.CeilToInt(Random.value * 4.0f);
            }

            if (targetWaypoint == 4 && !Physics.Linecast(this.transform.position, this.transform.position + new Vector3(0, -1, -4)))
            {
                targetWaypoint = Mathf.CeilToInt(Random.value * 4.0f);
            }




        }


    }

    /// <summary>
    /// Position where the marble last left a floor, recorded in OnCollisionExit.
    /// </summary>
    Vector3 lastPosition;

    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "Floor")
        {
            evilControl = true;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Floor")
        {
            evilControl = true;

            if (lastPosition.y - this.transform.position.y > 4.0f)
            {

            }

        }
    }

    /// <summary>
    /// Leaving a floor stops all steering forces until the next floor contact sets evilControl
    /// again.
    /// </summary>
    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Floor")
        {
            lastPosition = this.transform.position;
            evilControl = false;
        }
    }

    /// <summary>
    /// Disabling the component stops Update and FixedUpdate, so the marble gets no further steering
    /// force.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "DeathCollider")
        {
            this.enabled = false;
        }
    }

    /// <summary>
    /// Places the four waypoints on the ±x and ±z axes around the current position.
    /// </summary>
    void InitialiseWaypoints()
    {
        wayPoint1 = this.transform.position;
        wayPoint2 = this.transform.position;
        wayPoint3 = this.transform.position;
        wayPoint4 = this.transform.position;

        // Each waypoint sits roamRange plus a random 0 to 0.5 from the marble. At the origin, with
        // roamRange 3 and a draw of 0.4, wayPoint1 is (3.2, 0, 0).
        wayPoint1 = new Vector3(this.transform.position.x + (roamRange + (Random.value / 2)), this.transform.position.y, this.transform.position.z);
        wayPoint2 = new Vector3(this.transform.position.x - (roamRange + (Random.value / 2)), this.transform.position.y, this.transform.position.z);
        wayPoint3 = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + (roamRange + (Random.value / 2)));
        wayPoint4 = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - (roamRange + (Random.value / 2)));
    }
}
