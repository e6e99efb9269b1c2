/*
 * UICamera searches the scene by name on every access, with no caching, and gives null when no
 * such object or Camera component exists.
 */
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// UI管理器
    /// </summary>
    public sealed class UIManager : Singleton< UIManager >
    {
        /// <summary>
        /// 画布使用的相机：场景中名为UICamera的对象上的相机，没有时为null
        /// </summary>
        public Camera UICamera
        {
            get
            {
                GameObject obj = GameObject.Find( "UICamera" );

                return obj != null ? obj.GetComponent< Camera >( ) : null;
            }
        }
    }
}
