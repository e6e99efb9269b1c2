/*
 * Runs the shop window: OnOpen loads its icon sprites into a name-keyed map and builds one
 * ItemShop per row of NumericalManager's shop list, and OnClose destroys those items and unloads
 * the sprites. On each show it refreshes the diamond text; then, like updateShop, it calls
 * lockShop on the player data and copies each row's state into the item at the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace JALMEDEX
{
    //商店界面
    public sealed class WndShop : Window<WndShop>
    {
        /// <summary>
        /// Built in shop-list order in OnOpen, so item i mirrors shop row i.
        /// </summary>
        private List<ItemShop> m_item_shop_list = new List<ItemShop>();
        private Text m_text_Diamond = null;
        private GridLayoutGroup m_shop_grid = null;
        //字符串数组
        static string[] spriteNames = new string[] { "IconDiamond", "IconScore", "IconAds", "Shoppanel_1",
        "Shoppanel_2","Shoppanel_3","Shoppanel_4",};
        /// <summary>
        /// Sprites keyed by their names in spriteNames, exposed through att_perfect_sprites.
        /// </summary>
        private Dictionary<string, Sprite> m_perfect_sprites = new Dictionary<string, Sprite>();

        #region UI窗口静态函数
        public override string PrefabName
        {
            get { return "UI/WndShop"; }
        }

        public Text att_text_Diamond
        {
            get { return m_text_Diamond; }
        }

        public List<ItemShop> att_item_shop_list {
            get { return m_item_shop_list; }
        }

        public Dictionary<string, Sprite> att_perfect_sprites {
            get { return m_perfect_sprites; }
        }
        #endregion

        // 窗口打开
        protected override void OnOpen()
        {
            m_text_Diamond = GetText("Text_Diamond");
            //提示贴图
            for (int i = 0; i < spriteNames.Length; ++i)
            {
                Sprite sp_perfact = (Singleton<ResourceManager>.Instance.LoadObject("UI/Texture/" + spriteNames[i], typeof(Sprite))) as Sprite;
                // Add throws on a duplicate key; OnClose clears this map, so a second OnOpen starts
                // empty.
                m_perfect_sprites.Add(spriteNames[i], sp_perfact);
            }
            //商店滚动列表
            m_shop_grid = GetGrid("Grid_Content");
            List<ShopNumerical> shopList = Singleton<NumericalManager>.Instance.GetShopList();
            for (int i = 0; i < shopList.Count; ++i)
            {
                // Each item is named Shop-i under the grid and keeps its row index.
                ItemShop _is = new ItemShop(this, m_shop_grid.gameObject, "Shop-" + i, i);
                _is.init(shopList[i]);
                m_item_shop_list.Add(_is);
            }
        }

        // 窗口关闭
        protected override void OnClose()
        {
            for (int i = 0; i < m_item_shop_list.Count; ++i) {
                m_item_shop_list[i].Destroy();
            }
            m_item_shop_list.Clear();
            foreach (var item in m_perfect_sprites)
            {
                if (item.Value != null)
                {
                    Singleton<ResourceManager>.Instance.UnloadAsset(item.Value);
                }
            }
            m_perfect_sprites.Clear();
        }

        protected override void OnShow()
        {
            m_text_Diamond.text = PlayerDataManager.Instance.att_player_cur_diamond.ToString();
            // lockShop runs before the states are read, so the items show the states it leaves.
            PlayerDataManager.Instance.lockShop();
            List<ShopNumerical> shopList = Singleton<NumericalManager>.Instance.GetShopList();
            for (int i = 0; i < shopList.Count; ++i)
            {
                // Both lists are indexed together, which needs the shop list to have no more rows
                // than OnOpen built items for.
                m_item_shop_list[i].setItemShopState(shopList[i].att_state);
            }
        }
        //处理UI
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Close":
                    Hide();
                    Helper.PlayAudio("Close", 1);
                    break;
                case "Button_JsAds":
                    //广告按钮
                    Helper.PlayAudio("Click", 1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Repeats OnShow's state refresh without touching the diamond text.
        /// </summary>
        public void updateShop() {
            PlayerDataManager.Instance.lockShop();
            List<ShopNumerical> shopList = Singleton<NumericalManager>.Instance.GetShopList();
            for (int i = 0; i < shopList.Count; ++i)
            {
                m_item_shop_list[i].setItemShopState(shopList[i].att_state);
            }
        }
    }
}
