using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace JALMEDEX
{
    /// <summary>
    /// 资源管理器
    /// </summary>
    public sealed class ResourceManager : Singleton< ResourceManager >
    {
        /// <summary>
        /// 准备资源系统，完成后回调（资源随包，无需下载）
        /// </summary>
        public void PrepareSystem( Action callback )
        {
            if( callback != null )
            {
                callback( );
            }
        }
        /// <summary>
        /// 加载资源，不存在时返回null
        /// </summary>
        public Object LoadObject( string path, Type type )
        {
            return Resources.Load( path, type );
        }
        /// <summary>
        /// 加载预制体，不存在时返回null
        /// </summary>
        public GameObject LoadGameObject( string path )
        {
            return Resources.Load( path, typeof( GameObject ) ) as GameObject;
        }
        /// <summary>
        /// 卸载资源
        /// </summary>
        public void UnloadAsset( Object asset )
        {
            // Prefabs cannot be unloaded one by one; UnLoad frees them once unused.
            if( asset == null || asset is GameObject )
            {
                return;
            }

            Resources.UnloadAsset( asset );
        }
        /// <summary>
        /// 卸载所有未使用的资源
        /// </summary>
        public void UnLoad( )
        {
            Resources.UnloadUnusedAssets( );
        }
    }
}
