/*
 * Plays the player's journeys through the running scene: the start, the first-run tutorial, a
 * death and its settlement, Again, the settings toggles, the icon shortcut, language and reset,
 * and the VIP and sign-in windows. Each test taps buttons by name through the host, then checks
 * the objects found, UI texts and PlayerPrefs keys. Restart replays the launcher on the same save,
 * which is how persistence is checked. Two helpers rebuild the level repeatedly on a fixed seed
 * and walk the spawned road pieces from end point to start point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JALMEDEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What a player does, each played through the scene the example builds
/// </summary>
public class SceneTest : GameTest
{
    [Fact]
    public void TheStartBuildsTheLevelAndOpensTheMenu( )
    {
        StartGame( );
        // The five sign-in days are loaded by the time the game scene has started.
        Assert.Equal( 5, NumericalManager.Instance.GetSignList( ).Count );
        Assert.True( GameObject.Find( "WndHud/Main" ).activeInHierarchy );
        List< Transform > chain = Chain( );
        // Three road pieces are linked end to start, and each holds a diamond clone somewhere
        // below it.
        Assert.Equal( 3, chain.Count );
        Assert.All( chain, piece => Assert.Contains( piece.GetComponentsInChildren< Transform >( ), t => t.name == "Diamond(Clone)" ) );
        // The car is placed exactly at the current piece's player origin.
        Assert.Equal( LevelManager.Instance.CurArticleUnit.ArticlePro.PlayerOrigin, GameObject.Find( "Car1(Clone)" ).transform.position );
        Assert.Contains( UnityEngine.Object.FindObjectsOfType< AudioSource >( ), a => a.gameObject.name == "Audio/BGM" && a.isPlaying && !a.mute );
        Assert.Contains( "Log: ShowAd BannerAds", mLog );
        // Restart is the rebuild here: each restart must be able to put any initial article first.
        AssertEachInitialArticleComesFirst( Restart );
    }

    [Fact]
    public void TheFirstRunWaitsForTheTutorialAndLaterRunsStartAtOnce( )
    {
        StartGame( );
        Tap( "Button_Start" );
        // Start hides the main menu at once and brings up the HUD and the tutorial panel.
        Assert.Null( GameObject.Find( "WndHud/Main" ) );
        Assert.NotNull( GameObject.Find( "WndHud/Hud" ) );
        Assert.NotNull( GameObject.Find( "TeachPanel" ) );
        // A second of play with the tutorial open does not end the run.
        mHost.Wait( 1 );
        Assert.Null( GameObject.Find( "Settlement" ) );
        // Here Button_Close closes the tutorial panel. The Settlement window shows straight after,
        // and TEACHNUM is saved as 1.
        Tap( "Button_Close" );
        Assert.Null( GameObject.Find( "TeachPanel" ) );
        Assert.NotNull( GameObject.Find( "Settlement" ) );
        Assert.Equal( 1, PlayerPrefs.GetInt( "TEACHNUM" ) );
        Restart( );
        Tap( "Button_Start" );
        // With TEACHNUM set, one frame after Start is enough for Settlement, and no tutorial
        // appears.
        mHost.Frame( );
        Assert.Null( GameObject.Find( "TeachPanel" ) );
        Assert.NotNull( GameObject.Find( "Settlement" ) );
    }

    [Fact]
    public void ADeathSavesTheTotalsAndShowsTheScores( )
    {
        StartGame( );
        Tap( "Button_Start" );
        RoleAttribute run = LevelManager.Instance.att_role.att_attribute;
        // The live run's attributes are set directly, then the close tap ends the run.
        run.att_score = 12;
        run.att_diamond = 3;
        run.att_curve_num = 4;
        Tap( "Button_Close" );
        // The run is saved as best score 12, 3 total diamonds, 3 current diamonds and 4 curves.
        Assert.Equal( new[ ] { 12, 3, 3, 4 }, new[ ] { "PLAYER_SCORE", "PLAYER_DIAMOND", "PLAYER_CUR_DIAMOND", "PLAYER_CURVENUM" }.Select( k => PlayerPrefs.GetInt( k ) ) );
        Assert.Equal( "12", GameObject.Find( "Text_CurScore" ).GetComponent< Text >( ).text );
        // On the first run the current score and the best score both show 12.
        Assert.Equal( "12", GameObject.Find( "Text_maxScore" ).GetComponent< Text >( ).text );
        Assert.NotNull( GameObject.Find( "Button_JsAds" ) );
        Assert.Contains( "Log: Vibrate 20 ms", mLog );
    }

    [Fact]
    public void AgainSettlesTheGameAndMovesTheTaskOn( )
    {
        StartGame( );
        Tap( "Button_Start" );
        LevelManager.Instance.att_role.att_attribute.att_curve_num = 5;
        LevelManager.Instance.att_role.att_attribute.att_diamond = 3;
        Tap( "Button_Close" );
        // Again settles the run, returns to the main menu and rebuilds the three-piece chain.
        Tap( "Button_Again" );
        Assert.Null( GameObject.Find( "Settlement" ) );
        Assert.NotNull( GameObject.Find( "WndHud/Main" ) );
        Assert.Equal( 3, Chain( ).Count );
        Assert.Contains( mLog, l => l.StartsWith( "Log: LogEvent e_Play_TimeOfAGame" ) );
        Assert.Equal( 3, PlayerDataManager.Instance.att_player_cur_diamond );
        // 5 curves in this run finish task 1, task 2 opens at #0 and TASKINDEX moves to 1.
        Assert.StartsWith( "e_Task_Finished", PlayerPrefs.GetString( "TASK_1" ) );
        Assert.Equal( "e_Task_UnFinished#0", PlayerPrefs.GetString( "TASK_2" ) );
        Assert.Equal( 1, PlayerPrefs.GetInt( "TASKINDEX" ) );
        Assert.NotNull( GameObject.Find( "Image_TiShi" ) );
        AssertEachInitialArticleComesFirst( ( ) =>
        {
            Tap( "Button_Start" );
            mHost.Frame( );
            Tap( "Button_Again" );
        } );
    }

    [Fact]
    public void TheSettingsTogglesAreSavedAndTheirIconsFollow( )
    {
        StartGame( );
        Tap( "Button_Set" );
        // Each tap flips a saved flag where 1 means off, and the icon switches to its Close
        // sprite.
        Tap( "Button_SetSound" );
        Tap( "Button_SetShock" );
        Assert.Equal( 1, PlayerPrefs.GetInt( "VOICE" ) );
        Assert.Equal( 1, PlayerPrefs.GetInt( "SHOCK" ) );
        Assert.Equal( "IconSetSoundClose IconSetShockClose", Icons( ) );
        // The flags survive a restart, and the background music source comes back muted.
        Restart( );
        Assert.Equal( "IconSetSoundClose IconSetShockClose", Icons( ) );
        Assert.Contains( UnityEngine.Object.FindObjectsOfType< AudioSource >( ), a => a.gameObject.name == "Audio/BGM" && a.mute );
        Tap( "Button_SetSound" );
        Tap( "Button_SetShock" );
        Assert.Equal( 0, PlayerPrefs.GetInt( "VOICE" ) + PlayerPrefs.GetInt( "SHOCK" ) );
        Assert.Equal( "IconSetSoundOpen IconSetShockOpen", Icons( ) );
    }

    [Fact]
    public void TheIconLoadsTheGameAtOnce( )
    {
        // The host is created without waiting, so the launcher scene is still up when the icon is
        // tapped.
        mHost = new Host( );
        mHost.Frame( );
        Tap( "Button_Icon" );
        // The launcher object is gone right after the tap, and one more frame brings up WndHud.
        Assert.Null( GameObject.Find( "ResourceLauncher" ) );
        mHost.Frame( );
        Assert.True( Window< WndHud >.Exist );
    }

    [Fact]
    public void SetLangShowsTheTutorialPanelAndResetClearsTheSave( )
    {
        // Gems are saved before the start so the reset can be seen clearing them.
        PlayerPrefs.SetInt( "PLAYER_CUR_DIAMOND", 40 );
        StartGame( );
        Tap( "Button_Set" );
        Tap( "Button_SetLang" );
        Assert.NotNull( GameObject.Find( "TeachPanel" ) );
        Tap( "Button_Close" );
        Tap( "Button_SetShock" );
        // SHOCK was set to 1 just before, so a 0 sum shows that Reset clears both keys.
        Tap( "Button_Reset" );
        Assert.Equal( 0, PlayerPrefs.GetInt( "PLAYER_CUR_DIAMOND" ) + PlayerPrefs.GetInt( "SHOCK" ) );
        // Reset empties the last login, and task 2 returns to locked with a count of 0.
        Assert.Equal( "", PlayerPrefs.GetString( "LANDTIME" ) );
        Assert.Equal( "e_Task_Lock#0", PlayerPrefs.GetString( "TASK_2" ) );
    }

    [Fact]
    public void TheVipWindowShowsTheBalanceAndCloses( )
    {
        PlayerPrefs.SetInt( "PLAYER_CUR_DIAMOND", 7 );
        StartGame( );
        Tap( "Button_Vip" );
        Assert.Equal( "7", GameObject.Find( "WndVIP/Text_Diamond" ).GetComponent< Text >( ).text );
        Tap( "Button_Close" );
        Assert.Null( GameObject.Find( "WndVIP" ) );
    }

    [Fact]
    public void TheSignInWindowOpensOnANewDay( )
    {
        StartGame( );
        // On a fresh save the sign-in window opens on day 0 at the start.
        Assert.NotNull( GameObject.Find( "Button_Item#0" ) );
        Tap( "Button_Get" );
        // Get is followed by a 2 s wait before the window is expected gone.
        mHost.Wait( 2 );
        Assert.Null( GameObject.Find( "WndSignIn" ) );
        Restart( );
        Assert.Null( GameObject.Find( "WndSignIn" ) );
        // Moving the last login back a day makes the next start open the window on day 2, item #1.
        PlayerPrefs.SetString( "LANDTIME", DateTime.Now.AddDays( -1 ).ToString( ) );
        Restart( );
        Assert.NotNull( GameObject.Find( "WndSignIn/Button_Item#1" ) );
    }

    /// <summary>
    /// Rebuilds the level six times on a fixed seed: each initial article must come first at least once
    /// </summary>
    static void AssertEachInitialArticleComesFirst( Action rebuild )
    {
        // The seed is set once before the loop, so the six rebuilds draw a fixed but varied
        // sequence.
        UnityEngine.Random.InitState( 0 );
        HashSet< int > firsts = new HashSet< int >( );
        for( int i = 0; i < 6; i++ )
        {
            rebuild( );
            firsts.Add( LevelManager.Instance.CurArticleUnit.ArticlePro.ID );
        }
        // The distinct first IDs must match the list count. A list with more than six entries or
        // with a repeated ID fails, as does a seed that misses one of them.
        Assert.Equal( PropertyManager.Instance.GetLevelPro( ).InitArticleIdList.Count, firsts.Count );
    }

    /// <summary>
    /// The names of the sound and vibration icons shown
    /// </summary>
    static string Icons( )
    {
        // Throws if either button has no override sprite.
        return GameObject.Find( "Button_SetSound" ).GetComponent< Image >( ).overrideSprite.name + " " + GameObject.Find( "Button_SetShock" ).GetComponent< Image >( ).overrideSprite.name;
    }

    /// <summary>
    /// The spawned road pieces in link order from the current one: each next piece has a point
    /// where the previous one ends
    /// </summary>
    static List< Transform > Chain( )
    {
        // Every piece holds at least one ArticleAttribute. Their root transforms, with repeats
        // removed, give one entry per spawned piece.
        List< Transform > pieces = UnityEngine.Object.FindObjectsOfType< ArticleAttribute >( ).Select( a => a.transform.root ).Distinct( ).ToList( );
        ArticleUnit first = LevelManager.Instance.CurArticleUnit;
        List< Transform > chain = new List< Transform > { first.ArtObj.transform };
        Vector3 end = first.EndPoint.position;
        Transform next;
        // Takes the next unchained piece that has a Point child within 0.01 of the current end.
        while( ( next = pieces.Except( chain ).FirstOrDefault( p => Points( p ).Any( t => Vector3.Distance( t.position, end ) < 0.01f ) ) ) != null )
        {
            chain.Add( next );
            // The new end is the first of that piece's points that is not the join. With points at
            // start and end, this is the far end.
            end = Points( next ).First( t => Vector3.Distance( t.position, end ) >= 0.01f ).position;
        }
        // Any spawned piece left out of the chain fails the test.
        Assert.Equal( pieces.Count, chain.Count );
        return chain;
    }

    static IEnumerable< Transform > Points( Transform piece )
    {
        // Only direct children whose names start with Point are counted.
        return Enumerable.Range( 0, piece.childCount ).Select( piece.GetChild ).Where( t => t.name.StartsWith( "Point" ) );
    }
}
