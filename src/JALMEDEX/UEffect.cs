/*
 * Times an effect instance from the moment it is enabled and reports when its particle lifetime
 * has run out. Setting OnLifeTimeEnd computes LifeTime from the longest particle system, and
 * Update invokes that handler every frame once the elapsed time reaches it. OnEnable clears both
 * handlers and resets the timers, so handlers must be assigned after the object is activated;
 * UEffectManager follows that order by setting Active first.
 */
using System;
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// 特效节点
    /// </summary>
    public sealed class UEffect : MonoBehaviour
    {
        /// <summary>
        /// 计时，用于统计特效是否应该被释放
        /// </summary>
        float mCurTime = 0.0f;
        /// <summary>
        /// 特效节点所在的池子
        /// </summary>
        ObjectPool mPool = null;
        /// <summary>
        /// 粒子系统组件
        /// </summary>
        ParticleSystem mParticleSystem = null;
        /// <summary>
        /// 特效节点销毁事件
        /// </summary>
        Action< UEffect > onDestroyed = null;
        /// <summary>
        /// 特效节点生命时间结束事件
        /// </summary>
        Action< UEffect > onLifeTimeEnd = null;

        /// <summary>
        /// 生命时间，即当该特效节点创建后，生命为LifeTime秒
        /// </summary>
        public float LifeTime
        {
            get;
            set;
        }
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool Active
        {
            get
            {
                return gameObject.activeSelf;
            }
            set
            {
                gameObject.SetActive( value );
                // Play is called whether the object is being shown or hidden; activating also runs
                // OnEnable, which clears any handler set earlier.
                Play( );
            }
        }
        /// <summary>
        /// 特效节点来自的池子
        /// </summary>
        public ObjectPool Pool
        {
            get
            {
                return mPool;
            }
            set
            {
                mPool = value;
            }
        }
        /// <summary>
        /// 特效节点被销毁时的事件
        /// </summary>
        public Action< UEffect > OnDestroyed
        {
            get
            {
                return onDestroyed;
            }
            set
            {
                onDestroyed = value;
            }
        }
        /// <summary>
        /// 特效节点生命周期到时后的事件
        /// </summary>
        public Action< UEffect > OnLifeTimeEnd
        {
            get
            {
                return onLifeTimeEnd;
            }
            set
            {
                LifeTime = 0.0f;

                // LifeTime becomes the largest duration plus start delay among the active particle
                // systems on this object and its children. Example: systems of 1.5 s with a 0.5 s
                // delay and 3 s with no delay give 3 s. With no particle systems it stays 0, and
                // the handler fires on the next Update.
                ParticleSystem[] psArray = GetComponentsInChildren< ParticleSystem >( );
                for( int i = 0; i < psArray.Length; i++ )
                {
                    if( LifeTime < psArray[ i ].main.duration + psArray[ i ].main.startDelayMultiplier )
                    {
                        LifeTime = psArray[ i ].main.duration + psArray[ i ].main.startDelayMultiplier;
                    }
                }

                onLifeTimeEnd = value;
            }
        }
        void Awake( )
        {
            mParticleSystem = transform.GetComponent< ParticleSystem >( );
        }
        void Update( )
        {
            mCurTime += Time.deltaTime;

            // The handler is not cleared after it fires, so it runs again every frame until it
            // disables or destroys the object.
            if (mCurTime >= LifeTime
                && null != onLifeTimeEnd )
            {
                onLifeTimeEnd(this);
            }
        }
        void OnEnable( )
        {
            onDestroyed = null;
            onLifeTimeEnd = null;

            LifeTime = 0.0f;
            mCurTime = 0.0f;
        }
        void OnDisable( )
        {
            LifeTime = 0.0f;
            mCurTime = 0.0f;
        }
        void OnDestroy( )
        {
            if ( null != onDestroyed )
            {
                onDestroyed( this );
            }
        }
        /// <summary>
        /// 开始播放特效
        /// </summary>
        public void Play( )
        {
            if (mParticleSystem != null)
            {
                mParticleSystem.Play();
            }
        }
    }
}
