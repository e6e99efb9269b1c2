/*
 * Shows the sign-in window of five fixed slots, each an ItemSignIn wrapping the images, texts and
 * button named with its slot number. OnOpen reads each slot's state and reward from
 * NumericalManager's sign list and places the diamond node at the row of the current sign index.
 * Clicking any slot button or Button_Get shows that node and plays WndSignIn_ZS; when it ends,
 * mAnim is turned off and SignInZsMotion plays. GetSign claims the current slot through
 * PlayerDataManager and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace JALMEDEX
{
    //签到界面
    public sealed class WndSignIn : Window<WndSignIn>
    {
        //暂时5个
        ItemSignIn[] m_item_signins = new ItemSignIn[5];
        private RectTransform m_node_zuanshi = null;
        private SignInZsMotion m_motion = null;
        /// <summary>
        /// One anchored position per slot, top to bottom; att_cursign_index 1 puts the node at
        /// (0,234) and 5 at (0,-227).
        /// </summary>
        static Vector2[] msZuanshiPos = new Vector2[] { new Vector2(0,234),new Vector2(0,124),new Vector2(0,13),new Vector2(0,-101),new Vector2(0,-227) };
        /// <summary>
        /// Slot icons: index 0 from IconOk for claimed slots, index 1 from IconTime for locked
        /// ones.
        /// </summary>
        private Sprite[] m_perfect_sprites = new Sprite[2];
        #region UI窗口静态函数
        public override string PrefabName
        {
            get { return "UI/WndSignIn"; }
        }
        // 窗口打开
        protected override void OnOpen()
        {
            m_perfect_sprites[0] = Singleton<ResourceManager>.Instance.LoadObject("UI/Texture/IconOk", typeof(Sprite)) as Sprite;
            m_perfect_sprites[1] = Singleton<ResourceManager>.Instance.LoadObject("UI/Texture/IconTime", typeof(Sprite)) as Sprite;
            //数据
            List<SignNumerical> slist = Singleton<NumericalManager>.Instance.GetSignList();
            // The sign list must hold at least five entries, one per slot, since slist[i] is read
            // for each.
            for (int i = 0; i < m_item_signins.Length; ++i) {
                //根据数量构造ItemSignIn对象
                Image etImg_bg = GetImage("Image_Bg#" + i);
                Image etImg_icon = GetImage("Image_Item#" + i);
                Text etText_reward = GetText("Text_Item#" + i);
                Button etBt_get = GetButton("Button_Item#" + i);
                Text etText_enId = GetText("Text_EnId#" + i);
                Text etText_cnId = GetText("Text_CnId#" + i);
                m_item_signins[i] = new ItemSignIn(etImg_bg, etImg_icon, etText_reward, etBt_get, etText_enId, etText_cnId);
                m_item_signins[i].setState(slist[i].att_state,slist[i].att_reward1, m_perfect_sprites[0], m_perfect_sprites[1]);
            }
            //zuanshi
            m_node_zuanshi = GetNode("Node_Zuanshi");
            m_motion = m_node_zuanshi.GetComponent<SignInZsMotion>();
            // att_cursign_index is 1-based, so it must lie between 1 and 5 for this lookup.
            m_node_zuanshi.anchoredPosition = msZuanshiPos[(PlayerDataManager.Instance.att_cursign_index - 1)];
            m_node_zuanshi.gameObject.SetActive(false);
        }

        // 窗口关闭
        protected override void OnClose()
        {
            //perfact贴图卸载
            for (int i = 0; i < m_perfect_sprites.Length; ++i)
            {
                if (m_perfect_sprites[i] != null)
                {
                    Singleton<ResourceManager>.Instance.UnloadAsset(m_perfect_sprites[i]);
                }
            }
        }

        //处理UI
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Item#0":
                case "Button_Item#1":
                case "Button_Item#2":
                case "Button_Item#3":
                case "Button_Item#4":
                case "Button_Get":
                    // Every slot button and Button_Get lead to the same animation; which slot is
                    // claimed is decided later by GetSign, not by the button clicked.
                    m_node_zuanshi.gameObject.SetActive(true);
                    mAnim.Play("WndSignIn_ZS");
                    break;
                default:
                    break;
            }
        }
        protected override void OnAniCompleted(string name)
        {
            switch (name)
            {
                case "WndSignIn_ZS":
                    // Turning mAnim off stops it from driving the window while m_motion plays.
                    mAnim.enabled = false;
                    m_motion.Play();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Claims index att_cursign_index - 1, the same slot the diamond node was placed on, then
        /// closes the window.
        /// </summary>
        public void GetSign() {
            PlayerDataManager.Instance.getSign(PlayerDataManager.Instance.att_cursign_index - 1);
            Close();
        }
    }

    /// <summary>
    /// Holds one slot's UI parts and sets their visibility from the slot's sign state.
    /// </summary>
    public sealed class ItemSignIn
    {
        private Image m_bg = null;
        private Image m_icon = null;
        private Text m_reward = null;
        private Button m_button = null;
        //本地化
        private Text m_enId = null, m_cnId = null;

        public ItemSignIn(Image bg, Image icon, Text reTx, Button bt, Text enid, Text cnid) {
            m_bg = bg;m_icon = icon;m_reward = reTx;m_button = bt;
            m_enId = enid;m_cnId = cnid;
        }

        /// <summary>
        /// Locked shows the background, hides the button and sets the icon to sp2; claimed hides
        /// background and button and sets the icon to sp1; claimable shows the button and hides
        /// background and icon. The reward text is set on each call.
        /// </summary>
        public void setState(EnumSignState state,int num,Sprite sp1,Sprite sp2) {
            m_reward.text = num.ToString();
            switch (state)
            {
                case EnumSignState.e_Ess_Lock:
                    m_bg.gameObject.SetActive(true);
                    m_button.gameObject.SetActive(false);
                    m_icon.overrideSprite = sp2;
                    break;
                case EnumSignState.e_Ess_Geted:
                    m_bg.gameObject.SetActive(false);
                    m_button.gameObject.SetActive(false);
                    m_icon.overrideSprite = sp1;
                    break;
                case EnumSignState.e_Ess_Get:
                    m_bg.gameObject.SetActive(false);
                    m_button.gameObject.SetActive(true);
                    m_icon.gameObject.SetActive(false);
                    break;
            }
            //本地化
            if (PlayerDataManager.Instance.att_cur_language == "Lang_CN")
            {
                // Only Lang_CN shows the Chinese label; any other language shows the English one.
                m_cnId.gameObject.SetActive(true);
                m_enId.gameObject.SetActive(false);
            }
            else {
                m_cnId.gameObject.SetActive(false);
                m_enId.gameObject.SetActive(true);
            }
        }
    }
}
