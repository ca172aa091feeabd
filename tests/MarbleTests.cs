/*
 * Exercises marble and course behaviour end to end through Level scenes. Most tests build a fresh
 * Level, which resets the shared statics. They then feed it tilts, taps, pointer positions and
 * hand-sent collision or trigger messages and step fixed frames. The assertions check positions,
 * velocities, static game state, shown text, played sounds and vibrations. MarbleTests covers
 * movement, landing states, damage and respawning; CourseTests covers checkpoints, dirt, cameras
 * and the evil marble.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MarbleTests
{
    [Fact]
    public void NothingMovesBeforeTheTapAfterItTiltRollsTheMarble()
    {
        Level level = new Level();
        // Before the tap the tilt is ignored: after 0.2 s the marble is exactly at its start and
        // the forward timer has not run.
        Host.Tilt( new Vector3( 0.3f, -0.2f, -1 ) );
        Level.Run( 0.2f );
        Assert.Equal( new Vector3( 0, 0.185f, 0 ), level.marble.transform.position );
        Assert.Equal( 0, MessageHandlerGUI.forwardTime );

        level.Begin();
        Assert.True( DragShotMoverTilt.levelStarted );
        Level.Run( 0.2f );
        Assert.Equal( new Vector3( 0, 0.185f, 0 ), level.marble.transform.position );
        // The tilt held at the tap does not move the marble; changing x from 0.3 to 0.35 rolls it
        // toward negative z with x unchanged.
        Host.Tilt( new Vector3( 0.35f, -0.2f, -1 ) );
        Level.Run( 0.2f );
        Assert.True( level.marble.transform.position.z < -0.1f );
        Assert.Equal( 0, level.marble.transform.position.x, 3 );
        // The timer counts from the tap's frame: 0.02 + 0.2 + 0.2 = 0.42 s.
        Assert.Equal( 0.42f, MessageHandlerGUI.forwardTime, 3 );
    }

    [Fact]
    public void TheMouseAimsOnlyWithUseMouseAndTheDeadZonePushesNothing()
    {
        Level level = new Level();
        level.Begin();
        // A tilt this small leaves the velocity exactly zero.
        Host.Tilt( new Vector3( 0.005f, 0, 0 ) );
        Level.Run( 0.1f );
        Assert.Equal( Vector3.zero, level.marble.rigidbody.velocity );

        level.mover.useMouse = true;
        level.mover.snapDirection = DragShotMoverTilt.SnapDir.toward;
        // With useMouse on and snapping toward the pointer, pointing at screen (400, 400) gives a
        // positive z push and no x within one frame.
        Host.Point( new Vector3( 400, 400, 0 ) );
        Host.Frame( Level.Step );
        Assert.True( level.marble.rigidbody.velocity.z > 1 );
        Assert.Equal( 0, level.marble.rigidbody.velocity.x, 3 );
    }

    [Theory]
    [InlineData( 1.5f, 1 )]
    [InlineData( 4f, 2 )]
    [InlineData( 4.5f, 3 )]
    public void ADropUpTo1_5IsNormalUpTo4DizzyAndMoreShatters( float drop, int state )
    {
        // Rows pin the bounds: a drop of 1.5 stays normal (1), 4 is dizzy (2) and 4.5 shatters
        // (3), which also sets Time.timeScale to 0.4.
        Level level = new Level();
        level.Land( drop );
        Assert.Equal( state, DragShotMoverTilt.marbleState );
        Assert.Equal( state == 3 ? 0.4f : 1, Time.timeScale );
    }

    [Fact]
    public void ADizzyMarbleWandersAndRecovers()
    {
        Level level = new Level();
        level.mover.dizzySound = new AudioClip();
        level.Begin();
        level.Land( 3 );
        Host.Frame( Level.Step );
        // Exactly one line is shown, any of these three, and the marble drifts without any tilt.
        Assert.Contains( Level.Shown().Single(), new[] { "Gravitacularly discombobulated!", "Need some direction", "Dizzied!" } );
        Assert.NotEqual( Vector3.zero, level.marble.rigidbody.velocity );
        Assert.Contains( level.mover.dizzySound, Host.Played( level.marble.audio ) );
        float dizzy = Time.time;
        // Polls until the state leaves dizzy, capped at 5 s of game time so a marble that never
        // recovers fails the range check instead of looping forever.
        while( DragShotMoverTilt.marbleState == 2 && Time.time < 5 )
            Host.Frame( Level.Step );
        Assert.InRange( Time.time - dizzy, 1.5f, 3.5f );
    }

    [Fact]
    public void CommentaryOffSilencesTheGameButNotTheOptions()
    {
        Level level = new Level();
        // With commentary off the dizzy landing shows only "Marblin...", while a message sent with
        // a second argument of true still appears.
        Settings.comChoice = 0;
        level.Land( 3 );
        Host.Frame( Level.Step );
        Assert.Equal( 2, DragShotMoverTilt.marbleState );
        Assert.Equal( new[] { "Marblin..." }, Level.Shown() );
        level.marble.GetComponent<MessageHandlerGUI>().SendMessage( "Settings saved", true );
        Host.Frame( Level.Step );
        Assert.Equal( new[] { "Settings saved" }, Level.Shown() );
    }

    [Fact]
    public void AFloobShattersTheMarbleWhichReformsAtTheCheckpoint()
    {
        Level level = new Level( 3 );
        Vector3 spot = new Vector3( 9, 0.185f, 9 );
        level.marble.transform.position = spot;
        foreach( GameObject shard in level.shards )
            shard.transform.position = spot;
        level.Begin();
        GameObject floob = Level.Body( Level.Make( "Floob", "Floobs", spot + Vector3.right ) );
        Level.Send( level.marble, "OnCollisionEnter", floob );
        Host.Frame( Level.Step );
        Assert.False( level.marble.renderer.enabled );
        // On the hit the marble is hidden and every shard is shown and has moved below x = 9, away
        // from the floob one unit toward +x.
        Assert.All( level.shards, s => Assert.True( s.renderer.enabled && s.transform.position.x < spot.x ) );
        Level.Run( 3 );
        // Within 3 s the marble reforms, visible, at the start spawn (5, 0.185, 5) in the normal
        // state.
        Assert.Equal( level.spawn.transform.position, level.marble.transform.position );
        Assert.True( level.marble.renderer.enabled );
        Assert.Equal( 1, DragShotMoverTilt.marbleState );
        Assert.Equal( 2, DragShotMoverTilt.lives );
    }

    [Theory]
    [InlineData( "DeathCollider", false, false )]
    [InlineData( "DeathCollider", true, true )]
    [InlineData( "ExplodeCollider", false, false )]
    [InlineData( "ExplodeCollider", true, true )]
    [InlineData( "PitCollider", false, true )]
    [InlineData( "HooverTrigger", false, true )]
    public void TheMarbleComesBackAtItsLastSafeSpotUnlessAFloobIsThere( string hazard, bool floobAtSpot, bool atCheckpoint )
    {
        // Death and explode colliders return the marble to the origin unless a floob was reported
        // there; pits and the hoover send it to the start spawn. Only DeathCollider plays no
        // reform sound.
        Level level = new Level();
        level.mover.reformSound = new AudioClip();
        level.Begin();
        // The marble spends 0.2 s at the origin before being moved to x = 50, and the origin is
        // where the false rows expect it back.
        Level.Run( 0.2f );
        level.marble.transform.position = new Vector3( 50, 0.185f, 0 );
        if( floobAtSpot )
            Level.Send( level.testSpawn, "OnTriggerEnter", Level.Body( Level.Make( "Floob", "Floobs" ) ) );
        GameObject trigger = Level.Make( hazard, hazard );
        trigger.AddComponent<BoxCollider>();
        if( hazard == "HooverTrigger" )
        {
            // The hoover is first felt through OnTriggerStay under its own tag, then retagged so
            // the following OnTriggerEnter arrives as an explode collider.
            Level.Send( level.marble, "OnTriggerStay", trigger );
            trigger.tag = "ExplodeCollider";
        }
        Level.Send( level.marble, "OnTriggerEnter", trigger );
        Level.Run( 2 );
        Assert.Equal( atCheckpoint ? level.spawn.transform.position : new Vector3( 0, 0.185f, 0 ), level.marble.transform.position );
        Assert.Equal( 2, DragShotMoverTilt.lives );
        Assert.Equal( hazard == "DeathCollider" ? 0 : 1, Host.Played( level.marble.audio ).Count( c => c == level.mover.reformSound ) );
    }

    [Fact]
    public void BirdsAndEvilMarblesKnockTheMarbleDizzyAndABirdKillsADizzyOne()
    {
        Level level = new Level();
        GameObject evil = Level.Body( Level.Make( "Evil", "EvilMarbles", new Vector3( 1, 0.185f, 0 ) ) );
        // No frame runs, so the knock-back is set while the message is handled: the marble goes
        // toward -x and the evil marble toward +x.
        Level.Send( level.marble, "OnCollisionEnter", evil );
        Assert.Equal( 2, DragShotMoverTilt.marbleState );
        Assert.True( level.marble.rigidbody.velocity.x < 0 && evil.rigidbody.velocity.x > 0 );

        // State is set back to normal by hand so the bird's first hit starts from state 1; a
        // second hit while dizzy shatters (3).
        DragShotMoverTilt.marbleState = 1;
        GameObject bird = Level.Body( Level.Make( "Bird", "EvilBird", new Vector3( 0, 0.185f, 1 ) ) );
        Level.Send( level.marble, "OnCollisionEnter", bird );
        Assert.Equal( 2, DragShotMoverTilt.marbleState );
        Assert.True( level.marble.rigidbody.velocity.z < 0 );
        Level.Send( level.marble, "OnCollisionEnter", bird );
        Assert.Equal( 3, DragShotMoverTilt.marbleState );
    }
}

public class CourseTests
{
    [Fact]
    public void APlayerTouchMovesTheRespawnShowsTheMessageRecordsTheHalfwayTimeAndSwitchesOff()
    {
        Level level = new Level();
        level.Begin();
        // Runs 1 s after the tap so the halfway time has a known value: 0.02 + 1 = 1.02 s.
        Level.Run( 1 );
        GameObject halfway = Level.Make( "Halfway" );
        halfway.AddComponent<MessageHandlerGUI>();
        Checkpoint checkpoint = halfway.AddComponent<Checkpoint>();
        checkpoint.spawn = Level.Make( "Halfway Spawn" ).transform;
        checkpoint.touchMessage = "Halfway there";
        checkpoint.isHalfway = true;
        // A non-player body entering is ignored: the checkpoint stays active and the respawn is
        // still the start spawn.
        Level.Send( halfway, "OnTriggerEnter", Level.Body( Level.Make( "Evil", "EvilMarbles" ) ) );
        Assert.True( halfway.active );
        Assert.Same( level.spawn.transform, Checkpoint.newSpawn );

        // The marble's touch moves the respawn, records the halfway time and deactivates the
        // checkpoint at once; its message shows on the next frame and is gone within 3 s.
        Level.Send( halfway, "OnTriggerEnter", level.marble );
        Assert.Same( checkpoint.spawn, Checkpoint.newSpawn );
        Assert.Equal( 1.02f, MessageHandlerGUI.halfwayTime, 3 );
        Assert.False( halfway.active );
        Host.Frame( Level.Step );
        Assert.Equal( new[] { "Halfway there" }, Level.Shown() );
        Level.Run( 3 );
        Assert.Empty( Level.Shown() );
    }

    [Fact]
    public void DirtTintsTheMenuButtonOnTheNextLandingUnlessTheMarbleDiesFirst()
    {
        Level level = new Level();
        level.Begin();
        GameObject patch = Level.Make( "Dirt" );
        patch.AddComponent<DirtAggregator>();
        // Entering dirt alone leaves the menu button untinted; the next landing applies the tint,
        // red above 1 and green below 1.
        Level.Send( patch, "OnTriggerEnter", level.marble );
        Assert.Equal( Color.white.r, level.menuButton.renderer.material.color.r );
        level.Land( 0.5f );
        Color tint = level.menuButton.renderer.material.color;
        Assert.True( tint.r > 1 && tint.g < 1 );

        Level.Send( patch, "OnTriggerEnter", level.marble );
        GameObject pipe = Level.Make( "Pipe", "Pipe" );
        pipe.AddComponent<BoxCollider>();
        Level.Send( level.marble, "OnCollisionEnter", pipe );
        Assert.Equal( 2, DirtAggregator.dirtLevel );
        tint = level.menuButton.renderer.material.color;

        Level.Send( patch, "OnTriggerEnter", level.marble );
        GameObject spikes = Level.Make( "Spikes", "ExplodeCollider" );
        spikes.AddComponent<BoxCollider>();
        // The third patch is followed by a death on an explode collider, so the later landing
        // changes neither the red tint nor dirtLevel.
        Level.Send( level.marble, "OnTriggerEnter", spikes );
        Host.Frame( Level.Step );
        level.Land( 0.5f );
        Assert.Equal( tint.r, level.menuButton.renderer.material.color.r );
        Assert.Equal( 2, DirtAggregator.dirtLevel );
    }

    [Theory]
    [InlineData( true )]
    [InlineData( false )]
    public void TheFollowCameraShakesWhileTheMarbleIsDizzyAndVibratesOnlyWhenVibrationIsOn( bool vibration )
    {
        Level level = new Level( 0, vibration );
        Transform shake = level.cam.GetComponent<CameraTargetActual>().shake;
        level.Begin();
        level.Land( 3 );
        Level.Run( 0.1f );
        // While dizzy the shake is offset within ±0.4 on x and the camera stays within 0.8 of the
        // marble on x; vibrations happen only with VibLevel stored.
        Assert.NotEqual( Vector3.zero, shake.position );
        Assert.InRange( shake.position.x, -0.4f, 0.4f );
        Assert.InRange( level.cam.transform.position.x - level.marble.transform.position.x, -0.8f, 0.8f );
        Assert.Equal( vibration, Host.vibrations > 0 );
        Level.Run( 5 );
        Assert.Equal( 1, DragShotMoverTilt.marbleState );
        Assert.Equal( Vector3.zero, shake.position );
        // After recovery the shake is back at zero; with the marble stopped, one second brings the
        // camera to the marble plus (0, 6, -6) within 0.01.
        level.marble.rigidbody.velocity = Vector3.zero;
        Level.Run( 1 );
        Assert.InRange( Vector3.Distance( level.marble.transform.position + new Vector3( 0, 6, -6 ), level.cam.transform.position ), 0, 0.01f );
    }

    [Fact]
    public void TheOtherCamerasFollowDescendHoldAndLendThemselvesToLines()
    {
        Level.Reset();
        GameObject target = Level.Make( "Target", "Untagged", new Vector3( 1, 2, 3 ) );
        target.AddComponent<BoxCollider>();
        target.transform.rotation = Quaternion.Euler( 10, 40, 20 );
        CameraTarget follow = Level.Make( "Follower" ).AddComponent<CameraTarget>();
        follow.cameraTarget = target.transform;
        follow.offset = new Vector3( 0, 5, -5 );
        follow.lockRotationY = true;
        CameraTarget heightOnly = Level.Make( "Height Follower", "Untagged", new Vector3( 4, 0, 4 ) ).AddComponent<CameraTarget>();
        heightOnly.cameraTarget = target.transform;
        heightOnly.offset = new Vector3( 1, 5, -5 );
        heightOnly.lockY = true;
        MoveIntro intro = Level.Make( "Intro" ).AddComponent<MoveIntro>();
        intro.cam = Level.Make( "Intro Camera" ).transform;
        intro.camStartPos = Level.Make( "Intro Start", "Untagged", new Vector3( 0, 54.35f, 0 ) ).transform;
        GameObject orbit = Level.Make( "Orbit" );
        orbit.AddComponent<StopCameraOrbit>();
        Camera lineCamera = Level.Make( "Line Camera" ).AddComponent<Camera>();
        lineCamera.gameObject.AddComponent<VectorCam>();

        Host.Frame( Level.Step );
        // Follower: (1, 2, 3) + (0, 5, -5) = (1, 7, -2), and with lockRotationY it takes only the
        // target's 40° yaw, not its 10° and 20°.
        Assert.Equal( new Vector3( 1, 7, -2 ), follow.transform.position );
        Assert.Equal( new Vector3( 0, 40, 0 ), follow.transform.rotation.eulerAngles );
        Assert.Equal( CameraClearFlags.Depth, lineCamera.clearFlags );
        Assert.Same( lineCamera, Vector.lineCamera );
        Level.Send( orbit, "OnCollisionStay", target );
        Assert.True( StopCameraOrbit.cameraStop );
        Level.Send( orbit, "OnCollisionExit", target );
        Assert.False( StopCameraOrbit.cameraStop );
        // The intro camera drops 0.2 from 54.35 in the first 0.02 s frame and after 10 s is about
        // 20 lower, between 34.35 and 34.6.
        Assert.Equal( 54.15f, intro.cam.position.y, 3 );
        Level.Run( 10 );
        Assert.InRange( intro.cam.position.y, 34.35f, 34.6f );
        // The height follower keeps its own x and z (4, 4) and takes y = 2 + 5 = 7; the offset's x
        // and z are not applied.
        Assert.Equal( new Vector3( 4, 7, 4 ), heightOnly.transform.position );
    }

    [Fact]
    public void AnEvilMarbleRoamsUntilItSeesThePlayerThenChasesAndStopsInTheVoid()
    {
        Level level = new Level();
        level.Begin();
        GameObject evil = Level.Body( Level.Make( "Evil", "EvilMarbles", new Vector3( 0, 0.185f, -5 ) ) );
        EvilMarbleMover mover = evil.AddComponent<EvilMarbleMover>();
        mover.goodMarble = level.marble.transform;
        mover.snapDirection = EvilMarbleMover.SnapDir.toward;
        // The 10-wide wall at z = -2.5 blocks the line from the evil marble (z = -5) to the player
        // (z = 0), so it roams: speed above 0 and at most 5, along one axis.
        GameObject wall = Level.Make( "Wall", "Untagged", new Vector3( 0, 0.5f, -2.5f ) );
        wall.AddComponent<BoxCollider>().size = new Vector3( 10, 1, 1 );
        Level.Send( evil, "OnCollisionEnter", level.floor );
        Host.Frame( Level.Step );
        Vector3 roam = evil.rigidbody.velocity;
        Assert.True( roam.magnitude > 0 && roam.magnitude <= 5 && ( roam.x == 0 || roam.z == 0 ) );

        wall.active = false;
        evil.rigidbody.velocity = Vector3.zero;
        Vector3 toPlayer = ( level.marble.transform.position - evil.transform.position ).normalized;
        // With the wall gone, one frame sets the velocity to exactly 10 along the direction to the
        // player, here (0, 0, 1).
        Host.Frame( Level.Step );
        Assert.Equal( toPlayer * 10, evil.rigidbody.velocity );

        GameObject chasm = Level.Make( "Chasm", "DeathCollider" );
        chasm.AddComponent<BoxCollider>();
        // After a death collider is entered, the velocity zeroed by hand stays zero through the
        // next frame.
        Level.Send( evil, "OnTriggerEnter", chasm );
        evil.rigidbody.velocity = Vector3.zero;
        Host.Frame( Level.Step );
        Assert.Equal( Vector3.zero, evil.rigidbody.velocity );
    }
}
