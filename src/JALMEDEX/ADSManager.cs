/*
 * Banners go through the insert-screen path with position "BannerAds"; for a no-ads player nothing
 * is requested and the callback is never passed on.
 */
using System;

namespace JALMEDEX
{
	// 广告管理类: 广告请求交给 MiliSdkUtil, 去除广告的玩家不再展示
	public sealed class ADSManager : Singleton<ADSManager>
	{
		// 横幅广告
		public void openAds_Banner(Action<bool> callback)
		{
			openAds_InsertScreen ("BannerAds", callback);
		}

		// 插屏广告, position 为广告位名称
		public void openAds_InsertScreen(string position, Action<bool> callback)
		{
			if (!PlayerDataManager.Instance.att_player_is_noads) {
				MiliSdkUtil.GetInstance ().CreateAd (position, callback);
			}
		}
	}
}
