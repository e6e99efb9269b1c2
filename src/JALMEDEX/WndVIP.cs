/*
 * VIP window that draws its canvas through the UI camera and shows the player's diamond count,
 * refreshed from stored data on each show; Button_Close hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALMEDEX
{
    //VIP界面
    public sealed class WndVIP : Window<WndVIP>
    {

        private Text m_text_Diamond = null;

        #region UI窗口静态函数
        public override string PrefabName
        {
            get { return "UI/WndVIP"; }
        }

        public Text att_text_Diamond
        {
            get { return m_text_Diamond; }
        }
        // 窗口打开
        protected override void OnOpen()
        {
            // Camera-space canvas bound to the UIManager's UI camera, as the main HUD does.
            if (mCanvas != null)
            {
                mCanvas.renderMode = RenderMode.ScreenSpaceCamera;
                mCanvas.worldCamera = UIManager.Instance.UICamera;
            }
            m_text_Diamond = GetText("Text_Diamond");
        }

        protected override void OnShow()
        {
            m_text_Diamond.text = PlayerDataManager.Instance.att_player_cur_diamond.ToString();
        }
        //处理UI
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Buy":
                    break;
                case "Button_Close":
                    Hide();
                    Helper.PlayAudio("Close", 1);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
