/*
 * Tests the systems under the windows by calling them directly in a started game. These are
 * language and localisation, saved player counters, audio pools and muting, effect lifetimes, the
 * tutorial pause, car motion while hooked or sprinting, perfect chains and fever, table round
 * trips through JSON, the ad callback bridge, and manager teardown. Motion tests step
 * RoleMotion.update by one host frame time and check positions, angles and speeds within
 * tolerances. The table test reads each JSON resource itself, loads it through PropertyManager,
 * and compares every reserialised row field by field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JALMEDEX;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemTest : GameTest
{
    /// <summary>
    /// One motion step equals one host frame, so the step counts below match frames.
    /// </summary>
    const float Tick = Host.FrameTime;

    [Fact]
    public void TheLanguageTogglesWithItsMessageAndTextsComeInBoth( )
    {
        StartGame( );
        PlayerDataManager data = PlayerDataManager.Instance;
        int posted = 0;
        MsgManager.Instance.Register( "MSG_ChangeLang", msg => posted++ );
        // The first call switches from Lang_CN to Lang_EN. The change message is delivered only
        // after a frame.
        data.setLanguage( );
        Assert.Equal( "Lang_EN", data.att_cur_language );
        mHost.Frame( );
        Assert.Equal( 1, posted );
        data.setLanguage( );
        Assert.Equal( "Lang_CN", data.att_cur_language );
        Assert.Equal( "Tap to start", NumericalManager.Instance.GetLocalizationText( "Start", "Lang_EN" ) );
        Assert.Equal( "点击开始", NumericalManager.Instance.GetLocalizationText( "Start", "Lang_CN" ) );
        // An unknown key gives an empty string rather than throwing.
        Assert.Equal( "", NumericalManager.Instance.GetLocalizationText( "Nope", "Lang_EN" ) );
    }

    [Fact]
    public void PlayerDataCallsKeepTheirBestsAndCountsAcrossARestart( )
    {
        StartGame( );
        PlayerDataManager data = PlayerDataManager.Instance;
        // The skin object is kept, so the state change shows through this same reference without a
        // lockShop call.
        ShopNumerical vipSkin = NumericalManager.Instance.GetShopList( ).Find( s => s.att_type == EnumShopType.e_St_Type_5 );
        Assert.Equal( EnumShopState.e_Ss_CanNotBuy, vipSkin.att_state );
        data.setVip( true );
        Assert.Equal( EnumShopState.e_Ss_CanBuy, vipSkin.att_state );
        data.setNoAds( true );
        data.addAdsNum( );
        data.addAdsNum( );
        data.addOuitNum( );
        Global.AgainNum = 5;
        data.setAgainNum( );
        Global.AgainNum = 2;
        // setAgainNum keeps the larger value: 5 is stored, then 2 gives back 5.
        Assert.Equal( 5, data.setAgainNum( ) );
        data.setOneTime( 12.5f );
        // setOneTime likewise keeps 12.5 over 3.0 and returns it.
        Assert.Equal( 12.5f, data.setOneTime( 3.0f ) );
        Restart( );
        data = PlayerDataManager.Instance;
        Assert.True( data.att_player_is_noads && data.att_player_is_vip );
        // After a restart the flags and counters are read back from the save: 2 ads, 5 agains and
        // 1 quit.
        Assert.Equal( new[ ] { 2, 5, 1 }, new[ ] { data.att_player_ads_num, data.att_player_again_num, data.att_ouit_num } );
        Assert.Equal( 12.5f, data.att_player_one_time );
    }

    [Fact]
    public void SoundsSwapMuteStopAndGoBackToTheirPools( )
    {
        StartGame( );
        AudioSource bgm = UnityEngine.Object.FindObjectsOfType< AudioSource >( ).Single( a => a.name == "Audio/BGM" );
        Assert.True( bgm.isPlaying );
        // Playing new music turns off the old music source's object and returns the new source
        // playing.
        AudioSource music = AudioManager.Instance.PlayBgm( "Audio/Die" );
        Assert.False( bgm.gameObject.activeSelf );
        Assert.True( music.isPlaying );
        AudioSource jump = AudioManager.Instance.Play( "Audio/Jump" );
        jump.loop = true;
        Tap( "Button_Set" );
        Tap( "Button_SetSound" );
        // The settings toggle mutes the sources already playing.
        Assert.True( music.mute && jump.mute );
        // With a limit of 2, a third click while two are out gives null. A source started while
        // muted comes back muted.
        AudioSource click = AudioManager.Instance.Play( "Audio/Click", 2 );
        Assert.NotNull( AudioManager.Instance.Play( "Audio/Click", 2 ) );
        Assert.Null( AudioManager.Instance.Play( "Audio/Click", 2 ) );
        Assert.True( click.mute );
        // After a frame the looping jump is still playing, and the first click has gone back to
        // its pool, so the next spawn hands back its object.
        mHost.Frame( );
        Assert.True( jump.isPlaying );
        Assert.Same( click.gameObject, ObjectPoolManager.Instance.GetPool( "Audio/Click" ).Spawn( ) );
        // Stops the source by clip name. Its object is deactivated only on the next frame.
        Helper.StopAudio( "Jump" );
        Assert.False( jump.isPlaying );
        mHost.Frame( );
        Assert.False( jump.gameObject.activeSelf );
        // After Destroy the manager can still start music on an active object.
        AudioManager.Instance.Destroy( );
        Assert.True( AudioManager.Instance.PlayBgm( "Audio/Die" ).gameObject.activeSelf );
    }

    [Fact]
    public void EffectsAreReleasedAtTheirLifetimesEndOrByTheirTimer( )
    {
        StartGame( );
        GameObject dummy = new GameObject( "Dummy" );
        dummy.transform.position = new Vector3( 3, 4, 0 );
        // The effect at the world point, given 0, is expected to outlive the one on the dummy,
        // given 0.5.
        UEffectManager.Instance.PlayEffectInWorld( "Fx/Go", true, new Vector3( 1, 2, 0 ), Quaternion.identity, false, 0 );
        UEffectManager.Instance.PlayEffectPosIsDummy( "Fx/Go", false, dummy, Quaternion.identity, true, 0.5f );
        UEffect[] effects = UnityEngine.Object.FindObjectsOfType< UEffect >( );
        UEffect inWorld = effects.Single( e => e.transform.position == new Vector3( 1, 2, 0 ) );
        UEffect atDummy = effects.Single( e => e.transform.position == dummy.transform.position );
        mHost.Wait( 1.0f );
        // Unity's == null is true for a destroyed object, so the dummy effect is destroyed within
        // 1 s.
        Assert.True( atDummy == null );
        Assert.True( inWorld.gameObject.activeSelf );
        // At 1.6 s in total the world effect has been deactivated, not destroyed.
        mHost.Wait( 0.6f );
        Assert.False( inWorld.gameObject.activeSelf );
    }

    [Fact]
    public void TheTutorialPausesForItsHintAndPassesTheTouchToTheCar( )
    {
        StartGame( );
        // Builds the panel by hand, with the text and animator fields it uses, instead of loading
        // it from the scene.
        GameObject go = new GameObject( "TeachPanel" );
        TeachPanel panel = go.AddComponent< TeachPanel >( );
        panel.m_text = go.AddComponent< Text >( );
        panel.m_anim = go.AddComponent< Animator >( );
        mHost.Frame( );
        // The hint pauses the game and shows the panel with its text.
        panel.teach( );
        Assert.True( Global.PauseGame && go.activeSelf );
        Assert.Equal( "常按屏幕，开始漂移", panel.m_text.text );
        // A touch resumes play, hides the panel and passes the press on to the car.
        mHost.Down( );
        Assert.False( Global.PauseGame || go.activeSelf );
        Assert.True( CarTouchDown( ) );
        // A second hint pauses again. Releasing the touch unpauses play, lifts the car's press and
        // saves TEACHNUM as 1.
        panel.teach( );
        Assert.True( Global.PauseGame );
        mHost.Up( );
        Assert.False( Global.PauseGame || CarTouchDown( ) );
        Assert.Equal( 1, PlayerPrefs.GetInt( "TEACHNUM" ) );
    }

    [Fact]
    public void AHookedCarSwingsRoundTheNodeAndStraightensOnRelease( )
    {
        StartGame( );
        Transform car = LevelManager.Instance.att_role.att_roleObj.transform;
        RoleMotion motion = LevelManager.Instance.att_role.att_roleMotion;
        motion.activateMotion( );
        motion.maxSpeed( );
        float speed = motion.att_mv_len;
        // The node lies 3 to the right and 1 up, so its distance is √10 ≈ 3.16, inside the 3.0–3.3
        // band the swing must keep.
        Vector3 node = car.position + car.right * 3 + car.up;
        Vector3 heading = car.up;
        motion.addRollForce( node );
        Assert.Equal( "youzhuan", Animation( motion ) );
        for( int i = 0; i < 15; i++ )
        {
            motion.update( Tick );
            // Speed stays the same around the node while the heading turns more than 45° in 15
            // steps.
            Assert.InRange( ( car.position - node ).magnitude, 3.0f, 3.3f );
        }
        Assert.Equal( speed, motion.att_mv_len, 3 );
        Assert.True( Vector3.Angle( heading, car.up ) > 45 );
        // On release with Vector3.left, the car must face left within 1e-3 after 10 steps and
        // return to the daiji animation.
        motion.clearRollForce( true, Vector3.left );
        for( int i = 0; i < 10; i++ )
        {
            motion.update( Tick );
        }
        Assert.True( ( car.up - Vector3.left ).magnitude < 1e-3f, car.up.ToString( ) );
        Assert.Equal( "daiji", Animation( motion ) );
    }

    [Fact]
    public void ASprintRampsTheSpeedUpAndBackAlongTheRoad( )
    {
        StartGame( );
        Transform car = LevelManager.Instance.att_role.att_roleObj.transform;
        RoleMotion motion = LevelManager.Instance.att_role.att_roleMotion;
        car.rotation = Quaternion.identity;
        motion.activateMotion( );
        motion.maxSpeed( );
        ArticleAttribute road = new GameObject( "Sprint" ).AddComponent< ArticleAttribute >( );
        road.transform.position = car.position + new Vector3( 1, 4, 0 );
        road.transform.localScale = new Vector3( 2, 8, 1 );
        // The road sits ahead of the car, which faces up after its rotation is reset. The test
        // asserts the speed ramp that follows.
        road.SetDirRatio( 1 );
        motion.setSprint( road );
        List< float > speeds = new List< float >( );
        for( int i = 0; i < 30; i++ )
        {
            motion.update( Tick );
            speeds.Add( motion.att_mv_len );
        }
        // Speed reaches 10 by step 6, peaks near 12, and is back near 10 by step 18.
        Assert.Equal( 10.0f, speeds[ 5 ], 2 );
        Assert.InRange( speeds.Max( ), 11.9f, 12.1f );
        Assert.InRange( speeds[ 17 ], 9.9f, 10.2f );
        // After 30 steps the speed settles at 8, the car faces up again and the spine scale is
        // back to one.
        Assert.Equal( 8.0f, motion.att_mv_len, 3 );
        Assert.True( ( car.up - Vector3.up ).magnitude < 0.01f, car.up.ToString( ) );
        Assert.Equal( Vector3.one, motion.att_spine_obj.localScale );
    }

    [Fact]
    public void AChainOfPerfectsRaisesTheScoreAndTheThirdStartsFever( )
    {
        StartGame( );
        Role role = LevelManager.Instance.att_role;
        RoleAttribute attribute = role.att_attribute;
        attribute.addPerfact( role );
        attribute.addPerfact( role );
        Assert.Equal( 0, attribute.att_fever_num );
        attribute.addPerfact( role );
        Assert.Equal( 1, attribute.att_fever_num );
        role.att_roleMotion.activateMotion( );
        role.att_roleMotion.maxSpeed( );
        // One distance step is added to the score after the three perfects.
        attribute.addDisAndScore( role.att_roleMotion );
        // distance 8 x 1 + three perfects x 10 + chain bonus 2 x 3 x 2 / 2
        Assert.Equal( 44, attribute.att_score );
        // Looked up with inactive children included, so the label is found whatever the HUD shows.
        Assert.Equal( "44", GameObject.Find( "WndHud" ).GetComponentsInChildren< Text >( true ).Single( t => t.name == "Text_Score" ).text );
        attribute.addPerfact( role );
        // A fourth perfect does not start a second fever.
        Assert.Equal( 1, attribute.att_fever_num );
    }

    [Fact]
    public void LevelArticleAndPlayerTablesWriteBackWhatTheyRead( )
    {
        // Each table must reserialise to the JSON it was loaded from.
        AssertWritesBack< LevelProperty >( "GameData/LevelData" );
        AssertWritesBack< ArticleProperty >( "GameData/ArticleData" );
        AssertWritesBack< PlayerProperty >( "GameData/PlayerData" );
    }

    [Fact]
    public void TheAdAnswerReachesTheCallbackWaitingAtItsPosition( )
    {
        List< bool > answers = new List< bool >( );
        MiliSdkUtil.GetInstance( ).CreateAd( "Revive", ok => answers.Add( ok ) );
        // The callback object named by CALLBACK_OBJ receives answers through SendMessage.
        GameObject bridge = GameObject.Find( MiliSdkUtil.CALLBACK_OBJ );
        bridge.SendMessage( "OnAdCallback", "Revive|1" );
        bridge.SendMessage( "OnAdCallback", "Other|0" );
        // Both answers reach the single waiting callback, even the one named Other, so answers are
        // matched by queue position; the digit after the bar gives the bool.
        Assert.Equal( new[ ] { true, false }, answers );
    }

    [Fact]
    public void GameOverTearsTheManagersDownAndQuits( )
    {
        StartGame( );
        // GameOver requests a quit and clears the game manager, windows, tables, role and shop
        // list.
        GameManager.Instance.GameOver( );
        Assert.True( Engine.QuitRequested );
        Assert.Null( GameManager.Instance );
        Assert.False( Window< WndHud >.Exist );
        Assert.Null( PropertyManager.Instance.GetLevelPro( ) );
        Assert.Null( LevelManager.Instance.att_role );
        Assert.Empty( NumericalManager.Instance.GetShopList( ) );
    }

    [Fact]
    public void ResetClearsTimersSoundsAndPools( )
    {
        StartGame( );
        bool fired = false;
        // The timer would fire at 0.1 s, but after Reset no callback runs during the 0.5 s wait.
        TimerManager.Instance.AddTimer( 0.1f, false, 0, ( object[ ] param ) => fired = true );
        AudioSource click = AudioManager.Instance.Play( "Audio/Click" );
        GameManager.Instance.Reset( );
        mHost.Wait( 0.5f );
        Assert.False( fired );
        // The playing click is destroyed, so == null is true.
        Assert.True( click == null );
        // The pool still serves Audio/Click after Reset.
        Assert.NotNull( ObjectPoolManager.Instance.GetPool( "Audio/Click" ).Spawn( ) );
    }

    static bool CarTouchDown( )
    {
        // Reads the car's private touch flag by name through reflection.
        FieldInfo field = typeof( Role ).GetField( "m_is_touchDown", BindingFlags.NonPublic | BindingFlags.Instance );
        return ( bool )field.GetValue( LevelManager.Instance.att_role );
    }

    static string Animation( RoleMotion motion )
    {
        // Throws if track 0 has nothing playing.
        return motion.att_spine_obj.GetComponent< Spine.Unity.SkeletonAnimation >( ).state.GetCurrent( 0 ).Animation.Name;
    }

    static void AssertWritesBack< T >( string name ) where T : IProperty, new( )
    {
        // Reads the raw rows from the copied Resources folder to compare with what the loader
        // produces.
        JsonData rows = JsonMapper.ToObject( File.ReadAllText( Path.Combine( AppContext.BaseDirectory, "Resources", name + ".json" ) ) )[ "Property" ];
        int row = 0;
        // The loader calls back once per row, and the test pairs the calls with the file rows in
        // order.
        PropertyManager.Instance.Load< T >( name, property =>
        {
            JsonWriter writer = new JsonWriter( );
            property.Serialize( writer );
            AssertSameJson( rows[ row ], JsonMapper.ToObject( writer.ToString( ) ), name + "[" + row + "]" );
            row++;
        } );
        // The loader must yield exactly as many rows as the file holds.
        Assert.Equal( rows.Count, row );
    }

    static void AssertSameJson( JsonData expected, JsonData actual, string path )
    {
        // Strings, objects and arrays must keep their JSON type. Other values may change type, so
        // an int written back as a double still passes.
        Assert.True( expected.GetJsonType( ) == actual.GetJsonType( ) || !expected.IsString && !expected.IsObject && !expected.IsArray, path );
        if( expected.IsObject )
        {
            // Equal key counts plus every expected key present means the written object has no
            // extra keys.
            Assert.Equal( expected.Count, actual.Count );
            foreach( string key in expected.Keys )
            {
                Assert.True( actual.ContainsKey( key ), path + "." + key );
                AssertSameJson( expected[ key ], actual[ key ], path + "." + key );
            }
        }
        else if( expected.IsArray )
        {
            Assert.Equal( expected.Count, actual.Count );
            for( int i = 0; i < expected.Count; i++ )
            {
                AssertSameJson( expected[ i ], actual[ i ], path + "[" + i + "]" );
            }
        }
        else if( expected.IsString )
        {
            // Strings must match exactly.
            Assert.Equal( ( string )expected, ( string )actual );
        }
        else
        {
            // Numbers are compared as doubles to 4 decimal places, so 3 and 3.0 are equal.
            Assert.Equal( double.Parse( expected.ToString( ) ), double.Parse( actual.ToString( ) ), 4 );
        }
    }
}
