/*
 * Bridges Unity to ad and analytics calls on the Android activity through the Java bridge. A
 * single persistent component, created on demand, stores one callback per ad position. CreateAd
 * passes this object's name and a method name to the activity, and replies arrive later through
 * OnAdCallback, which looks the callback up by position. Exceptions from bridge calls are logged,
 * and CreateAd then reports failure to its callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MiliSdkUtil : MonoBehaviour {
    public const string CALLBACK_OBJ = "MiliSdkUtil";
    static MiliSdkUtil instance = null;
    Dictionary<string, Action<bool>> callbackMap = new Dictionary<string, Action<bool>>();

    public static MiliSdkUtil GetInstance() {
        if (instance == null) {
            // AddComponent runs Awake at once, which sets instance, so the new component is
            // returned; the GameObject carries the name the Android side is given for replies.
            new GameObject(CALLBACK_OBJ).AddComponent<MiliSdkUtil>();
        }
        return instance;
    }

    void Awake() {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    void OnDestroy() {
        instance = null;
    }

	// 成功/失败的回调都会走这里
    public void OnAdCallback(string positionAdResult) {
		// Replies have the form position|code; a missing code counts as "0", and only "0" reports
		// success, e.g. "x|1" gives false.
		var ss = positionAdResult.Split('|');
		var key = ss [0];
		var val = ss.Length > 1 ? ss [1] : "0";
		if (callbackMap.ContainsKey (key) && callbackMap [key] != null) {
			callbackMap [key](val == "0");
		}
    }

	/// <summary>
	/// 展示广告
	/// </summary>
	/// <param name="adPostionName">名称</param>
	/// <param name="callback">回调参数true表示成功展示广告，false表示展示广告失败</param>
	public void CreateAd(string adPostionName, Action<bool> callback = null)
	{
        try {
            // The callback is stored by position before the call, so a later CreateAd for the same
            // position replaces it even if an earlier reply has not arrived.
            callbackMap[adPostionName] = callback;
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                activityObject.Call("unityShowAd", adPostionName, CALLBACK_OBJ, "OnAdCallback");
            }
        } catch (Exception e) {
            Debug.LogError("Unity-ShowAD:" + e);
            if (callback != null) {
                callback(false);
            }
        }
	}

    /// <summary>
    /// 广告位是否展示
    /// </summary>
    public bool IsEnabledAd(string adPostionName) {
        // Stays false when the bridge call throws, e.g. outside an Android player.
        bool ret = false;
        try {
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                ret = activityObject.Call<bool>("unityIsEnabledAd", adPostionName);
            }
        } catch (Exception e) {
            Debug.LogError("Unity-IsEnabledAd:" + e);
        }
        return ret;
    }

    /// <summary>
    /// 自定义事件
    /// </summary>
    public void LogEvent(string key, string value = "") {
        try {
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                activityObject.Call("unityLogEvent", key, value);
            }
        } catch (Exception e) {
            Debug.LogError("Unity-LogEvent:" + e);
        }
    }

    /// <summary>
    /// 自定义事件
    /// </summary>
    public void LogEvent(string key, Dictionary<string, string> dic) {
        try {
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                // Gets a map object from the activity, fills it entry by entry with put, then
                // sends it with the event name.
                AndroidJavaObject javaDto = activityObject.Call<AndroidJavaObject>("unityLogEventMap");
                foreach (KeyValuePair<string, string> item in dic) {
                    javaDto.Call("put", item.Key, item.Value);
                }
                activityObject.Call("unityLogEvent", key, javaDto);
            }
        } catch (Exception e) {
            Debug.LogError("Unity-LogEvent:" + e);
        }
    }
}
