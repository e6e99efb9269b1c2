/*
 * Relays Unity's collision and trigger callbacks on this GameObject to public delegates, so other
 * code can react to physics events without writing its own MonoBehaviour. Each call passes the
 * event data plus this component's transform, which lets one handler serve several objects. A
 * delegate left null turns its event into a no-op.
 */
using UnityEngine;
using System;

namespace JALMEDEX
{
    /// <summary>
    /// 物理碰撞相关接口类
    /// </summary>
    public sealed class UPhysicsAction : MonoBehaviour
    {
        /// <summary>
        /// Assigning with = replaces any earlier handler, while += chains several.
        /// </summary>
        public Action<Collision, Transform> OnCollisionEnterAction;
        public Action<Collision, Transform> OnCollisionExitAction;
        public Action<Collision, Transform> OnCollisionStayAction;

        /// <summary>
        /// Unity raises trigger callbacks only when one of the two colliders is a trigger;
        /// collision callbacks require a Rigidbody on at least one side.
        /// </summary>
        public Action<Collider, Transform> OnTriggerEnterAction;
        public Action<Collider, Transform> OnTriggerExitAction;
        public Action<Collider, Transform> OnTriggerStayAction;

        //////////////////////////////////////////////////////////////////////////
        private void OnCollisionEnter(Collision collision)
        {
            if (null != OnCollisionEnterAction)
            {
                OnCollisionEnterAction(collision, transform);
            }
        }
        private void OnCollisionExit(Collision collision)
        {
            if (null != OnCollisionExitAction)
            {
                OnCollisionExitAction(collision, transform);
            }
        }
        private void OnCollisionStay(Collision collision)
        {
            if (null != OnCollisionStayAction)
            {
                OnCollisionStayAction(collision, transform);
            }
        }

        //////////////////////////////////////////////////////////////////////////
        private void OnTriggerEnter(Collider collider)
        {
            if (null != OnTriggerEnterAction)
            {
                OnTriggerEnterAction(collider, transform);
            }
        }
        private void OnTriggerExit(Collider collider)
        {
            if (null != OnTriggerExitAction)
            {
                OnTriggerExitAction(collider, transform);
            }
        }
        private void OnTriggerStay(Collider collider)
        {
            if (null != OnTriggerStayAction)
            {
                OnTriggerStayAction(collider, transform);
            }
        }
    }
}
