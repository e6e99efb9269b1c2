using System.Collections.Generic;

namespace JALMEDEX
{
    /// <summary>
    /// 定时器管理器
    /// </summary>
    public sealed class TimerManager : Singleton< TimerManager >
    {
        /// <summary>
        /// 定时器列表
        /// </summary>
        List< Timer > mTimerList = new List< Timer >( );

        /// <summary>
        /// 添加定时器：seconds秒后触发；循环时每seconds秒触发，共count次（0为不限）
        /// </summary>
        public Timer AddTimer( float seconds, bool loop, int count, Timer.TimerAction action, params object[] args )
        {
            Timer timer = new Timer( seconds, loop, count, action, args );
            mTimerList.Add( timer );

            return timer;
        }
        /// <summary>
        /// 每帧更新
        /// </summary>
        public void Update( float fTick )
        {
            // A copy is walked, so callbacks may add timers or call Destroy.
            Timer[] timers = mTimerList.ToArray( );
            foreach( Timer timer in timers )
            {
                if( !mTimerList.Contains( timer ) )
                {
                    continue;
                }

                // A timer whose callback threw last frame is finished already and only removed.
                if( !timer.Finished )
                {
                    timer.Update( fTick );
                }

                if( timer.Finished )
                {
                    mTimerList.Remove( timer );
                }
            }
        }
        /// <summary>
        /// 销毁所有定时器
        /// </summary>
        public void Destroy( )
        {
            mTimerList.Clear( );
        }
    }
}
