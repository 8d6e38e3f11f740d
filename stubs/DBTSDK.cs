// Stand-in for the DBTSDK platform SDK (ads, reports, share/legal dialogs): a rewarded video is always watched at once unless AdsManager.VideoReady is false; the rest only logs.
using System;
using UnityEngine;

namespace DBTSDK
{
    public enum VideFlag
    {
        Flag1 = 1,
        Flag3 = 3
    }

    /// <summary>
    /// Feature switches read through GameFramework.SDKExtension.
    /// </summary>
    public enum SDKOpenFunction
    {
        AdsVideo,
        VideoIsReady,
        ShowPolicy,
        ShowUserProtocol,
        GDPRUser,
        ShowShare,
        ShowFeedback
    }

    public class DBTSDKManager
    {
        public static DBTSDKManager Instance { get; } = new DBTSDKManager();

        public static void InitSDK()
        {
            Log("InitSDK");
        }

        /// <summary>Stand-in: every function is open; VideoIsReady follows AdsManager.VideoReady.</summary>
        public static bool IsFunctionOpen(SDKOpenFunction function)
        {
            return function != SDKOpenFunction.VideoIsReady || AdsManager.VideoReady;
        }

        /// <summary>Stand-in: what a bound button does when pressed; logs the page or dialog it would show.</summary>
        public static void RunFunction(SDKOpenFunction function)
        {
            Log("show " + function);
        }

        /// <summary>Asks the SDK to refresh its ready state; here the state is AdsManager.VideoReady.</summary>
        public void CheckVideoIsReady()
        {
            Log("CheckVideoIsReady: " + AdsManager.VideoReady);
        }

        internal static void Log(string message)
        {
            Debug.Log("[DBTSDK] " + message);
        }
    }

    public class AdsManager
    {
        public static AdsManager Instance { get; } = new AdsManager();

        /// <summary>Stand-in: false means no rewarded video is ready (default true).</summary>
        public static bool VideoReady { get; set; } = true;

        /// <summary>Plays a rewarded video; it ends at once, watched through if one is ready.</summary>
        public void ShowVide(VideFlag flag, Action<string, bool> callback)
        {
            DBTSDKManager.Log("ShowVide " + flag + " watched: " + VideoReady);
            callback?.Invoke(flag.ToString(), VideoReady);
        }
    }

    public class ReportManager
    {
        public static ReportManager Instance { get; } = new ReportManager();

        public void StartMineGame()
        {
            DBTSDKManager.Log("StartMineGame");
        }

        public void OnEvenToOnlyOnce(string gameName, string key)
        {
            DBTSDKManager.Log("once " + gameName + " " + key);
        }

        public void OnEvenToOnlyOnce(string gameName, string key, int count)
        {
            DBTSDKManager.Log("once " + gameName + " " + key + " " + count);
        }

        public void ReportEvent(string gameName, string key, int count)
        {
            DBTSDKManager.Log("event " + gameName + " " + key + " " + count);
        }
    }

    public class SDKToolManager
    {
        public static SDKToolManager Instance { get; } = new SDKToolManager();

        public void U3DGameStart()
        {
            DBTSDKManager.Log("U3DGameStart");
        }
    }

    /// <summary>
    /// App-level dialogs (update prompt, share sheet).
    /// </summary>
    public class AppUserManager
    {
        public static AppUserManager Instance { get; } = new AppUserManager();

        public void ShowUpdateDalogStatic()
        {
            DBTSDKManager.Log("ShowUpdateDalogStatic");
        }

        public void ShowShare(string title, string url)
        {
            DBTSDKManager.Log("ShowShare " + title + " " + url);
        }
    }
}
