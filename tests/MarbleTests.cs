using System.Linq;
using UnityEngine;
using Xunit;

public class MarbleTests
{
    [Fact]
    public void NothingMovesBeforeTheTapAfterItTiltRollsTheMarble()
    {
        Level level = new Level();
        Host.Tilt( new Vector3( 0.3f, -0.2f, -1 ) );
        Level.Run( 0.2f );
        Assert.Equal( new Vector3( 0, 0.185f, 0 ), level.marble.transform.position );
        Assert.Equal( 0, MessageHandlerGUI.forwardTime );

        level.Begin();
        Assert.True( DragShotMoverTilt.levelStarted );
        Level.Run( 0.2f );
        Assert.Equal( new Vector3( 0, 0.185f, 0 ), level.marble.transform.position );
        Host.Tilt( new Vector3( 0.35f, -0.2f, -1 ) );
        Level.Run( 0.2f );
        Assert.True( level.marble.transform.position.z < -0.1f );
        Assert.Equal( 0, level.marble.transform.position.x, 3 );
        Assert.Equal( 0.42f, MessageHandlerGUI.forwardTime, 3 );
    }

    [Fact]
    public void TheMouseAimsOnlyWithUseMouseAndTheDeadZonePushesNothing()
    {
        Level level = new Level();
        level.Begin();
        Host.Tilt( new Vector3( 0.005f, 0, 0 ) );
        Level.Run( 0.1f );
        Assert.Equal( Vector3.zero, level.marble.rigidbody.velocity );

        level.mover.useMouse = true;
        level.mover.snapDirection = DragShotMoverTilt.SnapDir.toward;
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
        Assert.Contains( Level.Shown().Single(), new[] { "Gravitacularly discombobulated!", "Need some direction", "Dizzied!" } );
        Assert.NotEqual( Vector3.zero, level.marble.rigidbody.velocity );
        Assert.Contains( level.mover.dizzySound, Host.Played( level.marble.audio ) );
        float dizzy = Time.time;
        while( DragShotMoverTilt.marbleState == 2 && Time.time < 5 )
            Host.Frame( Level.Step );
        Assert.InRange( Time.time - dizzy, 1.5f, 3.5f );
    }

    [Fact]
    public void CommentaryOffSilencesTheGameButNotTheOptions()
    {
        Level level = new Level();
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
        level.Begin();
        GameObject floob = Level.Body( Level.Make( "Floob", "Floobs", new Vector3( 1, 0.185f, 0 ) ) );
        Level.Send( level.marble, "OnCollisionEnter", floob );
        Host.Frame( Level.Step );
        Assert.False( level.marble.renderer.enabled );
        Assert.All( level.shards, s => Assert.True( s.renderer.enabled && s.transform.position != new Vector3( 0, 0.185f, 0 ) ) );
        Level.Run( 3 );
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
        Level level = new Level();
        level.Begin();
        Level.Run( 0.2f );
        level.marble.transform.position = new Vector3( 50, 0.185f, 0 );
        if( floobAtSpot )
            Level.Send( level.testSpawn, "OnTriggerEnter", Level.Body( Level.Make( "Floob", "Floobs" ) ) );
        GameObject trigger = Level.Make( hazard, hazard );
        trigger.AddComponent<BoxCollider>();
        if( hazard == "HooverTrigger" )
        {
            Level.Send( level.marble, "OnTriggerStay", trigger );
            trigger.tag = "ExplodeCollider";
        }
        Level.Send( level.marble, "OnTriggerEnter", trigger );
        Level.Run( 2 );
        Assert.Equal( atCheckpoint ? level.spawn.transform.position : new Vector3( 0, 0.185f, 0 ), level.marble.transform.position );
        Assert.Equal( 2, DragShotMoverTilt.lives );
    }

    [Fact]
    public void BirdsAndEvilMarblesKnockTheMarbleDizzyAndABirdKillsADizzyOne()
    {
        Level level = new Level();
        GameObject evil = Level.Body( Level.Make( "Evil", "EvilMarbles", new Vector3( 1, 0.185f, 0 ) ) );
        Level.Send( level.marble, "OnCollisionEnter", evil );
        Assert.Equal( 2, DragShotMoverTilt.marbleState );
        Assert.True( level.marble.rigidbody.velocity.x < 0 && evil.rigidbody.velocity.x > 0 );

        DragShotMoverTilt.marbleState = 1;
        GameObject bird = Level.Body( Level.Make( "Bird", "EvilBird", new Vector3( 0, 0.185f, 1 ) ) );
        Level.Send( level.marble, "OnCollisionEnter", bird );
        Assert.Equal( 2, DragShotMoverTilt.marbleState );
        Assert.True( level.marble.rigidbody.velocity.z < 0 );
        Level.Send( level.marble, "OnCollisionEnter", bird );
        Assert.Equal( 3, DragShotMoverTilt.marbleState );
    }
}
