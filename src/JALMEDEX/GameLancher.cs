/*
 * Caps the frame rate at 30 and runs MathFunc.MathBase.InitBase. It then asks ResourceManager to
 * prepare; when that reports back, GameManager is attached to the object tagged GameManager, which
 * is kept across scene loads.
 */
using System;
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// 游戏启动器
    /// </summary>
    public sealed class GameLancher : MonoBehaviour
    {
        /// <summary>
        /// 设置目标帧率
        /// </summary>
        void Awake( )
        {
            Application.targetFrameRate = 30;
        }
        /// <summary>
        /// 启动并初始化游戏
        /// </summary>
        void Start()
        {
            MathFunc.MathBase.InitBase();
            ResourceManager.Instance.PrepareSystem( onSystemPrepared );
        }
        static Action onSystemPrepared = ( ) =>{
            GameObject game = GameObject.FindWithTag( "GameManager" );
            // Without a tagged object, nothing is attached and the managers are never initialized.
            if( null != game )
            {
                game.AddComponent<GameManager>();
                DontDestroyOnLoad(game);
            }
        };
    }
}
