namespace JALMEDEX
{
    /// <summary>
    /// 游戏状态类型
    /// </summary>
    public enum EGameStateType
    {
        EGST_Play,
    }

    /// <summary>
    /// 游戏状态
    /// </summary>
    public interface GameState
    {
        /// <summary>
        /// 状态类型
        /// </summary>
        EGameStateType StateType
        {
            get;
        }
        void Init( );
        void Destroy( );
        /// <summary>
        /// 进入状态
        /// </summary>
        void Enter( );
        /// <summary>
        /// 离开状态
        /// </summary>
        void Exit( );
        void Update( float fTick );
        void FixedUpdate( float fTick );
        void LateUpdate( float fTick );
    }
}
