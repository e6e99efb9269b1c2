/*
 * Holds the game states keyed by their type and forwards each update call to the one current
 * state. Init builds and initializes the listed states, ChangeState calls Exit on the old state
 * before Enter on the new, and Destroy exits the current state and then destroys every state.
 * Until a ChangeState succeeds, the three update calls do nothing.
 */
using System.Collections.Generic;

namespace JALMEDEX
{
    /// <summary>
    /// 游戏状态管理器
    /// </summary>
    public sealed class GameStateManager : Singleton< GameStateManager >
    {
        /// <summary>
        /// 所有状态 键：状态类型
        /// </summary>
        Dictionary< EGameStateType, GameState > mStateHash = new Dictionary< EGameStateType, GameState >( );
        /// <summary>
        /// 当前状态
        /// </summary>
        GameState mCurState = null;

        /// <summary>
        /// 创建并初始化所有状态
        /// </summary>
        public void Init( )
        {
            GameState[] states = { new PlayState( ) };
            foreach( GameState state in states )
            {
                // Keyed by each state's own StateType, so two states of one type would leave only
                // the later in the table, though both get Init.
                mStateHash[ state.StateType ] = state;
                state.Init( );
            }
        }
        /// <summary>
        /// 切换状态：离开当前状态，进入新状态
        /// </summary>
        public void ChangeState( EGameStateType type )
        {
            GameState state = null;
            if( !mStateHash.TryGetValue( type, out state ) )
            {
                // An unknown type is ignored and the current state keeps running, with no Exit or
                // Enter called.
                return;
            }

            if( mCurState != null )
            {
                // Changing to the state that is already current still calls its Exit and then its
                // Enter.
                mCurState.Exit( );
            }

            mCurState = state;
            mCurState.Enter( );
        }
        /// <summary>
        /// 每帧更新
        /// </summary>
        public void Update( float fTick )
        {
            if( mCurState != null )
            {
                mCurState.Update( fTick );
            }
        }
        /// <summary>
        /// 固定间隔时间的更新
        /// </summary>
        public void FixedUpdate( float fTick )
        {
            if( mCurState != null )
            {
                mCurState.FixedUpdate( fTick );
            }
        }
        /// <summary>
        /// 每帧最后更新
        /// </summary>
        public void LateUpdate( float fTick )
        {
            if( mCurState != null )
            {
                mCurState.LateUpdate( fTick );
            }
        }
        /// <summary>
        /// 离开当前状态并销毁所有状态
        /// </summary>
        public void Destroy( )
        {
            if( mCurState != null )
            {
                mCurState.Exit( );
                mCurState = null;
            }

            foreach( GameState state in mStateHash.Values )
            {
                state.Destroy( );
            }

            mStateHash.Clear( );
        }
    }
}
