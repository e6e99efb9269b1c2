/*
 * Spawns particle effects from an object pool or by instantiating a loaded prefab, tracks them in
 * mEffectList and removes them later. Each Play method loads the object, ensures it has a UEffect,
 * records its pool when pooling is requested and activates it. It then arms removal through either
 * the UEffect lifetime handler or a TimerManager timer, and finally places the object.
 * DestroyEffect and TimerDestroyEffect drop an effect from the list and either unspawn it into its
 * pool or destroy it; Destroy does the same for everything still tracked.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

namespace JALMEDEX
{

    /// <summary>
    /// 特效管理器
    /// </summary>
    public class UEffectManager : Singleton< UEffectManager >
    {
        /// <summary>
        /// 特效列表
        /// </summary>
        List< UEffect > mEffectList = new List< UEffect >( );

        /// <summary>
        /// 销毁
        /// </summary>
        public void Destroy( )
        {
            foreach( UEffect effect in mEffectList )
            {
                // Entries whose object Unity has already destroyed compare equal to null and are
                // skipped.
                if( effect != null )
                {
                    // 如果池不为空则归池
                    if ( effect.Pool != null )
                    {
                        effect.Pool.Unspawn( effect.gameObject );
                    }
                    // 否则销毁
                    else
                    {
                        MonoBehaviour.Destroy( effect.gameObject );
                    }
                }
            }
            mEffectList.Clear( );
        }

        public void DestroyEffect( UEffect effect )
        {
            if( effect == null )
            {
                return;
            }

            mEffectList.Remove( effect );

            if( effect.Pool != null )
            {
                effect.Pool.Unspawn( effect.gameObject );
            }
            else
            {
                // Effects created without a pool have Pool null and are destroyed outright instead
                // of being reused.
                MonoBehaviour.Destroy( effect.gameObject );
            }
        }

        public void TimerDestroyEffect( params object[] param )
        {
            // Expects the effect as the first timer argument, the way the Play methods pass it to
            // AddTimer.
            UEffect effect = (UEffect)param[ 0 ];
            
            mEffectList.Remove( effect );

            if( effect.Pool != null )
            {
                effect.Pool.Unspawn( effect.gameObject );
            }
            else
            {
                MonoBehaviour.Destroy( effect.gameObject );
            }
        }

        /// <summary>
        /// 加载特效
        /// </summary>
        /// <param name="name">特效名称</param>
        /// <param name="pool">是否缓存进池</param>
        /// <param name="active">是否激活</param>
        /// <returns>游戏对象</returns>
        private GameObject LoadEffectObj( string name, bool pool, bool active )
        {
            GameObject obj = null;
            if( pool )
            {
                // The pool's Spawn receives the active flag. Only the non-pooled branch checks for
                // a missing asset, logging an error and returning null.
                obj = ObjectPoolManager.Instance.GetPool( name ).Spawn( active );
            }
            else
            {
                GameObject asset = ResourceManager.Instance.LoadGameObject( name );

                if( asset == null )
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("the name \"{0}\" of effect is not exist!!!", name);
                    LogManager.Instance.Log(sb.ToString(), LogManager.ELogType.ELT_Error);
                    return null;
                }

                obj = MonoBehaviour.Instantiate( asset );
                obj.SetActive( active );
            }

            return obj;
        }

        public void PlayEffectInWorld( string name, bool pool, Vector3 pos, Quaternion rotation, bool effectPool, float deTime, bool active = true )
        {
            GameObject effectObj = LoadEffectObj( name, pool, active );
            if( effectObj == null )
            {
                return;
            }
            UEffect effect = effectObj.GetComponent< UEffect >( );
            if( effect == null )
            {
                effect = effectObj.AddComponent< UEffect >( );
            }
            // The pool is looked up by the same name used to spawn, so removal returns the object
            // to the pool it came from.
            effect.Pool = pool ? ObjectPoolManager.Instance.GetPool( name ): null;
            // Activation comes before the lifetime handler is set, because enabling runs
            // UEffect.OnEnable, which clears its handlers.
            effect.Active = active;
            if ( !effectPool )
            {
				// Lifetime-based removal: DestroyEffect runs once the particle lifetime measured
				// by UEffect has elapsed.
				effect.OnLifeTimeEnd = DestroyEffect;
            }
            else
            {
                // Timer-based removal: TimerDestroyEffect receives the effect as its argument, and
                // the particle lifetime is not used.
                TimerManager.Instance.AddTimer( deTime, false, 0, TimerDestroyEffect, effect );
            }
            effectObj.transform.position = pos;
            effectObj.transform.rotation = rotation;

            mEffectList.Add( effect );
        }

        public void PlayEffectRelativeToUnit( string name, bool pool, GameObject unit, float angle, float dis, Vector3 position, Vector3 rotation, bool effectPool, float deTime, bool active = true )
        {
            GameObject effectObj = LoadEffectObj( name, pool, active );
            if( effectObj == null )
            {
                return;
            }
            UEffect effect = effectObj.GetComponent< UEffect >( );
            if( effect == null )
            {
                effect = effectObj.AddComponent< UEffect >( );
            }
            effect.Pool = pool ? ObjectPoolManager.Instance.GetPool( name ): null;
            effect.Active = active;
            if ( !effectPool )
            {
                effect.OnLifeTimeEnd = DestroyEffect;
            }
            else
            {
                TimerManager.Instance.AddTimer( deTime, false, 0, TimerDestroyEffect, effect );
            }

            // Example: angle 90 and dis 2, for a unit at the origin facing +Z, give direction +X
            // and a start position of (2, 0, 0).
            Vector3 direction = Quaternion.AngleAxis( angle, new Vector3( 0.0f, 1.0f, 0.0f ) ) * unit.transform.forward; // 单位朝向绕轴（0, 1, 0）转angle度后的矢量
            Vector3 posTemp = unit.transform.position + direction * dis;
            effectObj.transform.position = posTemp;
            // Facing the unit's forward first makes the x and y offsets below run along the unit's
            // right and up; position.z is not applied.
            effectObj.transform.forward = unit.transform.forward;
            effectObj.transform.position += effectObj.transform.right * position.x;
            effectObj.transform.position += effectObj.transform.up * position.y;
            // These euler angles replace the facing set above, while the offsets already applied
            // keep their positions.
            effectObj.transform.eulerAngles = rotation;

            mEffectList.Add( effect );
        }

        /// <summary>
        /// 在虚拟节点的位置播放特效
        /// </summary>
        /// <param name="name">特效名称</param>
        /// <param name="dummy">绑定特效位置的虚拟节点</param>
        public void PlayEffectPosIsDummy(string name, bool pool, GameObject dummy, Quaternion rotation, bool effectPool, float deTime, bool active = true)
        {
            GameObject effectObj = LoadEffectObj( name, pool, active );
            if( effectObj == null )
            {
                return;
            }
            UEffect effect = effectObj.GetComponent< UEffect >( );
            if( effect == null )
            {
                effect = effectObj.AddComponent< UEffect >( );
            }
            effect.Pool = pool ? ObjectPoolManager.Instance.GetPool( name ): null;
            effect.Active = active;
            if ( !effectPool )
            {
				effect.OnLifeTimeEnd = DestroyEffect;
            }
            else
            {
                TimerManager.Instance.AddTimer( deTime, false, 0, TimerDestroyEffect, effect );
            }
            // Only the dummy's position is copied, so the effect does not follow the dummy
            // afterwards.
            effectObj.transform.position = dummy.transform.position;
            effectObj.transform.rotation = rotation;

            mEffectList.Add( effect );
        }

        /// <summary>
        /// 以特效脚本接口播放特效
        /// </summary>
        /// <param name="name">特效名称</param>
        /// <param name="dummy">绑定特效的虚拟节点</param>
        /// <returns>UEffect脚本实例</returns>
        public UEffect PlayEffectInDummy( string name, bool pool, GameObject dummy, bool effectPool, float deTime, bool active = true, Action< UEffect > finishHandler = null, Timer.TimerAction finishTimerHandler = null )
        {
            GameObject effectObj = LoadEffectObj( name, pool, active );
            if( effectObj == null )
            {
                return null;
            }
            UEffect effect = effectObj.GetComponent< UEffect >( );
            if( effect == null )
            {
                effect = effectObj.AddComponent< UEffect >( );
            }

            effect.Pool = pool ? ObjectPoolManager.Instance.GetPool( name ): null;
            effect.Active = active;
            if ( !effectPool )
            {
                // finishHandler may be null; then no lifetime callback fires and nothing here
                // removes the effect.
                effect.OnLifeTimeEnd = finishHandler;
            }
            else
            {
                // finishTimerHandler receives the effect as its timer argument.
                TimerManager.Instance.AddTimer( deTime, false, 0, finishTimerHandler, effect );
            }
            
            // Parenting keeps the effect's local transform and makes it move with the dummy; the
            // UEffect is returned so the caller can later pass it to DestroyEffect.
            Helper.AddChild( effectObj, dummy );
            mEffectList.Add( effect );

            return effect;
        }
    }
}
