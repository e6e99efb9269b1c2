using System;
using System.Collections.Generic;
using System.IO;
using JALMEDEX;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as Unity games do: one test at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test is a new player on a fresh save, playing the scenes the example builds.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected Host mHost;
    /// <summary>
    /// Every line logged through Debug while the test runs
    /// </summary>
    protected readonly List< string > mLog = new List< string >( );

    protected GameTest( )
    {
        Environment.SetEnvironmentVariable( "UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory( "game-test" ).FullName );
        Engine.Clear( );
        Global.PauseGame = false;
        Global.AgainNum = 0;
        Global.CurRoleLv = 0;
        TeachPanel.Instance = null;
        Application.logMessageReceivedThreaded += OnLog;
    }

    void OnLog( string condition, string stackTrace, LogType type )
    {
        mLog.Add( type + ": " + condition );
    }

    /// <summary>
    /// Starts the example's launcher scene and plays until the game scene has started
    /// </summary>
    protected void StartGame( )
    {
        mHost = new Host( );
        mHost.Wait( 2.5f );
    }

    /// <summary>
    /// Quits the running game and starts it again on the same save
    /// </summary>
    protected void Restart( )
    {
        Engine.Clear( );
        StartGame( );
    }

    protected void Tap( string name )
    {
        Assert.True( mHost.Tap( name ), "no active button " + name );
    }

    public void Dispose( )
    {
        Engine.Clear( );
        Application.logMessageReceivedThreaded -= OnLog;
    }
}
