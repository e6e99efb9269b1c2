/*
 * Drives the shop, task and sign-in windows by tapping, and checks that gem balances, saved states
 * and what each list entry shows agree. Entries are found by paths such as Shop-i or Task-i plus a
 * child like Image_Lock or Button_Get, so whether that child is active stands for the entry's
 * state. GemLabels reads the diamond text on four windows together to show that a purchase or
 * reward reaches all of them. The vibrate input, the fever colour blend and ad suppression by the
 * no-ads flag are checked as well.
 */
using System;
using System.Linq;
using JALMEDEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTaskTest : GameTest
{
    [Fact]
    public void TheShopBuysAGemSkinAndSelectingItReplacesTheCar( )
    {
        // 50 gems covers the 30-gem price of skin 1.
        PlayerPrefs.SetInt( "PLAYER_CUR_DIAMOND", 50 );
        StartGame( );
        Role car = LevelManager.Instance.att_role;
        Tap( "Button_Shop" );
        Assert.True( Active( "Shop-1/Node_Price" ) && !Active( "Shop-1/Image_Lock" ) );
        Assert.Equal( "30", Text( "Shop-1/Node_Price/Text_Price" ) );
        // The first tap buys: 50 - 30 leaves 20 on every window, and the skin is owned but not yet
        // selected.
        Tap( "Shop-1" );
        Assert.Equal( new[ ] { "20", "20", "20", "20" }, GemLabels( ) );
        Assert.Equal( 20, PlayerDataManager.Instance.att_player_cur_diamond );
        Assert.False( Active( "Shop-1/Node_Price" ) || Active( "Shop-1/Image_Selected" ) );
        // A second tap selects the owned skin, moves the selection off Shop-0 and swaps in a new,
        // active Role.
        Tap( "Shop-1" );
        Assert.True( Active( "Shop-1/Image_Selected" ) );
        Assert.False( Active( "Shop-0/Image_Selected" ) );
        // The balance stays 20, so selecting an owned skin costs nothing.
        Assert.NotSame( car, LevelManager.Instance.att_role );
        Assert.True( LevelManager.Instance.att_role.att_roleObj.activeInHierarchy );
        Assert.Equal( 20, PlayerDataManager.Instance.att_player_cur_diamond );
    }

    [Fact]
    public void ASkinWhoseConditionIsUnmetStaysLocked( )
    {
        PlayerPrefs.SetInt( "PLAYER_CUR_DIAMOND", 10 );
        StartGame( );
        Tap( "Button_Shop" );
        // Starts at 1 because skin 0 is the one owned from the start.
        for( int i = 1; i < NumericalManager.Instance.GetShopList( ).Count; i++ )
        {
            Tap( "Shop-" + i );
            Assert.True( Active( "Shop-" + i + "/Image_Lock" ), "Shop-" + i );
            // With 10 gems, each tap on a locked skin leaves it locked and unbought, so the
            // selection and balance stay where they were.
            Assert.Equal( EnumShopState.e_Ss_CanNotBuy, NumericalManager.Instance.GetShopList( )[ i ].att_state );
        }
        Assert.Equal( 0, PlayerDataManager.Instance.att_curshop_index );
        Assert.Equal( 10, PlayerDataManager.Instance.att_player_cur_diamond );
    }

    [Fact]
    public void TheTaskWindowClaimsTheRewardOfATaskTheRunFinished( )
    {
        StartGame( );
        // The first run opens the tutorial, and Button_Close closes it before the run ends.
        Tap( "Button_Start" );
        mHost.Wait( 1 );
        Tap( "Button_Close" );
        mHost.Wait( 1 );
        // Again settles the run, so setting the curve count just before it is enough to finish
        // task 1.
        LevelManager.Instance.att_role.att_attribute.att_curve_num = 5;
        Tap( "Button_Again" );
        // The hint on the Challenge button marks a reward waiting.
        Assert.True( Active( "Button_Challenge/Image_TiShi" ) );
        Tap( "Button_Challenge" );
        Assert.True( Active( "Task-1/Button_Skip" ) );
        // The finished task shows its progress as (5/5), and task 2 can now be skipped.
        Assert.EndsWith( "(5/5)", Text( "Task-0/Text_Describe" ) );
        TapIn( "Task-0/Button_Get" );
        Assert.True( Active( "Task-0/Image_Geted" ) );
        Assert.False( Active( "Task-0/Button_Get" ) );
        Assert.Equal( 10, PlayerDataManager.Instance.att_player_cur_diamond );
        Assert.Equal( new[ ] { "10", "10", "10", "10" }, GemLabels( ) );
        Assert.False( Window< WndHud >.Instance.att_image_tishi.gameObject.activeSelf );
    }

    [Fact]
    public void TheCurrentTaskIsSkippedForGemsUnlockingTheNext( )
    {
        PlayerPrefs.SetInt( "PLAYER_CUR_DIAMOND", 45 );
        StartGame( );
        Tap( "Button_Challenge" );
        // Skipping tasks 0 and 1 spends all 45 gems. Both become claimable, and task 2 opens.
        TapIn( "Task-0/Button_Skip" );
        TapIn( "Task-1/Button_Skip" );
        Assert.True( Active( "Task-0/Button_Get" ) && Active( "Task-1/Button_Get" ) );
        Assert.True( Active( "Task-2/Button_Skip" ) && !Active( "Task-2/Image_Lock" ) );
        // Every window shows the balance of 0.
        Assert.Equal( new[ ] { "0", "0", "0", "0" }, GemLabels( ) );
        // Claiming task 1 adds 15 and leaves task 0's reward still waiting.
        TapIn( "Task-1/Button_Get" );
        Assert.True( Active( "Task-1/Image_Geted" ) && Active( "Task-0/Button_Get" ) );
        Assert.Equal( 15, PlayerDataManager.Instance.att_player_cur_diamond );
        // With 15 gems the skip of task 2 is refused: the skip button stays, task 3 stays locked,
        // the index stays 2 and nothing is charged.
        TapIn( "Task-2/Button_Skip" );
        Assert.True( Active( "Task-2/Button_Skip" ) && Active( "Task-3/Image_Lock" ) );
        Assert.Equal( 2, PlayerDataManager.Instance.att_curtask_index );
        Assert.Equal( 15, PlayerDataManager.Instance.att_player_cur_diamond );
    }

    [Fact]
    public void ASignInClaimAddsTheRewardAndTheFifthOpensTheSignInSkin( )
    {
        StartGame( );
        // Claiming day 0 adds 10 to the current and the total gems and updates the HUD text.
        ClaimSign( "Button_Item#0" );
        Assert.Equal( 10, PlayerDataManager.Instance.att_player_cur_diamond );
        Assert.Equal( 10, PlayerDataManager.Instance.att_player_diamond );
        Assert.Equal( "10", Window< WndHud >.Instance.att_text_Diamond.text );
        PlayerPrefs.SetInt( "SIGNINDEX", 5 );
        PlayerPrefs.SetString( "LANDTIME", DateTime.Now.AddDays( -1 ).ToString( ) );
        PlayerPrefs.SetInt( "PLAYER_ISVIP", 1 );
        Restart( );
        // Day 5 on a new day with VIP takes both counts from 10 to 110 and closes the window.
        ClaimSign( "Button_Get" );
        Assert.Equal( 110, PlayerDataManager.Instance.att_player_cur_diamond );
        Assert.Equal( 110, PlayerDataManager.Instance.att_player_diamond );
        Assert.False( Window< WndSignIn >.Exist );
        Tap( "Button_Shop" );
        int skin = NumericalManager.Instance.GetShopList( ).FindIndex( s => s.att_type == EnumShopType.e_St_Type_3 );
        Assert.False( Active( "Shop-" + skin + "/Image_Lock" ) );
        Role car = LevelManager.Instance.att_role;
        // The first tap takes the type 3 skin that the fifth sign-in opened, with no charge, and
        // saves it as owned but not selected.
        Tap( "Shop-" + skin );
        Assert.Equal( EnumShopState.e_Ss_NoSelected.ToString( ), PlayerPrefs.GetString( "SHOP_" + NumericalManager.Instance.GetShopList( )[ skin ].att_id ) );
        Tap( "Shop-" + skin );
        Assert.True( Active( "Shop-" + skin + "/Image_Selected" ) );
        // The second tap selects it: SHOPINDEX stores the list index, and the car is replaced.
        Assert.Equal( skin, PlayerPrefs.GetInt( "SHOPINDEX" ) );
        Assert.NotSame( car, LevelManager.Instance.att_role );
    }

    [Fact]
    public void ButtonVibrateVibratesForTheTypedMilliseconds( )
    {
        StartGame( );
        // The typed text is the duration, and the log shows it in milliseconds.
        GameObject.Find( "Input_Vibrate" ).GetComponent< InputField >( ).text = "350";
        Tap( "Button_Vibrate" );
        Assert.Contains( "Log: Vibrate 350 ms", mLog );
    }

    [Fact]
    public void TheFeverValueMovesTheBackgroundColour( )
    {
        StartGame( );
        Camera camera = GameObject.FindWithTag( "MainCamera" ).GetComponent< Camera >( );
        Color surface = camera.backgroundColor;
        // Fever 1 must move the camera colour away from the surface colour.
        GameColorSys.Instance.setFeverVal( 1 );
        Color fever = camera.backgroundColor;
        Assert.NotEqual( surface, fever );
        GameColorSys.Instance.setFeverVal( 0.5f );
        // Fever 0.5 must land on the linear blend halfway between the two colours.
        Near( Color.Lerp( surface, fever, 0.5f ), camera.backgroundColor );
        GameColorSys.Instance.setFeverVal( 0 );
        // A surface change alters the colour at fever 0. At fever 1 the colour is the same as
        // before, so full fever does not depend on the surface.
        GameColorSys.Instance.setSurfaceColorWithChnage( 1 );
        Assert.NotEqual( surface, camera.backgroundColor );
        GameColorSys.Instance.setFeverVal( 1 );
        // Going back to surface 0 at fever 0 must give the starting colour again.
        Near( fever, camera.backgroundColor );
        GameColorSys.Instance.setSurfaceColorWithChnage( 0 );
        GameColorSys.Instance.setFeverVal( 0 );
        Near( surface, camera.backgroundColor );
    }

    [Fact]
    public void NoAdIsAskedForWithNoAds( )
    {
        PlayerPrefs.SetInt( "NOADS", 1 );
        StartGame( );
        int asked = 0;
        // With NOADS saved as 1, neither call runs its callback at all.
        ADSManager.Instance.openAds_Banner( shown => asked++ );
        ADSManager.Instance.openAds_InsertScreen( "UnlockAds", shown => asked++ );
        Assert.Equal( 0, asked );
        PlayerDataManager.Instance.setNoAds( false );
        // After no-ads is turned off, the callback runs once and counts only when shown is true.
        ADSManager.Instance.openAds_InsertScreen( "UnlockAds", shown => asked += shown ? 1 : 0 );
        Assert.Equal( 1, asked );
    }

    static void Near( Color expected, Color actual )
    {
        Color d = expected - actual;
        // Squared RGBA distance under 1e-10, so every channel is within 1e-5.
        Assert.True( d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 1e-10f, expected + " != " + actual );
    }

    static string Text( string path )
    {
        return GameObject.Find( path ).GetComponent< Text >( ).text;
    }

    static bool Active( string path )
    {
        // GameObject.Find skips inactive objects, so a hidden child reads the same as a missing
        // one.
        return GameObject.Find( path ) != null;
    }

    void TapIn( string path )
    {
        // Finds the object by its full path, for buttons whose names repeat in every list entry.
        GameObject go = GameObject.Find( path );
        Assert.True( go != null, "no active " + path );
        // Taps the object itself rather than a name through the host, then plays a frame so the
        // tap takes effect.
        Engine.Tap( go );
        mHost.Frame( );
    }

    void ClaimSign( string button )
    {
        Tap( button );
        // The sign-in claim is given a second to play out before the caller checks the results.
        mHost.Wait( 1 );
    }

    static string[ ] GemLabels( )
    {
        // One entry each from the HUD, shop, task and VIP windows, in that order.
        return new[ ] { Window< WndHud >.Instance.att_text_Diamond, Window< WndShop >.Instance.att_text_Diamond,
            Window< WndTask >.Instance.att_text_Diamond, Window< WndVIP >.Instance.att_text_Diamond }.Select( t => t.text ).ToArray( );
    }
}
