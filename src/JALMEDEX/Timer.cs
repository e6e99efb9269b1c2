namespace JALMEDEX
{
    /// <summary>
    /// 定时器
    /// </summary>
    public sealed class Timer
    {
        /// <summary>
        /// 定时器回调
        /// </summary>
        public delegate void TimerAction( params object[] args );

        /// <summary>
        /// 间隔秒数
        /// </summary>
        float mSeconds = 0.0f;
        /// <summary>
        /// 是否循环
        /// </summary>
        bool mLoop = false;
        /// <summary>
        /// 循环次数，0为不限
        /// </summary>
        int mCount = 0;
        /// <summary>
        /// 已触发次数
        /// </summary>
        int mFired = 0;
        /// <summary>
        /// 计时
        /// </summary>
        float mElapsed = 0.0f;
        /// <summary>
        /// 回调及参数
        /// </summary>
        TimerAction mAction = null;
        object[] mArgs = null;

        public Timer( float seconds, bool loop, int count, TimerAction action, object[] args )
        {
            mSeconds = seconds;
            mLoop = loop;
            mCount = count;
            mAction = action;
            mArgs = args;
        }
        /// <summary>
        /// 是否已结束
        /// </summary>
        public bool Finished
        {
            get
            {
                return mLoop ? mCount > 0 && mFired >= mCount : mFired > 0;
            }
        }
        /// <summary>
        /// 计时，到时触发回调
        /// </summary>
        public void Update( float fTick )
        {
            mElapsed += fTick;
            if( mElapsed < mSeconds )
            {
                return;
            }

            // The count is raised before the call, so a throwing callback does not fire again.
            mElapsed -= mSeconds;
            mFired++;

            if( mAction != null )
            {
                mAction( mArgs );
            }
        }
    }
}
