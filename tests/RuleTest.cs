/*
 * Checks the rules the game keeps by calling the managers directly after StartGame. The rules are
 * which road piece a weighted roll links next, how the saved sign-in index and last login date set
 * the five sign-in days, which conditions open each skin type, and how settling runs finishes
 * tasks. Saved state is written to PlayerPrefs before a loader reads it back, and private members
 * are reached by reflection. Each roll is pinned by searching for a Random seed whose first draw
 * gives it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JALMEDEX;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game rests on
/// </summary>
public class RuleTest : GameTest
{
    [Fact]
    public void TheLinkWeightsPickEachBand( )
    {
        StartGame( );
        ArticleUnit first = LevelManager.Instance.CurArticleUnit;
        // Straight's end links with weights 40, 40, 10, 10 at level 0 and 10, 45, 30, 15 from level 2.
        int[ , ] cases = { { 0, 0, 1 }, { 39, 0, 1 }, { 40, 0, 2 }, { 79, 0, 2 }, { 80, 0, 3 }, { 89, 0, 3 }, { 90, 0, 4 }, { 99, 0, 4 }, { 10, 9, 2 } };
        for( int i = 0; i < cases.GetLength( 0 ); i++ )
        {
            // Each row is { roll, level, expected ID }. The test relies on the first Range( 0, 100
            // ) draw in CreateArticleUnit being the one that picks. Roll 40 at level 0 passes the
            // first band (0–39) and lands in the second, ID 2. Roll 10 at level 9 uses the level-2
            // weights 10, 45, so it lands past the first band of 10, in ID 2.
            UnityEngine.Random.InitState( SeedRolling( cases[ i, 0 ] ) );
            // The private method is called with the current unit and a level, and the new unit is
            // read as the last entry of the private unit list.
            typeof( LevelManager ).GetMethod( "CreateArticleUnit", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( LevelManager.Instance, new object[ ] { first, cases[ i, 1 ] } );
            ArticleUnit next = Units( ).Last( );
            Assert.Equal( cases[ i, 2 ], next.ArticlePro.ID );
            // The new piece's start point must sit on the first piece's end point within 0.01.
            Assert.True( Vector3.Distance( first.EndPoint.position, next.StartPoint.position ) < 0.01f );
        }
    }

    [Fact]
    public void TheSignInDayOpensOnlyOnANewDay( )
    {
        StartGame( );
        // Index 2 with a login today: day 2 stays locked and the window flag stays off.
        Assert.Equal( EnumSignState.e_Ess_Lock, LoadSign( 2, 0 )[ 1 ] );
        Assert.False( Global.OpenSignIn );
        // Index 5 with a login yesterday: day 5 turns to Get, the window flag opens and the state
        // is saved under SIGN_5.
        Assert.Equal( EnumSignState.e_Ess_Get, LoadSign( 5, -1 )[ 4 ] );
        Assert.True( Global.OpenSignIn );
        Assert.Equal( "e_Ess_Get", PlayerPrefs.GetString( "SIGN_5" ) );
        // Index 6 is past the five days. LoadSign marks days 1–5 as taken, but with a login today
        // the load relocks all five and saves SIGNINDEX as 1, so the cycle starts over.
        Assert.Equal( "e_Ess_Lock e_Ess_Lock e_Ess_Lock e_Ess_Lock e_Ess_Lock", string.Join( " ", LoadSign( 6, 0 ) ) );
        Assert.False( Global.OpenSignIn );
        Assert.Equal( 1, PlayerPrefs.GetInt( "SIGNINDEX" ) );
        // On a new day at index 6, the restarted cycle opens day 1 and relocks day 5.
        Assert.Equal( "e_Ess_Get e_Ess_Lock e_Ess_Lock e_Ess_Lock e_Ess_Lock", string.Join( " ", LoadSign( 6, -1 ) ) );
        Assert.True( Global.OpenSignIn );
        Assert.Equal( "e_Ess_Get", PlayerPrefs.GetString( "SIGN_1" ) );
        Assert.Equal( "e_Ess_Lock", PlayerPrefs.GetString( "SIGN_5" ) );
    }

    [Fact]
    public void EachSkinTypeOpensOnItsOwnCondition( )
    {
        StartGame( );
        PlayerDataManager player = PlayerDataManager.Instance;
        // Skins gives the state of the last skin of each type, and on a fresh save all five types
        // are closed.
        Assert.Equal( "e_Ss_CanNotBuy e_Ss_CanNotBuy e_Ss_CanNotBuy e_Ss_CanNotBuy e_Ss_CanNotBuy", Skins( ) );
        player.changeCurDiamond( 30 );
        player.lockShop( );
        // 30 gems followed by a lockShop recount opens type 1.
        Assert.Equal( "e_Ss_CanBuy e_Ss_CanNotBuy e_Ss_CanNotBuy e_Ss_CanNotBuy e_Ss_CanNotBuy", Skins( ) );
        player.SettlementOneGame( new RoleAttribute { att_score = 200 } );
        player.addAdsNum( );
        player.addAdsNum( );
        player.addAdsNum( );
        player.lockShop( );
        // A run scoring 200 and three ads open types 2 and 4, while types 3 and 5 stay closed.
        Assert.Equal( "e_Ss_CanBuy e_Ss_CanBuy e_Ss_CanNotBuy e_Ss_CanBuy e_Ss_CanNotBuy", Skins( ) );
        PlayerPrefs.SetInt( "FIRST_FIVE", 1 );
        player.loadSign( );
        player.setVip( true );
        // FIRST_FIVE with a sign-in reload, plus VIP, opens the last two types.
        Assert.Equal( "e_Ss_CanBuy e_Ss_CanBuy e_Ss_CanBuy e_Ss_CanBuy e_Ss_CanBuy", Skins( ) );
        player.changeCurDiamond( -1 );
        player.lockShop( );
        // Spending one gem drops the balance from 30 to 29, which closes type 1 again. The
        // starting skin stays saved as Selected.
        Assert.StartsWith( "e_Ss_CanNotBuy ", Skins( ) );
        Assert.Equal( "e_Ss_Selected", PlayerPrefs.GetString( "SHOP_1" ) );
    }

    [Fact]
    public void RunsFinishTasksPerRunOrByRunningTotal( )
    {
        StartGame( );
        PlayerDataManager player = PlayerDataManager.Instance;
        player.SettlementOneGame( new RoleAttribute { att_curve_num = 4 } );
        // The task keeps the count from the run, 4, and is not finished.
        Assert.Equal( "e_Task_UnFinished#4", PlayerPrefs.GetString( "TASK_1" ) );
        player.SettlementOneGame( new RoleAttribute { att_curve_num = 4 } );
        // A second run of 4 does not add up to 8 and finish the task, so task 1 counts a single
        // run.
        Assert.Equal( 0, player.att_curtask_index );
        player.SettlementOneGame( new RoleAttribute { att_curve_num = 5, att_score = 60 } );
        // 5 curves in one run finish task 1 and move the index to 1. The score of 60 in that same
        // run is not counted for task 2, which opens at #0.
        Assert.Equal( "e_Task_Finished#5", PlayerPrefs.GetString( "TASK_1" ) );
        Assert.Equal( 1, player.att_curtask_index );
        Assert.Equal( "e_Task_UnFinished#0", PlayerPrefs.GetString( "TASK_2" ) );
        player.SettlementOneGame( new RoleAttribute { att_score = 50 } );
        Assert.Equal( 2, player.att_curtask_index );
        // Score 50 in the next run finishes task 2, and the saved running curve total reads 0 when
        // task 3 begins.
        Assert.Equal( 0, PlayerPrefs.GetInt( "PLAYER_CURVENUM" ) );
        player.SettlementOneGame( new RoleAttribute { att_curve_num = 20 } );
        player.SettlementOneGame( new RoleAttribute { att_curve_num = 9 } );
        // Task 3 sums across runs: 20 + 9 = 29 leaves it open, and one more curve reaches 30 and
        // finishes it.
        Assert.Equal( "e_Task_UnFinished#29", PlayerPrefs.GetString( "TASK_3" ) );
        player.SettlementOneGame( new RoleAttribute { att_curve_num = 1 } );
        Assert.Equal( "e_Task_Finished#30", PlayerPrefs.GetString( "TASK_3" ) );
        Assert.Equal( 3, player.att_curtask_index );
    }

    /// <summary>
    /// Saves a sign-in index and the last login some days back, loads the sign-in days again and
    /// gives their states
    /// </summary>
    static List< EnumSignState > LoadSign( int index, int days )
    {
        // Writes the state a loader would find: the sign-in index, every day's state and the last
        // login time.
        PlayerPrefs.SetInt( "SIGNINDEX", index );
        for( int i = 1; i <= 5; i++ )
        {
            // Days before the index count as already taken and the rest as locked.
            PlayerPrefs.SetString( "SIGN_" + i, ( i < index ? EnumSignState.e_Ess_Geted : EnumSignState.e_Ess_Lock ).ToString( ) );
        }
        // The last login is written as local time shifted by the given days, so -1 means
        // yesterday.
        PlayerPrefs.SetString( "LANDTIME", DateTime.Now.AddDays( days ).ToString( ) );
        PlayerDataManager.Instance.loadSign( );
        // The states come back in sign-in list order, so entry 4 is day 5.
        return NumericalManager.Instance.GetSignList( ).Select( s => s.att_state ).ToList( );
    }

    /// <summary>
    /// The states of the last skin of each type, types 1 to 5
    /// </summary>
    static string Skins( )
    {
        List< ShopNumerical > shop = NumericalManager.Instance.GetShopList( );
        // Enum.GetValues lists the types in value order. Last with a predicate throws if a type
        // has no skin.
        return string.Join( " ", Enum.GetValues< EnumShopType >( ).Select( t => shop.Last( s => s.att_type == t ).att_state ) );
    }

    static List< ArticleUnit > Units( )
    {
        // The private field is read by its name, so renaming m_articleUnitList breaks these tests.
        return ( List< ArticleUnit > )typeof( LevelManager ).GetField( "m_articleUnitList", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( LevelManager.Instance );
    }

    /// <summary>
    /// A seed whose first Random.Range( 0, 100 ) gives the roll
    /// </summary>
    static int SeedRolling( int roll )
    {
        // Tries seeds upward from 0 until the first draw equals roll.
        int seed = 0;
        while( true )
        {
            UnityEngine.Random.InitState( seed );
            // Range( 0, 100 ) on ints gives 0–99, so any roll outside that range never returns.
            if( UnityEngine.Random.Range( 0, 100 ) == roll )
            {
                return seed;
            }
            seed++;
        }
    }
}
