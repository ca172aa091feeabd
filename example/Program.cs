// Plays the host for one level: builds in code the objects a level scene holds, reports the floor
// contact, taps to start, tilts the device and runs about two seconds of frames.
using System;
using System.Linq;
using UnityEngine;

// Empties the scene and sets the clock, input and random seed back, so the objects built below are
// the whole level.
Host.Reset();

GameObject floor = new GameObject( "Floor" ) { tag = "Floor" };
floor.AddComponent<BoxCollider>();
floor.transform.position = new Vector3( 0, -0.5f, 0 );
floor.transform.localScale = new Vector3( 20, 1, 20 );

GameObject marble = new GameObject( "Marble" ) { tag = "Player" };
// The sphere's radius of 0.5 scaled by 0.37 is 0.185, and the floor box, 1 high around y -0.5, has
// its top at 0, so the marble rests on it.
marble.transform.position = new Vector3( 0, 0.185f, 0 );
marble.transform.localScale = new Vector3( 0.37f, 0.37f, 0.37f );
marble.AddComponent<Rigidbody>();
marble.AddComponent<SphereCollider>();
marble.AddComponent<MeshRenderer>();
marble.AddComponent<AudioSource>();
marble.AddComponent<MessageHandlerGUI>();
DragShotMoverTilt mover = marble.AddComponent<DragShotMoverTilt>();
mover.useMouse = false;
mover.forceTypeToApply = ForceMode.Force;
mover.ballLight = new GameObject( "Ball Light" ).AddComponent<Light>();
mover.shadow = new GameObject( "Shadow" ).AddComponent<Projector>();
mover.testSpawnObj = new GameObject( "Spawn Tester" );
mover.testSpawnObj.AddComponent<TestSpawn>();
mover.menuButton = new GameObject( "Menu Button" );
mover.menuButton.AddComponent<MeshRenderer>();

GameObject shake = new GameObject( "Shake" );
GameObject cam = new GameObject( "Main Camera" ) { tag = "MainCamera" };
cam.AddComponent<Camera>();
// Pitched 45 degrees down, the camera at the offset of 6 up and 6 back looks straight at the
// marble.
cam.transform.rotation = Quaternion.Euler( 45, 0, 0 );
CameraTargetActual follow = cam.AddComponent<CameraTargetActual>();
follow.cameraTarget = marble.transform;
follow.shake = shake.transform;
follow.offset = new Vector3( 0, 6, -6 );
cam.transform.position = marble.transform.position + follow.offset;

new GameObject( "Camera Control" ) { tag = "CamControl" };

GameObject start = new GameObject( "Start Checkpoint" );
start.AddComponent<BoxCollider>();
start.AddComponent<MessageHandlerGUI>();
Checkpoint checkpoint = start.AddComponent<Checkpoint>();
checkpoint.spawn = new GameObject( "Start Spawn" ).transform;
checkpoint.touchMessage = "Off you go";

new GameObject( "Game GUI" ).AddComponent<GameGUI>();

float delta = 0.02f;
Action report = () => Console.WriteLine( "{0,5:F2} s  marble {1}  screen: {2}", Time.time, marble.transform.position,
    string.Join( " | ", Host.screen.Select( shown => shown.Item2 ) ) );

Host.Frame( delta );
report();
// Host.Frame sends no contact messages, so the landing and the entry into the start checkpoint are
// sent here by hand, after the first frame has run each Start.
marble.SendMessage( "OnCollisionEnter", new Collision( floor.collider ) );
start.SendMessage( "OnTriggerEnter", marble.collider );
for( int frame = 1; frame <= 10; frame++ )
    Host.Frame( delta );
report();

Console.WriteLine( "tap, then tilt" );
// GameGUI takes the tilt at the tap as level, so (0, 0, -1) here reads as flat and the later x of
// 0.05 as a slight tilt.
Host.Tilt( new Vector3( 0, 0, -1 ) );
Host.Tap();
Host.Frame( delta );
Host.Tilt( new Vector3( 0.05f, 0, -1 ) );
// Two more seconds, reported every tenth frame: 0.44 s, 0.64 s, up to 2.24 s.
for( int frame = 1; frame <= 100; frame++ )
{
    Host.Frame( delta );
    if( frame % 10 == 0 )
        report();
}
