// The host's part, which the Unity player and the two scenes would play on a phone: it builds the
// launcher scene and, when the game asks for "game", the game scene; it runs frames at 30 per second
// and turns typed lines into what a player does and sees.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using JALMEDEX;
using UnityEngine;
using UnityEngine.UI;

public sealed class Host
{
    /// <summary>
    /// The game asks for 30 frames a second (GameLancher)
    /// </summary>
    public const float FrameTime = 1.0f / 30.0f;
    /// <summary>
    /// Real-time pacing of the frames, off for tests
    /// </summary>
    bool mPaced;
    /// <summary>
    /// The touch phase for the next frame, and whether a finger is held
    /// </summary>
    TouchPhase? mNextPhase = null;
    bool mHeld = false;

    public Host( bool paced = false )
    {
        mPaced = paced;
        Engine.SceneLoader = BuildScene;
        BuildScene( "launcher" );
    }

    /// <summary>
    /// What each scene holds
    /// </summary>
    static void BuildScene( string name )
    {
        if( name == "game" )
        {
            new GameObject( "Main Camera" ) { tag = "MainCamera" }.AddComponent< Camera >( );
            new GameObject( "UICamera" ).AddComponent< Camera >( );
            new GameObject( "GameManager" ) { tag = "GameManager" }.AddComponent< GameLancher >( );
        }
        else
        {
            ResourceLauncher launcher = new GameObject( "ResourceLauncher" ).AddComponent< ResourceLauncher >( );
            new GameObject( "Button_Icon" ).AddComponent< Button >( ).onClick.AddListener( launcher.ButtonIconOnClick );
        }
    }

    /// <summary>
    /// One frame, with the finger's touch if there is one
    /// </summary>
    public void Frame( )
    {
        Touch[] touches = null;
        if( mNextPhase.HasValue || mHeld )
        {
            touches = new Touch[ ] { new Touch { fingerId = 0, phase = mNextPhase ?? TouchPhase.Stationary, position = new Vector2( Screen.width / 2, Screen.height / 2 ) } };
        }
        mNextPhase = null;
        Engine.Frame( FrameTime, touches );
        if( mPaced )
        {
            Thread.Sleep( ( int )( FrameTime * 1000 ) );
        }
    }

    public void Wait( float seconds )
    {
        for( int i = 0; i < Mathf.Max( 1, ( int )Math.Round( seconds / FrameTime ) ); i++ )
        {
            Frame( );
        }
    }

    /// <summary>
    /// The component of that type on the active object of that name; null when there is none
    /// </summary>
    static T FindActive< T >( string name ) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType< T >( ).FirstOrDefault( c => c.gameObject.name == name && c.gameObject.activeInHierarchy );
    }

    /// <summary>
    /// Taps the active button of that name; false when there is none
    /// </summary>
    public bool Tap( string name )
    {
        Button button = FindActive< Button >( name );
        if( button == null )
        {
            return false;
        }
        Engine.Tap( button.gameObject );
        Frame( );
        return true;
    }

    /// <summary>
    /// Types the text into the active input field of that name; false when there is none
    /// </summary>
    public bool Type( string name, string text )
    {
        InputField field = FindActive< InputField >( name );
        if( field == null )
        {
            return false;
        }
        field.text = text;
        Frame( );
        return true;
    }

    public void Down( )
    {
        mNextPhase = TouchPhase.Began;
        mHeld = true;
        Frame( );
    }

    public void Up( )
    {
        mNextPhase = TouchPhase.Ended;
        mHeld = false;
        Frame( );
    }

    /// <summary>
    /// The screen: each active root object with its shown texts and buttons, then the GUI labels
    /// </summary>
    public string Show( )
    {
        StringBuilder sb = new StringBuilder( );
        foreach( Transform root in UnityEngine.Object.FindObjectsOfType< Transform >( ).Where( t => t.parent == null ) )
        {
            Text[] texts = root.GetComponentsInChildren< Text >( );
            Button[] buttons = root.GetComponentsInChildren< Button >( );
            if( texts.Length + buttons.Length == 0 )
            {
                continue;
            }
            sb.AppendLine( "[" + root.name + "]" );
            foreach( Text text in texts )
            {
                sb.AppendLine( "  " + text.gameObject.name + ": " + text.text );
            }
            sb.AppendLine( "  buttons: " + string.Join( " ", buttons.Select( b => b.gameObject.name ) ) );
        }
        sb.AppendLine( "GUI: " + string.Join( " | ", GUI.Labels ) );
        return sb.ToString( );
    }

    /// <summary>
    /// One typed line; null when the player quits
    /// </summary>
    public string Do( string line )
    {
        string[] words = line.Trim( ).Split( ' ', 2, StringSplitOptions.RemoveEmptyEntries );
        string arg = words.Length > 1 ? words[ 1 ].Trim( ) : "";
        float seconds;
        switch( words.Length > 0 ? words[ 0 ] : "" )
        {
            case "":
                return "";
            case "tap":
                return Tap( arg ) ? "" : "no active button named '" + arg + "'\n";
            case "type":
                string[] typed = ( arg + " " ).Split( ' ', 2 );
                return Type( typed[ 0 ], typed[ 1 ].Trim( ) ) ? "" : "no active input field named '" + typed[ 0 ] + "'\n";
            case "down":
                Down( );
                return "";
            case "up":
                Up( );
                return "";
            case "wait":
                if( !float.TryParse( arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds ) )
                {
                    return "wait takes seconds, e.g. wait 2.5\n";
                }
                Wait( seconds );
                return "";
            case "show":
                return Show( );
            case "quit":
                return null;
            default:
                return "unknown line '" + line.Trim( ) + "': tap NAME, type NAME TEXT, down, up, wait SECONDS, show, quit\n";
        }
    }

    /// <summary>
    /// Starts the launcher scene and plays: frames run at 30 a second while the lines typed on the
    /// standard input are done in order
    /// </summary>
    public static void Main( )
    {
        Host host = new Host( true );
        string line = null;
        Thread reader = null;
        while( !Engine.QuitRequested )
        {
            if( reader == null )
            {
                reader = new Thread( ( ) => line = Console.ReadLine( ) ?? "quit" ) { IsBackground = true };
                reader.Start( );
            }
            if( !reader.Join( 0 ) )
            {
                host.Frame( );
                continue;
            }
            reader = null;
            string output = host.Do( line );
            if( output == null )
            {
                break;
            }
            Console.Write( output );
        }
    }
}
