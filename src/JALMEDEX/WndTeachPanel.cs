/*
 * Teaching panel window that can carry one callback, run when Button_Close is clicked and then
 * dropped so it fires once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace JALMEDEX
{
    //教学界面提示板
    public sealed class WndTeachPanel : Window<WndTeachPanel>
    {
        /// <summary>
        /// Pending callback; setCallBack replaces any earlier one that has not run yet.
        /// </summary>
        public System.Action m_callback = null;
        #region UI窗口静态函数
        public override string PrefabName
        {
            get { return "UI/TeachPanel"; }
        }

        //处理UI
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Close":
                    // Cleared after the call, so the next close does nothing unless setCallBack is
                    // called again.
                    if (m_callback != null) {
                        m_callback();
                        m_callback = null;
                    }
                    Hide();
                    break;
                default:
                    break;
            }
        }
        #endregion

        public void setCallBack(System.Action callback) {
            m_callback = callback;
        }
    }
}
