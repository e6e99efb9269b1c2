using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// 输入管理器
    /// </summary>
    public sealed class InputManager : Singleton< InputManager >
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public InputManager( ) { }
    }
}
