/*
 * Builds one shop row from the UI/ItemShop prefab under a parent list object and keeps the row's
 * look in step with its state. The constructor finds the child images and nodes and hooks the
 * click. init fills in the skin picture, a preview model, and the price and its icon from a
 * ShopNumerical, then sets the state. A click asks PlayerDataManager to buy or select by the row's
 * index; the row changes look only when setItemShopState is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALMEDEX
{
	// 商店条目: 一个皮肤一行, 由 UI/ItemShop 创建在列表下
	public sealed class ItemShop
	{
		private WndShop m_wnd_shop;
		private int m_index;
		private EnumShopState m_state;

		private GameObject m_item_obj;
		private Image m_image_panel;
		private Image m_image_skin;
		private GameObject m_price_obj;
		private Text m_text_price;
		private Image m_image_icon;
		private GameObject m_lock_obj;
		private GameObject m_selected_obj;

		public ItemShop(WndShop wnd, GameObject parent, string name, int index)
		{
			m_wnd_shop = wnd;
			m_index = index;

			m_item_obj = GameObject.Instantiate (Singleton<ResourceManager>.Instance.LoadGameObject ("UI/ItemShop"));
			m_item_obj.name = name;
			Helper.AddChild (m_item_obj, parent);

			Transform l_tra = m_item_obj.transform;
			m_image_panel = m_item_obj.GetComponent<Image> ();
			m_image_skin = Helper.Find (l_tra, "Image_Skin", true).GetComponent<Image> ();
			m_price_obj = Helper.Find (l_tra, "Node_Price", true).gameObject;
			m_text_price = Helper.Find (l_tra, "Text_Price", true).GetComponent<Text> ();
			m_image_icon = Helper.Find (l_tra, "Image_Icon", true).GetComponent<Image> ();
			m_lock_obj = Helper.Find (l_tra, "Image_Lock", true).gameObject;
			m_selected_obj = Helper.Find (l_tra, "Image_Selected", true).gameObject;

			m_item_obj.GetComponent<Button> ().onClick.AddListener (onClick);
		}

		public void init(ShopNumerical shop)
		{
			// 皮肤图片
			m_image_skin.sprite = Singleton<ResourceManager>.Instance.LoadObject (shop.att_sImage, typeof(Sprite)) as Sprite;
			RectTransform l_rt = m_image_skin.GetComponent<RectTransform> ();
			l_rt.anchoredPosition = new Vector2 (l_rt.anchoredPosition.x, shop.att_sImagePos);
			l_rt.localScale = Vector3.one * shop.att_sImageScale;

			// 皮肤预览
			GameObject l_preview = GameObject.Instantiate (Singleton<ResourceManager>.Instance.LoadGameObject (shop.att_prefab));
			Helper.AddChild (l_preview, m_item_obj);
			l_preview.transform.localPosition = new Vector3 (0.0f, shop.att_prefabPos, 0.0f);
			l_preview.transform.localScale = Vector3.one * shop.att_prefabScale;

			// 价格与条件图标: 钻石, 最高分, 广告次数; 签到与VIP没有价格
			string l_icon = null;
			// Only types 1, 2 and 4 have an icon; types 3 and 5, or any other value, hide the icon
			// and leave the price text empty.
			switch (shop.att_type) {
			case EnumShopType.e_St_Type_1:
				l_icon = "IconDiamond";
				break;
			case EnumShopType.e_St_Type_2:
				l_icon = "IconScore";
				break;
			case EnumShopType.e_St_Type_4:
				l_icon = "IconAds";
				break;
			}
			m_image_icon.gameObject.SetActive (l_icon != null);
			if (l_icon != null) {
				m_image_icon.sprite = m_wnd_shop.att_perfect_sprites [l_icon];
			}
			m_text_price.text = l_icon != null ? shop.att_price.ToString () : string.Empty;

			setItemShopState (shop.att_state);
		}

		// 状态: 未解锁, 可购买, 已拥有, 已选择; 底板贴图 Shoppanel_1..4 依次对应
		public void setItemShopState(EnumShopState state)
		{
			m_state = state;
			// The sprite name is the state's number plus one: CanNotBuy (0) gives Shoppanel_1 and
			// Selected (3) gives Shoppanel_4, so the sprite table must hold all four names.
			m_image_panel.sprite = m_wnd_shop.att_perfect_sprites ["Shoppanel_" + ((int)state + 1)];
			// The price shows until the skin is owned, the lock shows only while it cannot be
			// bought, and the selected image shows only when selected.
			m_price_obj.SetActive (state == EnumShopState.e_Ss_CanNotBuy || state == EnumShopState.e_Ss_CanBuy);
			m_lock_obj.SetActive (state == EnumShopState.e_Ss_CanNotBuy);
			m_selected_obj.SetActive (state == EnumShopState.e_Ss_Selected);
		}

		// 可购买时购买, 已拥有时选择
		private void onClick()
		{
			// Clicks on a locked or already selected row do nothing.
			if (m_state == EnumShopState.e_Ss_CanBuy) {
				PlayerDataManager.Instance.buyShop (m_index);
			} else if (m_state == EnumShopState.e_Ss_NoSelected) {
				PlayerDataManager.Instance.selectShop (m_index);
			}
		}

		public void Destroy()
		{
			GameObject.Destroy (m_item_obj);
		}
	}
}
