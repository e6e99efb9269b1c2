/*
 * Plays pooled sound effects and one background track, keeping every spawned effect source in
 * lists keyed by its resource name. Play spawns a pooled object and names it after that key, so
 * its pool can be found again from gameObject.name, then adds its AudioSource to mAudioHash.
 * Update must run each frame: it reapplies the mute flags and returns every source that has
 * stopped playing to its pool. Stop only halts playback and leaves the release to the next Update.
 * Destroy returns all effect sources and the background source to their pools and empties both
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// 声效管理器
    /// </summary>
    public sealed class AudioManager : Singleton<AudioManager>
    {
        /// <summary>
        /// 背景音乐音源组件
        /// </summary>
        AudioSource mBgmSource = null;
        /// <summary>
        /// 受AudioListener音量控制
        /// </summary>
        bool mMute = false;
        /// <summary>
        /// 静音背景音乐
        /// </summary>
        bool mMuteOfMusic = false;
        /// <summary>
        /// 静音音效
        /// </summary>
        bool mMuteOfAudioEffect = false;
        /// <summary>
        /// 待释放的声源 键：声效资源名称 值：声源列表
        /// </summary>
        Dictionary< String, List< AudioSource > > mHandleHash = new Dictionary< string, List< AudioSource > >( );
        /// <summary>
        /// 声源 键：声效资源名称 值：声源列表 一个键对应多个声源
        /// </summary>
        Dictionary< String, List< AudioSource > > mAudioHash = new Dictionary< string, List< AudioSource > >( );

        /// <summary>
        /// 是否开启背景音乐
        /// </summary>
        public bool MuteOfMusic
        {
            get
            {
                return mMuteOfMusic;
            }
            set
            {
                mMuteOfMusic = value;
            
                if( mBgmSource != null )
                {
                    // Applies at once to the current background source; a later PlayBgm applies
                    // the flag when it spawns the new track.
                    mBgmSource.mute = mMute || mMuteOfMusic;
                }
            }
        }
        /// <summary>
        /// 是否开启音效
        /// </summary>
        public bool MuteOfAudioEffect
        {
            get
            {
                return mMuteOfAudioEffect;
            }
            set
            {
                // Not pushed to playing sources here; Update reassigns mute on every tracked
                // source each frame, so the change shows on the next Update.
                mMuteOfAudioEffect = value;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            return;
        }
        /// <summary>
        /// 销毁
        /// </summary>
        public void Destroy()
        {
            foreach( KeyValuePair< String, List< AudioSource > > pair in mAudioHash )
            {
                foreach( AudioSource audioSource in pair.Value )
                {
                    if( audioSource != null )
                    {
                        // GetPool is keyed by gameObject.name, which Play set to the resource
                        // name, so each source goes back to the pool it came from.
                        ObjectPoolManager.Instance.GetPool( audioSource.gameObject.name ).Unspawn( audioSource.gameObject );
                    }
                }
            }

            mAudioHash.Clear( );
            mHandleHash.Clear( );

            // 清理背景音乐
            if( mBgmSource != null )
            {
                ObjectPoolManager.Instance.GetPool( mBgmSource.gameObject.name ).Unspawn( mBgmSource.gameObject );
                mBgmSource = null;
            }
        }
        /// <summary>
        /// 每帧更新
        /// </summary>
        /// <param name="fTick"></param>
        public void Update( float fTick )
        {
            // Finished sources are gathered first and released in a second pass, because removing
            // from mAudioHash or its lists while enumerating them would throw
            // InvalidOperationException.
            mHandleHash.Clear( );

            foreach( KeyValuePair< String, List< AudioSource > > pair in mAudioHash )
            {
                foreach( AudioSource audioSource in pair.Value )
                {
                    audioSource.mute = mMute || mMuteOfAudioEffect;
                    // A source halted by Stop also reports not playing, so it is released here as
                    // well.
                    if( !audioSource.isPlaying )
                    {
                        List< AudioSource > temp = null;
                        if( mHandleHash.ContainsKey( pair.Key ) )
                        {
                            temp = mHandleHash[ pair.Key ];
                        }
                        else
                        {
                            temp = new List< AudioSource >( );
                            mHandleHash.Add( pair.Key, temp );
                        }
                        temp.Add( audioSource );
                    }
                }
            }

            foreach( KeyValuePair< String, List< AudioSource > > pair in mHandleHash )
            {
                List< AudioSource > audioSourceList = mAudioHash[ pair.Key ];

                foreach( AudioSource audioSource in pair.Value )
                {
                    // 释放音效源
                    ObjectPoolManager.Instance.GetPool( audioSource.gameObject.name ).Unspawn( audioSource.gameObject );
                    // 移除音效源
                    audioSourceList.Remove( audioSource );
                }

                // Example: two sources under one key, both finished: both are unspawned, the list
                // reaches 0 and the key is dropped, so a later Play creates a fresh list.
                if( audioSourceList.Count == 0 )
                {
                    mAudioHash.Remove( pair.Key );
                }
            }
        }
        /// <summary>
        /// 检查是否可以播放
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>bool值，指示检查是否通过</returns>
        private bool CheckInstanceCount( string name, int instanceCount )
        {
            // Counts tracked sources under every key whose object name equals name. With the
            // default limit of 3, a fourth concurrent play of the same sound is refused until one
            // finishes and Update releases it; a limit of 0 or less always refuses.
            int count = 0;
            foreach( KeyValuePair< String, List< AudioSource > > pair in mAudioHash )
            {
                foreach( AudioSource audioSource in pair.Value )
                {
                    if( audioSource.gameObject.name == name )
                    {
                        count++;
                    }
                }
            }		    

            if( count >= instanceCount )
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="name">背景音乐名称</param>
        public AudioSource PlayBgm( string name )
        {
            // The new track is spawned before the old one is stopped and unspawned. Mute is set
            // here but Play is not called; the source is returned to the caller.
            GameObject obj = ObjectPoolManager.Instance.GetPool( name ).Spawn( );
            obj.name = name;

            AudioSource audioSource = obj.GetComponent< AudioSource >( );
            audioSource.mute = mMute || mMuteOfMusic;

            if( mBgmSource != null )
            {
                mBgmSource.Stop( );
                ObjectPoolManager.Instance.GetPool( mBgmSource.gameObject.name ).Unspawn( mBgmSource.gameObject );
            }

            mBgmSource = audioSource;

            return audioSource;
        }
        /// <summary>
        /// 播放声效
        /// </summary>
        /// <param name="name">声效名称</param>
        public AudioSource Play( string name, int instanceCount = 3 )
        {
            if( String.IsNullOrEmpty( name ) )
            {
                return null;
            }

            // Returns null and plays nothing for an empty name, or once the name already has
            // instanceCount tracked sources.
            if( !CheckInstanceCount( name, instanceCount ) )
            {
                return null;
            }

            List< AudioSource > list = null;

            if( !mAudioHash.ContainsKey( name ) )
            {
                list = new List< AudioSource >( );
                mAudioHash.Add( name, list );
            }
            else
            {
                list = mAudioHash[ name ];
            }

            GameObject obj = ObjectPoolManager.Instance.GetPool( name ).Spawn( );
            obj.name = name;

            AudioSource audioSource = obj.GetComponent< AudioSource >( );
            audioSource.mute = mMute || mMuteOfAudioEffect;
            
            audioSource.Play( );
            list.Add( audioSource );

            return audioSource;
        }
        /// <summary>
        /// 关闭声效
        /// </summary>
        /// <param name="name">声效名称</param>
        public void Stop( String name, bool justStopFirst = false )
        {
            if( !mAudioHash.ContainsKey( name ) )
            {
                return;
            }

            List< AudioSource > list = mAudioHash[ name ];
            if( list == null || list.Count == 0 )
            {
                return;
            }

            if( justStopFirst )
            {
                // Stops only the earliest-added source still tracked for the name; stopped sources
                // stay in the list until Update releases them.
                list[ 0 ].Stop( );
            }
            else
            {
                foreach( AudioSource audioSource in list )
                {
                    audioSource.Stop( );
                }
            }
        }
    }
}
