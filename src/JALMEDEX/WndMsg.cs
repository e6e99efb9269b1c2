/*
 * Window with no behavior of its own beyond naming its prefab, UI/WndMsg.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALMEDEX
{
    public sealed class WndMsg : Window<WndMsg>
    {
        #region UI窗口静态函数
        public override string PrefabName
        {
            get { return "UI/WndMsg"; }
        }
        #endregion
    }
}
