/*
 * Builds a small playable scene for the game's tests and drives it through Host. The constructor
 * first clears the static state the game's classes share. It then creates the floor, marble,
 * camera, start checkpoint and GUI, runs one frame and delivers the floor contact and start
 * trigger by hand. Tests then call Begin, step time with Run, fake falls with Land and contacts
 * with Send, and read the displayed text through Shown. Because that static state outlives a test,
 * the assembly attribute turns off parallel test runs.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// A level as its scene joins the game's classes: floor, marble, camera, start checkpoint and GUI.
class Level
{
    /// <summary>
    /// Fixed frame length in seconds; Run turns durations into a count of frames of this length, so
    /// 0.2 s is 10 frames.
    /// </summary>
    public const float Step = 0.02f;

    public readonly GameObject floor, marble, cam, spawn, camControl, menuButton, testSpawn;
    public readonly DragShotMoverTilt mover;
    public readonly GameObject[] shards;

    /// <summary>
    /// Optional shards are stacked on the marble's start point; vibration stores VibLevel before
    /// any game component is created.
    /// </summary>
    public Level( int shardCount = 0, bool vibration = false )
    {
        Reset();
        if( vibration )
            PlayerPrefs.SetInt( "VibLevel", 1 );
        floor = Box( "Floor", new Vector3( 0, -0.5f, 0 ), new Vector3( 20, 1, 20 ) );
        shards = Enumerable.Range( 0, shardCount ).Select( i => Body( Make( "Shard", "Shard", new Vector3( 0, 0.185f, 0 ) ) ) ).ToArray();

        marble = Body( Make( "Marble", "Player", new Vector3( 0, 0.185f, 0 ) ) );
        marble.layer = 8;
        marble.transform.localScale = new Vector3( 0.37f, 0.37f, 0.37f );
        marble.AddComponent<AudioSource>();
        marble.AddComponent<MessageHandlerGUI>();
        mover = marble.AddComponent<DragShotMoverTilt>();
        mover.useMouse = false;
        mover.ballLight = Make( "Ball Light" ).AddComponent<Light>();
        mover.shadow = Make( "Shadow" ).AddComponent<Projector>();
        testSpawn = mover.testSpawnObj = Make( "Spawn Tester" );
        testSpawn.AddComponent<TestSpawn>();
        menuButton = mover.menuButton = Make( "Menu Button" );
        menuButton.AddComponent<MeshRenderer>();

        cam = Make( "Main Camera", "MainCamera", new Vector3( 0, 6.185f, -6 ) );
        cam.AddComponent<Camera>();
        cam.transform.rotation = Quaternion.Euler( 45, 0, 0 );
        CameraTargetActual follow = cam.AddComponent<CameraTargetActual>();
        follow.cameraTarget = marble.transform;
        follow.shake = Make( "Shake" ).transform;
        // Matches the camera's starting placement: (0, 6.185, -6) minus the marble's (0, 0.185, 0)
        // is (0, 6, -6).
        follow.offset = new Vector3( 0, 6, -6 );
        camControl = Make( "Camera Control", "CamControl" );

        GameObject start = Make( "Start Checkpoint" );
        start.AddComponent<MessageHandlerGUI>();
        Checkpoint checkpoint = start.AddComponent<Checkpoint>();
        checkpoint.touchMessage = "";
        // The start spawn at (5, 0.185, 5) is away from the marble's origin, so tests can tell a
        // checkpoint respawn from a return to where the marble stood.
        checkpoint.spawn = ( spawn = Make( "Start Spawn", "Untagged", new Vector3( 5, 0.185f, 5 ) ) ).transform;
        Make( "Game GUI" ).AddComponent<GameGUI>();

        // One frame runs before the physics messages, so the new components get a frame before the
        // contacts arrive.
        Host.Frame( Step );
        Send( marble, "OnCollisionEnter", floor );
        // The marble touching the start checkpoint makes the start spawn the current respawn,
        // which CourseTests checks through Checkpoint.newSpawn.
        Send( start, "OnTriggerEnter", marble );
    }

    // Taps with the device as it is held now, which starts the level.
    public void Begin()
    {
        Host.Tap();
        Host.Frame( Step );
    }

    // The marble leaves the floor a drop above where it stands and lands again.
    public void Land( float drop )
    {
        // Raising the marble before the exit and lowering it before the enter gives the game a
        // fall of exactly drop, and the marble ends where it began.
        marble.transform.position += new Vector3( 0, drop, 0 );
        Send( marble, "OnCollisionExit", floor );
        marble.transform.position -= new Vector3( 0, drop, 0 );
        Send( marble, "OnCollisionEnter", floor );
    }

    /// <summary>
    /// Puts the game's static fields back to start-of-level values; the private messageEnd can only
    /// be set through reflection, as a float.
    /// </summary>
    public static void Reset()
    {
        Host.Reset();
        DragShotMoverTilt.levelStarted = false;
        DragShotMoverTilt.playerControl = true;
        DragShotMoverTilt.marbleState = 1;
        DragShotMoverTilt.deathType = 0;
        DragShotMoverTilt.forceMult = 1;
        DragShotMoverTilt.dragPlaneNormal = new Vector3( 0, 1, 0 );
        RestartLevel.levelFinished = false;
        Lvl5Tube.beingUsed = false;
        Lvl5Bridge.onBridge = false;
        TestSpawn.spawnNotSafe = false;
        Checkpoint.newSpawn = null;
        DirtAggregator.dirtChanged = false;
        DirtAggregator.tempDirt = DirtAggregator.dirtLevel = 0;
        EvilTubeMover.seeingPlayer = false;
        Settings.comChoice = Settings.vibChoice = 1;
        Settings.messageToneSet = null;
        MessageHandlerGUI.forwardTime = MessageHandlerGUI.halfwayTime = 0;
        typeof( MessageHandlerGUI ).GetField( "messageEnd", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, 0f );
        GameGUI.tiltOffSetX = GameGUI.tiltOffSetY = 0;
        StopCameraOrbit.cameraStop = false;
    }

    public static GameObject Make( string name, string tag = "Untagged", Vector3 position = default( Vector3 ) )
    {
        GameObject go = new GameObject( name ) { tag = tag };
        go.transform.position = position;
        return go;
    }

    // A floor-tagged box.
    public static GameObject Box( string name, Vector3 centre, Vector3 size )
    {
        GameObject box = Make( name, "Floor", centre );
        box.AddComponent<BoxCollider>();
        box.transform.localScale = size;
        return box;
    }

    public static GameObject Body( GameObject go )
    {
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    // A physics message from the host: collisions carry a Collision, triggers the other collider.
    public static void Send( GameObject target, string message, GameObject other )
    {
        // The cast to object gives both branches of the conditional one type.
        target.SendMessage( message, message.StartsWith( "OnCollision" ) ? (object)new Collision( other.collider ) : other.collider );
    }

    public static void Run( float seconds )
    {
        // Frames = ceil(seconds / Step - 0.001): 0.2 s gives 10 frames even if the float division
        // lands slightly above 10, and 1 s gives 50.
        for( int i = 0; i < Mathf.CeilToInt( seconds / Step - 0.001f ); i++ )
            Host.Frame( Step );
    }

    public static string[] Shown()
    {
        // Returns the text part (Item2) of each entry Host has on screen, in its order.
        return Host.screen.Select( s => s.Item2 ).ToArray();
    }
}
