using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests
{
    static GameObject Player( Vector3 at )
    {
        GameObject player = Level.Body( Level.Make( "Marble", "Player", at ) );
        player.layer = 8;
        return player;
    }

    /// <summary>
    /// The look and jump sounds are separate new clips, so the assertions can tell them apart by
    /// reference in Host.Played. The reset point is made at the walker's start position.
    /// </summary>
    static EvilTubeMover Walker( Vector3 at, GameObject player )
    {
        GameObject walker = Level.Make( "Tube Walker", "Floobs", at );
        walker.AddComponent<Animation>();
        walker.AddComponent<AudioSource>();
        EvilTubeMover mover = walker.AddComponent<EvilTubeMover>();
        mover.resetPoint = Level.Make( "Walker Start", "Untagged", at ).transform;
        mover.shadow = Level.Make( "Walker Shadow" ).transform;
        mover.goodMarble = player;
        mover.tubeSpeed = 1;
        mover.jumpHeight = 1;
        mover.lookSound = new AudioClip();
        mover.jumpSound = new AudioClip();
        return mover;
    }

    [Fact]
    public void ATubeWalkerStepsTileByTileOnFloorAroundWallsAndStopsToLook()
    {
        Level.Reset();
        // The floor is centred at y -0.5 and is 5 wide in x and z, so its top is at 0 and whole
        // tiles run from -2 to 2. The wall at x 1 fills x 0.5 to 1.5 above the floor, so the
        // walker may never stand at (1, 0.05, 0).
        Level.Box( "Tiles", new Vector3( 0, -0.5f, 0 ), new Vector3( 5, 1, 5 ) );
        Level.Box( "Wall", new Vector3( 1, 0.5f, 0 ), Vector3.one );
        // The player at x 30 is far off the floor.
        EvilTubeMover walker = Walker( new Vector3( 0, 0.05f, 0 ), Player( new Vector3( 30, 0.185f, 0 ) ) );
        // The walker is moved to (9, 0.05, 9) but last starts at the reset point. After the first
        // frame, the range checks below only pass if the walker is back on the floor, and any
        // first move must be exactly one unit from the reset point.
        walker.transform.position = new Vector3( 9, 0.05f, 9 );
        Vector3 last = walker.resetPoint.position;
        int steps = 0;
        for( int i = 0; i < 1500; i++ )
        {
            Host.Frame( Level.Step );
            Vector3 now = walker.transform.position;
            if( now != last )
            {
                steps++;
                // Each change of position must be a single one-unit tile step, to four decimal
                // places.
                Assert.Equal( 1, Vector3.Distance( now, last ), 4 );
            }
            Assert.InRange( now.x, -2, 2 );
            Assert.InRange( now.z, -2, 2 );
            Assert.NotEqual( new Vector3( 1, 0.05f, 0 ), now );
            last = now;
        }
        // More than 10 steps in 1500 frames shows it kept walking, and the look sound shows it
        // stopped to look at least once.
        Assert.True( steps > 10 );
        Assert.Contains( walker.lookSound, Host.Played( walker.audio ) );
    }

    [Fact]
    public void ATubeWalkerJumpsAtAPlayerItSeesOnItsLevelAndLands()
    {
        Level.Reset();
        // This floor runs from x -4.5 to 4.5 at z 0, so both the walker at x 0 and the player at x
        // 3 stand on it.
        Level.Box( "Tiles", new Vector3( 0, -0.5f, 0 ), new Vector3( 9, 1, 1 ) );
        GameObject player = Player( new Vector3( 30, 0.185f, 0 ) );
        GameObject sightSwitch = Level.Make( "Sight Switch" );
        sightSwitch.AddComponent<TurnOffFloobSight>();
        EvilTubeMover walker = Walker( new Vector3( 0, 0.05f, 0 ), player );
        Host.Frame( Level.Step );
        Level.Send( sightSwitch, "OnTriggerEnter", player );
        // The player is put three tiles ahead of the walker, on its level.
        player.transform.position = new Vector3( 3, 0.185f, 0 );
        Level.Run( 0.3f );
        Assert.DoesNotContain( walker.jumpSound, Host.Played( walker.audio ) );

        // The blocker's 0.2 width covers x 1.9 to 2.1, between the walker and the player. It is on
        // layer 25 so that a layer mask can pick it out.
        GameObject blocker = Level.Box( "Floob Blocker", new Vector3( 2, 0.5f, 0 ), new Vector3( 0.2f, 1, 1 ) );
        blocker.layer = 25;
        Level.Send( sightSwitch, "OnTriggerEnter", player );
        Level.Run( 0.3f );
        Assert.DoesNotContain( walker.jumpSound, Host.Played( walker.audio ) );

        // An inactive object drops out of FindObjectsOfType, so no linecast can meet the blocker
        // after this.
        blocker.active = false;
        Level.Run( 0.5f );
        // Half a second after the view clears, the walker is expected to be in mid-jump, above y
        // 0.3.
        Assert.True( walker.transform.position.y > 0.3f );
        Level.Run( 0.7f );
        // It lands exactly on the player's tile, x 3, at its own standing height of 0.05.
        Assert.Equal( new Vector3( 3, 0.05f, 0 ), walker.transform.position );
        Assert.True( walker.animation.IsPlaying( "Land" ) );
        Assert.Contains( walker.jumpSound, Host.Played( walker.audio ) );
    }

    [Fact]
    public void ATubeWalkerThatJumpsWhereThereIsNoFloorFallsAndStops()
    {
        Level.Reset();
        // The start tile covers x -0.5 to 0.5 and the far tile x 2.8 to 3.2. The player at x 2.1
        // is over the gap, so a jump towards it ends where there is no floor.
        Level.Box( "Tile", new Vector3( 0, -0.5f, 0 ), Vector3.one );
        Level.Box( "Far Tile", new Vector3( 3, -0.5f, 0 ), new Vector3( 0.4f, 1, 1 ) );
        EvilTubeMover walker = Walker( new Vector3( 0, 0.05f, 0 ), Player( new Vector3( 2.1f, 0.185f, 0 ) ) );
        Level.Run( 4 );
        Assert.False( walker.enabled );
        // seeingPlayer is static, so the test also checks that the falling walker clears it for
        // every walker.
        Assert.False( EvilTubeMover.seeingPlayer );
        Assert.True( walker.transform.position.y < -1 );
    }

    [Fact]
    public void BirdsFlyAfterTheOffsetFastPast14UnitsAndLoopBackWithACallEachPass()
    {
        Level.Reset();
        GameObject prefab = Level.Make( "Bird", "EvilBird" );
        prefab.AddComponent<Animation>();
        prefab.AddComponent<EvilBird>();
        // The prefab is inactive, so it never shows up in the tag search; only the active copies
        // the mover makes are counted.
        prefab.active = false;
        GameObject flock = Level.Make( "Flock", "Untagged", new Vector3( 0, 10, 0 ) );
        flock.AddComponent<AudioSource>();
        EvilBirdMover mover = flock.AddComponent<EvilBirdMover>();
        mover.birdPrefab = prefab;
        mover.flyDistance = 30;
        mover.timeOffsetGeneral = 1;
        mover.birdCall = new AudioClip();
        // With a time offset of 1 s, no bird exists after 0.9 s. The next 0.12 s passes the 1 s
        // mark.
        Level.Run( 0.9f );
        Assert.Empty( GameObject.FindGameObjectsWithTag( "EvilBird" ) );
        Level.Run( 0.12f );

        bool fly = false, fast = false;
        int returns = 0;
        float lastX = 0;
        for( int i = 0; i < 300; i++ )
        {
            Host.Frame( Level.Step );
            GameObject[] birds = GameObject.FindGameObjectsWithTag( "EvilBird" );
            Assert.Equal( 2, birds.Length );
            float x = birds[0].transform.position.x;
            // Birds fly from x 0 towards -30, the fly distance. 0.1 plus a small epsilon allows
            // for the last frame's overshoot.
            Assert.True( x >= -30.1f - 0.001f && x <= 0 );
            fly |= x > -14 && x < 0 && birds[0].animation.IsPlaying( "fly" );
            fast |= x < -14 && birds[0].animation.IsPlaying( "flyfast" );
            // A pass ends when x snaps back to exactly 0 from somewhere else.
            if( x == 0 && lastX != 0 )
                returns++;
            lastX = x;
        }
        Assert.True( fly && fast && returns >= 2 );
        // One bird call is expected for the first pass and one for each return, in order. Two
        // returns give three calls.
        Assert.Equal( Enumerable.Repeat( mover.birdCall, returns + 1 ), Host.Played( flock.audio ) );
    }

    [Fact]
    public void AllPistonsFireAtStartThenARowOrDiagonalWithItsSound()
    {
        Level.Reset();
        CylinderBlocker blocker = Level.Make( "Pistons" ).AddComponent<CylinderBlocker>();
        // Index 0 stays empty so that pistons[i] matches the component's field cyl + i, set
        // through reflection.
        Animation[] pistons = new Animation[13];
        for( int i = 1; i <= 12; i++ )
        {
            pistons[i] = Level.Make( "Piston " + i ).AddComponent<Animation>();
            typeof( CylinderBlocker ).GetField( "cyl" + i ).SetValue( blocker, pistons[i].gameObject );
        }
        blocker.pistonSoundArea = Level.Make( "Piston Sound" );
        AudioSource sound = blocker.pistonSoundArea.AddComponent<AudioSource>();
        Host.Frame( Level.Step );
        Assert.All( pistons.Skip( 1 ), p => Assert.True( p.IsPlaying( "Fire" ) ) );

        // The twelve pistons are read as four rows of three. Allowed volleys are a row (1-2-3,
        // 4-5-6, 7-8-9, 10-11-12) or a diagonal across two adjacent rows (3-5-7, 1-5-9, 6-8-10,
        // 4-8-12).
        int[][] lines = { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 3, 5, 7 }, new[] { 1, 5, 9 }, new[] { 7, 8, 9 }, new[] { 6, 8, 10 }, new[] { 4, 8, 12 }, new[] { 10, 11, 12 } };
        for( int fired = 0; fired < 3; )
        {
            Host.Frame( Level.Step );
            if( Host.Played( sound ).Count > fired )
            {
                fired++;
                // A piston counts as just fired if its Fire clip is playing and under 0.1 s in.
                // The set found must match one line exactly, in ascending order.
                int[] firing = Enumerable.Range( 1, 12 ).Where( i => pistons[i].IsPlaying( "Fire" ) && pistons[i]["Fire"].time < 0.1f ).ToArray();
                Assert.Contains( lines, line => line.SequenceEqual( firing ) );
            }
            // If three volleys have not come within 15 s of game time, the loop ends in a failure
            // rather than spinning forever.
            Assert.True( Time.time < 15 );
        }
    }

    [Fact]
    public void TwoHammersStartAtOnceTheOtherTwoAfterFourSeconds()
    {
        Level.Reset();
        HammerControl control = Level.Make( "Hammers" ).AddComponent<HammerControl>();
        Animation[] hammers = Enumerable.Range( 1, 4 ).Select( i => Level.Make( "Hammer " + i ).AddComponent<Animation>() ).ToArray();
        control.hammer1 = hammers[0].gameObject;
        control.hammer2 = hammers[1].gameObject;
        control.hammer3 = hammers[2].gameObject;
        control.hammer4 = hammers[3].gameObject;
        Host.Frame( Level.Step );
        // On the first frame only hammers 1 and 2 play.
        Assert.Equal( new[] { true, true, false, false }, hammers.Select( h => h.IsPlaying( "Hammer" ) ) );
        // At 3.9 s the third hammer is still idle. One more 0.1 s brings both late hammers in at 4
        // s.
        Level.Run( 3.9f );
        Assert.False( hammers[2].IsPlaying( "Hammer" ) );
        Level.Run( 0.1f );
        Assert.True( hammers[2].IsPlaying( "Hammer" ) && hammers[3].IsPlaying( "Hammer" ) );
    }

    [Fact]
    public void TheHooverRisesForThePlayerSucksOnceUpAndSinksWhenItLeaves()
    {
        Level.Reset();
        GameObject hoover = Level.Make( "Hoover", "Untagged", new Vector3( 3, 2, 4 ) );
        Animation clips = hoover.AddComponent<Animation>();
        GameObject trigger = Level.Make( "Hoover Trigger" );
        trigger.AddComponent<HooverTrigger>().hoover = hoover;
        GameObject suck = Level.Make( "Hoover Suck" );
        suck.AddComponent<HooverSuckTrigger>().hooverPosition = hoover.transform;
        GameObject player = Player( new Vector3( 0, 0.185f, 0 ) );
        Host.Frame( Level.Step );
        Assert.True( clips.IsPlaying( "Down" ) );

        Level.Send( trigger, "OnTriggerEnter", player );
        Level.Send( trigger, "OnTriggerStay", player );
        Assert.True( clips.IsPlaying( "Up" ) );
        Level.Run( 1.1f );
        Level.Send( trigger, "OnTriggerStay", player );
        Assert.True( clips.IsPlaying( "Hoover" ) );
        Level.Send( suck, "OnTriggerStay", player );
        // The hoover at (3, 2, 4) lies (3, 4) from the player in x and z. That is the unit
        // direction (0.6, 0, 0.8) with y dropped, times 200 times one step, added once by the suck
        // trigger.
        Assert.Equal( new Vector3( 0.6f, 0, 0.8f ) * 200 * Level.Step, player.rigidbody.velocity );
        Level.Send( trigger, "OnTriggerExit", player );
        Assert.True( clips.IsPlaying( "Down" ) );
    }

    [Fact]
    public void TheLauncherHoldsThePlayerTiltsUpWithItsSoundAndEasesBack()
    {
        Level.Reset();
        GameObject launcher = Level.Make( "Launcher" );
        AudioSource sound = launcher.AddComponent<AudioSource>();
        LauncherControl control = launcher.AddComponent<LauncherControl>();
        control.launchSeat = Level.Make( "Seat", "Untagged", new Vector3( 0, 1, 0 ) ).transform;
        control.player1 = Player( new Vector3( 0.5f, 0.185f, 0.3f ) ).transform;
        control.player1.rigidbody.velocity = new Vector3( 1, 0, 0 );
        control.launchSpeed = 1;
        control.maxLaunchAngle = 30;
        control.launchSound = new AudioClip();
        // During the first 0.38 s the player is held at the seat with control off, and the
        // launcher has neither tilted nor played its sound.
        Level.Run( 0.38f );
        Assert.Equal( control.launchSeat.position, control.player1.position );
        Assert.False( DragShotMoverTilt.playerControl );
        Assert.Equal( Quaternion.identity.eulerAngles, launcher.transform.rotation.eulerAngles );
        Assert.Empty( Host.Played( sound ) );

        Level.Run( 0.3f );
        // 0.3 s later the launcher is part way up: between 10 degrees and the 30-degree maximum
        // around z, with its sound played.
        Assert.InRange( launcher.transform.rotation.eulerAngles.z, 10, 30 );
        Assert.Contains( control.launchSound, Host.Played( sound ) );
        Level.Run( 0.4f );
        // After another 0.4 s it is held at the 30-degree maximum, within one degree.
        Assert.InRange( launcher.transform.rotation.eulerAngles.z, 29, 31 );
        Level.Run( 6.1f );
        // After 6.1 s more, the launcher's up vector is within 0.01 of world up, so it has eased
        // back upright.
        Assert.InRange( Vector3.Distance( launcher.transform.rotation * Vector3.up, Vector3.up ), 0, 0.01f );
    }

    [Fact]
    public void OnTheBridgeGravityIsOffThePlaneStandsUprightAndAPushCarriesTheMarble()
    {
        Level level = new Level();
        level.Begin();
        GameObject bridge = Level.Make( "Bridge" );
        Lvl5Bridge control = bridge.AddComponent<Lvl5Bridge>();
        control.player = level.marble;
        control.shadow = Level.Make( "Bridge Shadow" ).transform;
        Host.Frame( Level.Step );
        Level.Send( bridge, "OnTriggerEnter", level.marble );
        Host.Frame( Level.Step );
        Assert.False( level.marble.rigidbody.useGravity );
        Assert.Equal( 0.5f, DragShotMoverTilt.forceMult );
        Assert.Equal( new Vector3( 0, 0, -1 ), DragShotMoverTilt.dragPlaneNormal );
        // One frame on the bridge gives the marble a z velocity of 55 times the step.
        Assert.Equal( new Vector3( 0, 0, 55 * Level.Step ), level.marble.rigidbody.velocity );

        Level.Send( bridge, "OnTriggerExit", level.marble );
        Host.Frame( Level.Step );
        Assert.True( level.marble.rigidbody.useGravity );
        Assert.Equal( 1, DragShotMoverTilt.forceMult );
        Assert.Equal( new Vector3( 0, 1, 0 ), DragShotMoverTilt.dragPlaneNormal );
    }

    [Fact]
    public void TheTubeCarriesTheHiddenMarbleAlongItsPathAndRestoresIt()
    {
        Level.Reset();
        GameObject marble = Player( Vector3.zero );
        marble.AddComponent<TrailRenderer>();
        Lvl5Tube tube = Level.Make( "Tube" ).AddComponent<Lvl5Tube>();
        tube.playerMarble = marble;
        tube.shadow = Level.Make( "Shadow" );
        Projector shadow = tube.shadow.AddComponent<Projector>();
        for( int i = 1; i <= 10; i++ )
            typeof( Lvl5Tube ).GetField( "path" + i ).SetValue( tube, Level.Make( "Path " + i, "Untagged", new Vector3( i * 2, i == 10 ? 5 : 0, 0 ) ).transform );
        Host.Frame( Level.Step );
        Level.Send( tube.gameObject, "OnTriggerEnter", marble );
        Assert.False( marble.collider.enabled );
        Assert.True( marble.rigidbody.isKinematic );
        Level.Run( 0.5f );
        Assert.False( marble.renderer.enabled || marble.GetComponent<TrailRenderer>().enabled || shadow.enabled );

        float farthest = 0;
        while( Lvl5Tube.beingUsed )
        {
            Host.Frame( Level.Step );
            // Clamping x between the farthest point so far and 100 keeps a running maximum of how
            // far along the marble got.
            farthest = Mathf.Clamp( marble.transform.position.x, farthest, 100 );
        }
        // Time since the reset runs past 2.4 s by the time the tube frees the marble.
        Assert.InRange( Time.time, 2.4f, 2.5f );
        Assert.True( farthest > 14 );
        Assert.True( marble.renderer.enabled && marble.GetComponent<TrailRenderer>().enabled && shadow.enabled && marble.collider.enabled );
        Assert.False( marble.rigidbody.isKinematic );
        Assert.Equal( new Vector3( 0.37f, 0.37f, 0.37f ), marble.transform.localScale );
    }

    [Fact]
    public void TheLevelFourCylinderTurnsATenthOfADegreeAFrame()
    {
        Level.Reset();
        GameObject cylinder = Level.Make( "Cylinder" );
        cylinder.AddComponent<Lvl4CylRotate>();
        Level.Run( 2 );
        // 10 degrees at a tenth of a degree per frame means the test expects 100 frames in 2 s of
        // Level.Run.
        Assert.Equal( 10, cylinder.transform.rotation.eulerAngles.z, 3 );
    }

    [Fact]
    public void ReachingTheFinishEndsTheLevelTurnsItRedAndEasesTheMarbleToRest()
    {
        Level level = new Level();
        GameObject finish = Level.Make( "Finish" );
        finish.AddComponent<MeshRenderer>();
        RestartLevel restart = finish.AddComponent<RestartLevel>();
        restart.playerMarble = level.marble.transform;
        restart.red = new Texture();
        level.Begin();
        level.marble.rigidbody.velocity = new Vector3( 0, 0, 5 );
        Level.Send( finish, "OnTriggerEnter", level.marble );
        // forwardTime is read after the finish trigger and before the second Begin, and must stay
        // unchanged through the next second.
        float time = MessageHandlerGUI.forwardTime;
        // The tilt would push the marble. It must still come to rest, under 0.01 speed, because
        // the level is finished.
        Host.Tilt( new Vector3( 0.3f, 0, 0 ) );
        level.Begin();
        Level.Run( 1 );
        Assert.True( RestartLevel.levelFinished );
        Assert.False( DragShotMoverTilt.levelStarted );
        Assert.Same( restart.red, finish.renderer.material.mainTexture );
        Assert.Equal( time, MessageHandlerGUI.forwardTime );
        Assert.InRange( level.marble.rigidbody.velocity.magnitude, 0, 0.01f );
    }

    [Fact]
    public void CrashSoundsPlayForTheirTagAndLoopsStopWhenTheContactEnds()
    {
        Level.Reset();
        GameObject floor = Level.Box( "Floor", Vector3.zero, Vector3.one );
        GameObject wall = Level.Make( "Wall", "Wall" );
        wall.AddComponent<BoxCollider>();
        AudioClip clip = new AudioClip();
        SoundPlayerCrash[] players = new SoundPlayerCrash[2];
        for( int i = 0; i < 2; i++ )
        {
            GameObject go = Level.Make( "Crash " + i );
            go.AddComponent<AudioSource>();
            players[i] = go.AddComponent<SoundPlayerCrash>();
            players[i].collided = floor;
            players[i].sound = clip;
            players[i].looping = i == 1;
        }
        // A collision with the wall, which is not the configured object, plays nothing.
        Level.Send( players[0].gameObject, "OnCollisionEnter", wall );
        Assert.Empty( Host.Played( players[0].audio ) );
        Level.Send( players[0].gameObject, "OnCollisionEnter", Level.Box( "Other Floor", Vector3.zero, Vector3.one ) );
        Level.Send( players[0].gameObject, "OnTriggerEnter", floor );
        // The collision with the second floor box and the trigger with the floor each play the
        // clip once, two plays in all.
        Assert.Equal( new[] { clip, clip }, Host.Played( players[0].audio ) );
        Assert.False( players[0].audio.isPlaying );

        Level.Send( players[1].gameObject, "OnCollisionEnter", floor );
        // The looping player keeps its clip going, with loop set, until the contact with the floor
        // ends.
        Assert.True( players[1].audio.isPlaying && players[1].audio.loop );
        Level.Send( players[1].gameObject, "OnCollisionExit", floor );
        Assert.False( players[1].audio.isPlaying );

        GameObject fall = Level.Make( "Fall" );
        fall.AddComponent<AudioSource>();
        fall.AddComponent<SoundPlayerFallCrash>();
        Level.Send( fall, "OnCollisionEnter", wall );
        Assert.True( fall.audio.isPlaying );
    }

    [Fact]
    public void ADizzyWaypointRollsATargetFromOneToFourAtStartAndOnEachEntry()
    {
        Level.Reset();
        GameObject waypoint = Level.Make( "Waypoint" );
        waypoint.AddComponent<DizzyWaypoint>();
        Host.Frame( Level.Step );
        // The value rolled at start comes first, then one value for each of 20 entries by a fresh
        // player. All 21 must lie in 1 to 4, and all four values must appear.
        int[] rolled = new[] { DizzyWaypoint.targetDizzyWaypoint }.Concat( Enumerable.Range( 0, 20 ).Select( i =>
        {
            Level.Send( waypoint, "OnTriggerEnter", Player( Vector3.zero ) );
            return DizzyWaypoint.targetDizzyWaypoint;
        } ) ).ToArray();
        Assert.All( rolled, n => Assert.InRange( n, 1, 4 ) );
        Assert.Equal( 4, rolled.Distinct().Count() );
    }
}
