using System;
using System.Collections.Generic;

namespace JALMEDEX
{
    /// <summary>
    /// 消息管理器
    /// </summary>
    public sealed class MsgManager : Singleton< MsgManager >
    {
        /// <summary>
        /// 处理函数 键：消息名称
        /// </summary>
        Dictionary< string, List< Action< Message > > > mHandlerHash = new Dictionary< string, List< Action< Message > > >( );
        /// <summary>
        /// 待下次Update发送的消息
        /// </summary>
        List< Message > mPostList = new List< Message >( );

        /// <summary>
        /// 注册消息处理函数
        /// </summary>
        public void Register( string name, Action< Message > handler )
        {
            List< Action< Message > > list = null;
            if( !mHandlerHash.TryGetValue( name, out list ) )
            {
                list = new List< Action< Message > >( );
                mHandlerHash.Add( name, list );
            }

            if( !list.Contains( handler ) )
            {
                list.Add( handler );
            }
        }
        /// <summary>
        /// 注销消息处理函数
        /// </summary>
        public void Unregister( string name, Action< Message > handler )
        {
            List< Action< Message > > list = null;
            if( mHandlerHash.TryGetValue( name, out list ) )
            {
                list.Remove( handler );
            }
        }
        /// <summary>
        /// 立即发送消息
        /// </summary>
        public void SendMessage( Message msg )
        {
            List< Action< Message > > list = null;
            if( !mHandlerHash.TryGetValue( msg.Name, out list ) )
            {
                return;
            }

            // A copy is called, so a handler may unregister itself or others.
            foreach( Action< Message > handler in list.ToArray( ) )
            {
                handler( msg );
            }
        }
        /// <summary>
        /// 投递消息，下次Update时发送
        /// </summary>
        public void PostMessage( Message msg )
        {
            mPostList.Add( msg );
        }
        /// <summary>
        /// 每帧更新：发送投递的消息
        /// </summary>
        public void Update( float fTick )
        {
            // Messages posted while these are sent wait for the next Update.
            List< Message > list = mPostList;
            mPostList = new List< Message >( );

            foreach( Message msg in list )
            {
                SendMessage( msg );
            }
        }
        /// <summary>
        /// 销毁
        /// </summary>
        public void Destroy( )
        {
            mHandlerHash.Clear( );
            mPostList.Clear( );
        }
    }
}
