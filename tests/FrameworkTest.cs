/*
 * Tests the framework pieces under the game one at a time. The first test taps Start in a running
 * game and checks the HUD. The others drive singletons directly: timers and messages advance only
 * through explicit Update calls, the object pool is spawned from and given back to, the matrix
 * helpers turn a heading into a rotation, and the table loaders are pointed at a missing resource.
 * The timer and pool tests destroy their manager at the end so later tests start empty.
 */
using System.Collections.Generic;
using JALMEDEX;
using JALMEDEX.MathFunc;
using UnityEngine;
using Xunit;

public class FrameworkTest : GameTest
{
    [Fact]
    public void StartShowsTheHudWhenTheMainMenuAnimationEnds( )
    {
        StartGame( );
        Assert.Null( GameObject.Find( "WndHud/Hud" ) );
        Tap( "Button_Start" );
        // No Wait or Frame call follows the tap, yet the main menu object is already inactive and
        // WndHud/Hud is found, so the tap itself has to finish the switch.
        Assert.False( Window< WndHud >.Instance.att_main_obj.activeSelf );
        Assert.NotNull( GameObject.Find( "WndHud/Hud" ) );
    }

    [Fact]
    public void OneShotTimersFireOnceAndLoopsUntilTheirCount( )
    {
        List< string > fired = new List< string >( );
        TimerManager timers = Singleton< TimerManager >.Instance;
        // A one-shot timer passes its trailing arguments to the callback, so args[ 0 ] here is 7.
        timers.AddTimer( 1.0f, false, 0, args => fired.Add( "once" + args[ 0 ] ), 7 );
        timers.AddTimer( 0.5f, true, 2, args => fired.Add( "loop" ) );
        timers.AddTimer( 0.5f, true, 0, args => fired.Add( "ever" ) );
        for( int i = 0; i < 4; i++ )
        {
            timers.Update( 0.5f );
        }
        // Four ticks of 0.5 s. Tick 1 fires loop and ever. Tick 2 fires once7 (the 1.0 s
        // one-shot), then loop and ever. The loop with count 2 is then spent, so ticks 3 and 4
        // fire only ever, whose count 0 means it keeps repeating.
        Assert.Equal( new[ ] { "loop", "ever", "once7", "loop", "ever", "ever", "ever" }, fired );
        timers.Destroy( );
    }

    [Fact]
    public void PostedMessagesArriveOnTheNextUpdateOnly( )
    {
        List< string > got = new List< string >( );
        System.Action< Message > handler = msg => got.Add( msg.Name );
        MsgManager.Instance.Register( "MSG_Test", handler );
        MsgManager.Instance.PostMessage( new Message( "MSG_Test" ) );
        Assert.Empty( got );
        MsgManager.Instance.Update( 0.1f );
        // A single delivery after two updates means PostMessage only queues the message and the
        // second Update does not deliver it again.
        MsgManager.Instance.Update( 0.1f );
        Assert.Single( got );
        MsgManager.Instance.Unregister( "MSG_Test", handler );
        // Once the handler is unregistered, a new post followed by an update leaves got at one
        // entry.
        MsgManager.Instance.PostMessage( new Message( "MSG_Test" ) );
        MsgManager.Instance.Update( 0.1f );
        Assert.Single( got );
    }

    [Fact]
    public void AnUnspawnedObjectIsReusedByTheNextSpawn( )
    {
        ObjectPool pool = ObjectPoolManager.Instance.GetPool( "Fx/Go" );
        GameObject go = pool.Spawn( );
        pool.Unspawn( go );
        Assert.False( go.activeSelf );
        // The given-back object is handed out again and reactivated. The spawn after it, made
        // while that object is out, must be a different object.
        Assert.Same( go, pool.Spawn( ) );
        Assert.True( go.activeSelf );
        Assert.NotSame( go, pool.Spawn( ) );
        // An unknown resource path gives a pool whose Spawn returns null rather than throwing.
        Assert.Null( ObjectPoolManager.Instance.GetPool( "Fx/Nope" ).Spawn( ) );
        ObjectPoolManager.Instance.Destroy( );
    }

    [Fact]
    public void TheHeadingMatrixTurnsUpOntoTheHeading( )
    {
        foreach( Vector3 heading in new[ ] { Vector3.up, Vector3.right, new Vector3( -1, -1, 0 ).normalized, Vector3.down } )
        {
            Vector3 x = Vector3.Cross( Vector3.back, heading ).normalized;
            // The matrix columns are x, heading and forward, so the rotation must map up onto
            // heading and right onto x. For heading up, x = back × up = (0,0,-1) × (0,1,0) =
            // (1,0,0). Vector3.down is a 180° turn, where the matrix trace is -1 and w is zero.
            Quaternion rot = MathBase.MatrixToQuaternion( MathBase.BuildMatrix4x4( x, heading, Vector3.forward, Vector3.zero ) );
            Assert.True( ( rot * Vector3.up - heading ).magnitude < 1e-4f, heading + " -> " + rot * Vector3.up );
            Assert.True( ( rot * Vector3.right - x ).magnitude < 1e-4f, heading + " side -> " + rot * Vector3.right );
        }
    }

    [Fact]
    public void AMissingTableLogsAWarningAndLoadsNothing( )
    {
        int rows = 0;
        // Neither row callback may run for a missing table, so rows stays 0.
        PropertyManager.Instance.Load< LevelProperty >( "GameData/Nope", lp => rows++ );
        NumericalManager.Instance.Load< ShopNumerical >( "GameData/Numerical/NOPE", sn => rows++ );
        Assert.Equal( 0, rows );
        // The warning text is compared exactly, so any change to its wording breaks these checks.
        Assert.Contains( "Warning: the GameData/Nope of resource is not exist!!!", mLog );
        Assert.Contains( "Warning: the GameData/Numerical/NOPE of resource is not exist!!!", mLog );
    }
}
