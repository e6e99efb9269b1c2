/*
 * Drives the game's singleton managers from one persistent MonoBehaviour. Awake initializes them
 * and enters the Play state, and FixedUpdate, Update, LateUpdate and OnGUI forward Unity's
 * callbacks with the matching delta time. OnDestroy tears the managers down and unloads resources.
 * The static Instance is set from Awake until OnDestroy.
 */
using System;
using UnityEngine;

namespace JALMEDEX
{    
    /// <summary>
    /// 游戏逻辑管理器
    /// </summary>
    public sealed class GameManager : MonoBehaviour
    {
        /// <summary>
        /// 游戏逻辑管理器唯一访问器
        /// </summary>
        public static GameManager Instance
        {
            get
            {
                return mInstance;
            }
        }
        /// <summary>
        /// 游戏逻辑管理器唯一访问器
        /// </summary>
        private static GameManager mInstance = null;
        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            // Assigned before any manager Init runs, so Instance is already non-null while they
            // initialize.
            mInstance = this;

            // 属性管理器
            PropertyManager.Instance.Init( );
            // 数值管理器
            NumericalManager.Instance.Init( );
            // 帧率管理器
            FpsManager.Instance.Init( );
            // 调试信息管理器
            LogManager.Instance.Init( );
            // 声效管理器
            AudioManager.Instance.Init( );
            // 游戏状态管理器
            GameStateManager.Instance.Init( );
            // 玩家数据管理器
            PlayerDataManager.Instance.Init();
            // 状态管理器默认起始状态
            GameStateManager.Instance.ChangeState( EGameStateType.EGST_Play );
            // 安卓平台接口
            CodX.Android.AndroidCommons.Init();
        }
        
        /// <summary>
        /// AudioManager.Destroy runs before ObjectPoolManager.Destroy, so audio sources are
        /// unspawned into their pools before the pool manager is torn down.
        /// </summary>
        void OnDestroy( )
        {
            // 定时器管理器
            TimerManager.Instance.Destroy( );
            // 消息管理器
            MsgManager.Instance.Destroy( );
            // 关卡管理器
            LevelManager.Instance.Destroy( );
            // 声效管理器
            AudioManager.Instance.Destroy( );
            // 游戏状态管理器
            GameStateManager.Instance.Destroy( );
            // 对象池管理器
            ObjectPoolManager.Instance.Destroy( );
            // 属性管理器
            PropertyManager.Instance.Destroy( );
            // 数值管理器
            NumericalManager.Instance.Destroy( );
            // 玩家数据管理器
            PlayerDataManager.Instance.Destroy( );

            // Resources are unloaded last, after every manager has released its objects.
            ResourceManager.Instance.UnLoad( );

            // 释放全局引用
            mInstance = null;

        }
        /// <summary>
        /// 固定间隔时间的更新
        /// </summary>
        void FixedUpdate( )
        {
            // Passes fixedDeltaTime, so state logic here advances in fixed steps regardless of
            // frame rate.
            GameStateManager.Instance.FixedUpdate( Time.fixedDeltaTime );
        }
        /// <summary>
        /// 每帧更新
        /// </summary>
        void Update( )
        {
            // 消息管理器
            MsgManager.Instance.Update( Time.deltaTime );
            // 定时器管理器
            TimerManager.Instance.Update( Time.deltaTime );
            // 帧率管理器
            FpsManager.Instance.Update( Time.deltaTime );
            // 游戏状态管理器
            GameStateManager.Instance.Update( Time.deltaTime );
            // 声效管理器
            AudioManager.Instance.Update( Time.deltaTime );
        }
        /// <summary>
        /// 每帧最后更新
        /// </summary>
        void LateUpdate( )
        {
            // 游戏状态管理器
            GameStateManager.Instance.LateUpdate( Time.deltaTime );
        }
        /// <summary>
        /// 图形绘制
        /// </summary>
        void OnGUI( )
        {
            // 帧率管理器
            FpsManager.Instance.OnGUI( );
            // 调试信息管理器
            LogManager.Instance.OnGUI( );
        }
        /// <summary>
        /// 重置游戏
        /// </summary>
        public void Reset( )
        {
            // 定时器管理器
            TimerManager.Instance.Destroy( );
            // 声效管理器
            AudioManager.Instance.Destroy( );
            // 对象池管理器
            ObjectPoolManager.Instance.Destroy( );
        }
        /// <summary>
        /// 游戏结束
        /// </summary>
        public void GameOver(  )
        {
            // DestroyImmediate runs OnDestroy at once, so every manager is torn down before
            // Application.Quit is requested.
            DestroyImmediate(this.gameObject);
            Application.Quit();
        }
        /// <summary>
        /// 震动
        /// </summary>
        public void Vibrate(int num)
        {
            CodX.Android.AndroidCommons.Vibrate(num);
        }
    }
}
