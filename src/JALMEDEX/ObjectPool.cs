/*
 * Keeps reusable instances of one resource path per pool, and ObjectPoolManager keeps one pool per
 * path. Spawn hands out the oldest free instance or instantiates a new one, Unspawn hides an
 * object and puts it back on the free list, and Destroy removes every tracked instance. mObjects
 * holds every instance the pool knows of and mFreeObjects the hidden ones ready for reuse; before
 * each Spawn both drop entries Unity has already destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// 对象池，一个资源路径一个池
    /// </summary>
    public sealed class ObjectPool
    {
        /// <summary>
        /// 资源路径
        /// </summary>
        string mPath = null;
        /// <summary>
        /// 池中所有对象
        /// </summary>
        List< GameObject > mObjects = new List< GameObject >( );
        /// <summary>
        /// 未使用的对象
        /// </summary>
        List< GameObject > mFreeObjects = new List< GameObject >( );

        public ObjectPool( string path, int prewarm )
        {
            mPath = path;

            // Prewarming stops at the first failed load, so a missing resource leaves the pool
            // empty rather than full of nulls.
            for( int i = 0; i < prewarm; i++ )
            {
                GameObject obj = Create( );
                if( obj == null )
                {
                    break;
                }
                obj.SetActive( false );
                mFreeObjects.Add( obj );
            }
        }
        /// <summary>
        /// 取出对象，无空闲时实例化资源；资源不存在时返回null
        /// </summary>
        public GameObject Spawn( bool active = true )
        {
            // Objects destroyed elsewhere (with a parent or a scene) compare equal to null.
            mFreeObjects.RemoveAll( obj => obj == null );
            mObjects.RemoveAll( obj => obj == null );

            GameObject spawned = null;
            if( mFreeObjects.Count > 0 )
            {
                // Taking from the front reuses free objects in the order they were returned.
                spawned = mFreeObjects[ 0 ];
                mFreeObjects.RemoveAt( 0 );
            }
            else
            {
                spawned = Create( );
                if( spawned == null )
                {
                    return null;
                }
            }

            // Spawn(false) hands the object out still hidden.
            spawned.SetActive( active );

            return spawned;
        }
        /// <summary>
        /// 归还对象：隐藏并保留
        /// </summary>
        public void Unspawn( GameObject obj )
        {
            if( obj == null )
            {
                return;
            }

            obj.SetActive( false );

            // Returning an object twice, or one made elsewhere, still leaves a single entry in
            // each list, and an outside object is adopted and destroyed with the pool.
            if( !mFreeObjects.Contains( obj ) )
            {
                mFreeObjects.Add( obj );
            }
            if( !mObjects.Contains( obj ) )
            {
                mObjects.Add( obj );
            }
        }
        /// <summary>
        /// 销毁池中所有对象
        /// </summary>
        public void Destroy( )
        {
            foreach( GameObject obj in mObjects )
            {
                if( obj != null )
                {
                    Object.Destroy( obj );
                }
            }

            mObjects.Clear( );
            mFreeObjects.Clear( );
        }
        /// <summary>
        /// 实例化资源
        /// </summary>
        GameObject Create( )
        {
            GameObject prefab = ResourceManager.Instance.LoadGameObject( mPath );
            if( prefab == null )
            {
                return null;
            }

            GameObject obj = Object.Instantiate( prefab );
            mObjects.Add( obj );

            return obj;
        }
    }

    /// <summary>
    /// 对象池管理器
    /// </summary>
    public sealed class ObjectPoolManager : Singleton< ObjectPoolManager >
    {
        /// <summary>
        /// 池 键：资源路径
        /// </summary>
        Dictionary< string, ObjectPool > mPools = new Dictionary< string, ObjectPool >( );

        /// <summary>
        /// 取得路径的池，首次创建时预先实例化prewarm个
        /// </summary>
        public ObjectPool GetPool( string path, int prewarm = 0 )
        {
            ObjectPool pool = null;
            // prewarm counts only when the path's pool is first made; later calls with another
            // number return the existing pool unchanged.
            if( !mPools.TryGetValue( path, out pool ) )
            {
                pool = new ObjectPool( path, prewarm );
                mPools.Add( path, pool );
            }

            return pool;
        }
        /// <summary>
        /// 销毁所有池
        /// </summary>
        public void Destroy( )
        {
            foreach( ObjectPool pool in mPools.Values )
            {
                // Every pool destroys its objects and then the table is cleared, so a later
                // GetPool builds a fresh pool.
                pool.Destroy( );
            }

            mPools.Clear( );
        }
    }
}
