/*
 * Creates one FpsDisplayer object that survives scene loads and lets it count frames, but turns
 * its own drawing off so the rate is drawn here instead. Init must run before OnGUI shows
 * anything, and a second Init does nothing.
 */
using UnityEngine;
using PelmeRix;

namespace JALMEDEX
{
    /// <summary>
    /// 帧率管理器：由FpsDisplayer统计，在GameManager的OnGUI中显示
    /// </summary>
    public sealed class FpsManager : Singleton< FpsManager >
    {
        /// <summary>
        /// 帧率统计组件
        /// </summary>
        FpsDisplayer mDisplayer = null;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init( )
        {
            if( mDisplayer != null )
            {
                return;
            }

            GameObject obj = new GameObject( "FpsDisplayer" );
            GameObject.DontDestroyOnLoad( obj );
            mDisplayer = obj.AddComponent< FpsDisplayer >( );
            // Drawn by OnGUI below instead.
            mDisplayer.m_isOnGui = false;
        }
        /// <summary>
        /// 每帧更新（FpsDisplayer自行统计）
        /// </summary>
        public void Update( float fTick )
        {
        }
        /// <summary>
        /// 显示帧率
        /// </summary>
        public void OnGUI( )
        {
            if( mDisplayer == null )
            {
                return;
            }

            // The left edge is the screen width minus the displayer's width, so the label sits
            // flush right: on a 1080-wide screen with width 200 it spans x 880 to 1080, 40 pixels
            // high.
            GUI.Label( new Rect( Screen.width - mDisplayer.m_width, 0, mDisplayer.m_width, 40 ), "FPS:" + mDisplayer.getFpsStr( ) );
        }
    }
}
