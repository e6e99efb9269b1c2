/*
 * Tests for Unity UI and debug components, run on a GameTest harness. Each test builds
 * GameObjects, sets their fields directly or through reflection, advances time with Engine.Frame
 * or mHost.Frame, and then checks what the components produced. StartGame is called only by tests
 * that read LevelManager sprites or the main camera.
 */
using System.Linq;
using System.Reflection;
using JALMEDEX;
using PelmeRix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTest : GameTest
{
    /// <summary>
    /// Every frame that doesn't need its own delta advances by the host's standard frame time.
    /// </summary>
    const float Tick = Host.FrameTime;

    [Fact]
    public void TheLogViewAddsAColouredRowPerLogAndTrimsTheOldest( )
    {
        GameObject view = new GameObject( "LogView" );
        // The view stays inactive while its fields are wired, so the component's activation
        // callbacks run only once every reference is set.
        view.SetActive( false );
        LogScrollView log = view.AddComponent< LogScrollView >( );
        log.m_logScrollView = view.AddComponent< ScrollRect >( );
        // Rect gives a 40-high viewport and a 50-high content area, with rows using a size-10
        // font.
        log.m_viewportRectTran = Rect( "Viewport", view.transform, 40 );
        log.m_contentRectTran = Rect( "Content", log.m_viewportRectTran, 50 );
        log.m_logTextTemp = Rect( "Row", log.m_contentRectTran, 0 ).gameObject.AddComponent< Text >( );
        log.m_logTextTemp.fontSize = 10;
        log.m_clearBtn = view.AddComponent< Button >( );
        view.SetActive( true );
        Engine.Frame( Tick );
        Debug.Log( "one" );
        Debug.LogWarning( "two" );
        Debug.LogError( "three" );
        Engine.Frame( Tick );
        Text[] rows = log.m_contentRectTran.GetComponentsInChildren< Text >( );
        // After three logs only two rows remain and "one" is gone, so the oldest row is the one
        // dropped.
        Assert.Equal( new[ ] { "Warning : two\n", "Error : three\n" }, rows.Select( r => r.text ) );
        Assert.Equal( new[ ] { Color.yellow, Color.red }, rows.Select( r => r.color ) );
        // The rows stack downward, 20 units apart.
        Assert.Equal( new[ ] { 0.0f, -20.0f }, rows.Select( r => r.transform.localPosition.y ) );
        // A copy of the view is instantiated and then destroyed a frame later; the original view
        // must still log afterwards.
        GameObject other = UnityEngine.Object.Instantiate( view );
        Engine.Frame( Tick );
        UnityEngine.Object.Destroy( other );
        Engine.Frame( Tick );
        log.m_isWriteLogToFile = true;
        Debug.Log( "four" );
        Engine.Frame( Tick );
        rows = log.m_contentRectTran.GetComponentsInChildren< Text >( );
        // With file writing on, a single log yields its own row plus a warning row with that text.
        Assert.Equal( new[ ] { "Log : four\n", "Warning : sm_fileWriter != null\n" }, rows.Select( r => r.text ) );
    }

    [Fact]
    public void TheFpsTextKeepsAtMostTwoDecimals( )
    {
        FpsDisplayer fps = new GameObject( "Fps" ).AddComponent< FpsDisplayer >( );
        // Twenty frames of 0.03 s give 1/0.03 = 33.333…, which is shown as "33.33".
        for( int i = 0; i < 20; i++ )
        {
            Engine.Frame( 0.03f );
        }
        Assert.Equal( "33.33", fps.getFpsStr( ) );
        Assert.Contains( "FPS:33.33", GUI.Labels );
        for( int i = 0; i < 10; i++ )
        {
            Engine.Frame( 0.08f );
        }
        // Frames of 0.08 s give exactly 12.5, which is shown without a trailing zero.
        Assert.Equal( "12.5", fps.getFpsStr( ) );
    }

    [Fact]
    public void NodeNumberShowsItsDigitsUpTo999( )
    {
        StartGame( );
        NodeNumber number = new GameObject( "Number" ).AddComponent< NodeNumber >( );
        for( int i = 0; i < 3; i++ )
        {
            // The three digit renderers are created here and parented under the number.
            number.m_spRenderers[ i ] = new GameObject( "Digit" + i ).AddComponent< SpriteRenderer >( );
            number.m_spRenderers[ i ].transform.SetParent( number.transform );
        }
        mHost.Frame( );
        Sprite[] digits = LevelManager.Instance.att_perfect_sprite;
        // For 42, the first two renderers show sprites 4 and 2 and the third is hidden.
        number.setNum( 42 );
        Assert.Equal( new[ ] { true, true, false }, number.m_spRenderers.Select( r => r.gameObject.activeSelf ) );
        Assert.Equal( new[ ] { digits[ 4 ], digits[ 2 ] }, number.m_spRenderers.Take( 2 ).Select( r => r.sprite ) );
        // For 1234, all three renderers show the 9 sprite, so the display tops out at 999.
        number.setNum( 1234 );
        Assert.All( number.m_spRenderers, r => Assert.True( r.gameObject.activeSelf && r.sprite == digits[ 9 ] ) );
        number.setNum( 0 );
        Assert.All( number.m_spRenderers, r => Assert.False( r.gameObject.activeSelf ) );
    }

    [Fact]
    public void F1TurnsTheObjectToARandomHeading( )
    {
        // A fixed seed makes the random heading repeatable.
        Random.InitState( 7 );
        testRotation rotation = new GameObject( "Rotation" ).AddComponent< testRotation >( );
        // m_turnSpeed is private, so reflection sets it to 2.
        typeof( testRotation ).GetField( "m_turnSpeed", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( rotation, 2.0f );
        Engine.Frame( Tick, null, new[ ] { KeyCode.F1 } );
        // The target angle is the last space-separated token of the one log line that contains
        // this marker.
        float angle = float.Parse( mLog.Single( line => line.Contains( "开始转向" ) ).Split( ' ' ).Last( ) );
        Assert.NotEqual( 0.0f, angle );
        for( int i = 0; i < 20; i++ )
        {
            Engine.Frame( Tick );
        }
        // The expected heading is up rotated by that angle about Z, and it must match within 1e-3
        // after twenty frames.
        Vector3 heading = Quaternion.AngleAxis( angle, Vector3.forward ) * Vector3.up;
        Assert.True( ( rotation.transform.up - heading ).magnitude < 1e-3f, rotation.transform.up + " " + heading );
    }

    [Fact]
    public void TheColourTestButtonsWrapRoundTheFiveColours( )
    {
        StartGame( );
        GameColorChangeSystemTest test = new GameObject( "ColourTest" ).AddComponent< GameColorChangeSystemTest >( );
        test.m_preBtn = new GameObject( "Pre" ).AddComponent< Button >( );
        test.m_nextBtn = new GameObject( "Next" ).AddComponent< Button >( );
        mHost.Frame( );
        Camera camera = GameObject.FindWithTag( "MainCamera" ).GetComponent< Camera >( );
        // Each tap changes the camera background to an exact colour.
        Engine.Tap( test.m_preBtn.gameObject );
        Assert.Equal( new Color( 0.62f, 0.52f, 0.89f ), camera.backgroundColor );
        Engine.Tap( test.m_nextBtn.gameObject );
        Assert.Equal( new Color( 0.36f, 0.67f, 0.93f ), camera.backgroundColor );
    }

    /// <summary>
    /// Builds a child RectTransform that is 100 wide and as high as given.
    /// </summary>
    static RectTransform Rect( string name, Transform parent, float height )
    {
        RectTransform rect = new GameObject( name ).AddComponent< RectTransform >( );
        rect.SetParent( parent );
        rect.sizeDelta = new Vector2( 100, height );
        return rect;
    }
}
