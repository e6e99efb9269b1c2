// Stand-in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject) reaching a plain stand-in of the game's Android activity, and for CodX.Android, the phone's vibrator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        Dictionary<string, object> mMap = new Dictionary<string, object>();

        /// <summary>
        /// The class name and arguments are ignored in this stub, unlike Unity, which creates the
        /// named Java object.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }

        public T GetStatic<T>(string fieldName)
        {
            // UnityPlayer.currentActivity: the stand-in activity.
            return fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject("UnityPlayerActivity") : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "unityShowAd":
                    // Shows the ad (a log line) and answers at once that it was shown: "position|0".
                    Debug.Log("ShowAd " + args[0]);
                    GameObject go = GameObject.Find((string)args[1]);
                    if (go != null)
                    {
                        go.SendMessage((string)args[2], args[0] + "|0");
                    }
                    break;
                case "unityLogEvent":
                    Debug.Log("LogEvent " + args[0] + " " + args[1]);
                    break;
                case "put":
                    mMap[(string)args[0]] = args[1];
                    break;
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "unityIsEnabledAd":
                    return (T)(object)true;
                case "unityLogEventMap":
                    return (T)(object)new AndroidJavaObject("java.util.HashMap");
            }
            return default(T);
        }

        public override string ToString()
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, object> item in mMap)
            {
                items.Add(item.Key + "=" + item.Value);
            }
            return "{" + string.Join(", ", items) + "}";
        }

        /// <summary>
        /// Dispose frees nothing in this stub, unlike Unity, which releases the Java object
        /// reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace CodX.Android
{
    public static class AndroidCommons
    {
        public static void Init() { }

        public static void Vibrate(long ms)
        {
            UnityEngine.Debug.Log("Vibrate " + ms + " ms");
        }
    }
}
