/*
 * Passes each message to Unity's log as an error or a warning and keeps the latest few for the
 * screen, where OnGUI draws them as stacked labels. Init clears the kept messages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// 调试信息管理器
    /// </summary>
    public sealed class LogManager : Singleton< LogManager >
    {
        /// <summary>
        /// 日志类型
        /// </summary>
        public enum ELogType
        {
            ELT_Warning,
            ELT_Error,
        }

        /// <summary>
        /// 屏幕上保留的条数
        /// </summary>
        const int MaxCount = 5;
        /// <summary>
        /// 最近的调试信息
        /// </summary>
        List< string > mLogList = new List< string >( );

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init( )
        {
            mLogList.Clear( );
        }
        /// <summary>
        /// 输出调试信息
        /// </summary>
        public void Log( string text, ELogType type )
        {
            if( type == ELogType.ELT_Error )
            {
                Debug.LogError( text );
            }
            else
            {
                Debug.LogWarning( text );
            }

            mLogList.Add( text );
            // When a sixth message arrives the oldest is dropped, so the list stays at most
            // MaxCount long and in arrival order.
            if( mLogList.Count > MaxCount )
            {
                mLogList.RemoveAt( 0 );
            }
        }
        /// <summary>
        /// 在屏幕上显示调试信息
        /// </summary>
        public void OnGUI( )
        {
            for( int i = 0; i < mLogList.Count; i++ )
            {
                // Rows start at y 40, under the 40-pixel band the frame-rate label uses, and step
                // 20 pixels, so the fifth message sits at y 120.
                GUI.Label( new Rect( 0, 40 + i * 20, Screen.width, 20 ), mLogList[ i ] );
            }
        }
    }
}
