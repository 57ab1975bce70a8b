// Stand-in for the game's Android activity (the Java shell behind Platform): billing, ads, the daily bonus and the phone.
// No purchase is paid and no ad is ready unless a test says so through the public statics. What the activity would keep
// (the daily bonus, the ads-free and notification flags) is kept in PlayerPrefs under its own keys.
using System;

namespace UnityEngine
{
    public class AndroidActivity : AndroidJavaObject
    {
        public const string BonusTakenKey = "AndroidShell.BonusTaken";
        public const string BonusDateKey = "AndroidShell.BonusDate";
        public const string AdsFreeKey = "AndroidShell.AdsFree";
        public const string NotificationKey = "AndroidShell.Notification";

        internal static readonly AndroidActivity Current = new AndroidActivity();

        private static bool adReady;
        private static bool videoPlaying;

        // A video ad is ready, on a phone that can show them; becoming ready is announced to Platform, as the ads SDK does.
        public static bool AdReady
        {
            get { return adReady; }
            set
            {
                adReady = value;
                if (value)
                    SendToPlatform("OnUnityAdsReady", false);
            }
        }

        // The video the game played was watched to the end: Platform hears of it.
        public static void FinishVideo()
        {
            if (!videoPlaying)
                throw new InvalidOperationException("the game plays no video ad");
            videoPlaying = false;
            SendToPlatform("OnUnityAdsSuccess", true);
        }

        // As UnitySendMessage does: the message goes to the object named Platform.
        private static void SendToPlatform(string message, bool required)
        {
            GameObject platform = GameObject.Find("Platform");
            if (platform != null)
                platform.SendMessage(message);
            else if (required)
                throw new InvalidOperationException("no Platform object to tell " + message);
        }

        private static bool AdsFree
        {
            get { return PlayerPrefs.GetInt(AdsFreeKey, 0) == 1; }
        }

        private static string Today
        {
            get { return DateTime.Today.ToString("yyyy-MM-dd"); }
        }

        // The bonuses of a cycle of seven, one a day: how many were taken, and whether today's was.
        private static int BonusTaken
        {
            get { return PlayerPrefs.GetInt(BonusTakenKey, 0); }
        }

        private static bool BonusTakenToday
        {
            get { return PlayerPrefs.GetString(BonusDateKey, "") == Today; }
        }

        internal override object Invoke(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "internalCreateBilling":
                    Debug.Log("Android: billing set up for " + args[0]);
                    return null;
                case "internalBilling":
                    Debug.Log("Android: purchase of " + args[0] + " not paid");
                    return null;
                case "internalShowFeatureView":
                case "internalHideFeatureView":
                case "internalHideFakeLoading":
                    return null;
                case "UnityAdsIsReady":
                case "CanShowAdsVersion":
                    return adReady;
                case "playUnityAds":
                    videoPlaying = adReady;
                    Debug.Log("Android: video ad " + (adReady ? "playing" : "not ready"));
                    return null;
                case "internalIsFulScreenSmallReady":
                case "internalIsFullScreenSmallShowing":
                    return false;
                case "internalShowFullScreenSmall":
                case "internalShowFullScreenExitSmall":
                case "internalHideFullScreenSmall":
                    return null;
                case "internalIsAdsFree":
                    return AdsFree;
                case "setAdsFree":
                    PlayerPrefs.SetInt(AdsFreeKey, (bool)args[0] ? 1 : 0);
                    return null;
                case "internalGetBonusCount":
                    return BonusTakenToday ? -1 : BonusTaken % 7;
                case "internalGetBonusAlreadyGet":
                    return BonusTaken - 1;
                case "internalSetBonusCount":
                    if (!BonusTakenToday)
                    {
                        PlayerPrefs.SetInt(BonusTakenKey, BonusTaken + 1);
                        PlayerPrefs.SetString(BonusDateKey, Today);
                    }
                    return null;
                case "CheckNetworkAccess":
                    return true;
                case "internalGetTimeLeft":
                    return -1L;
                case "internalGetServerTime":
                    return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                case "getModel":
                    return "StandIn Phone";
                case "getPhoneMemory":
                    return 2048L;
                case "getAPILevel":
                    return 23;
                case "setNotificationStatus":
                    PlayerPrefs.SetInt(NotificationKey, (bool)args[0] ? 1 : 0);
                    return null;
                case "isNotificationOn":
                    return PlayerPrefs.GetInt(NotificationKey, 1) == 1;
                case "setNotificationAlarm":
                    Debug.Log("Android: daily reminder set, today's bonus taken: " + args[0]);
                    return null;
                case "showToastLong":
                case "showToastShort":
                    Debug.Log("Android toast: " + args[0]);
                    return null;
                case "internalMoreGames":
                case "internalRating":
                    Debug.Log("Android: " + methodName);
                    return null;
                case "shareImage":
                    Debug.Log("Android: share " + args[0] + " \"" + args[1] + "\"");
                    return null;
                case "flurryLogEvent":
                    Debug.Log("Flurry: " + args[0]);
                    return null;
                case "flurryLogEventMap":
                    Debug.Log("Flurry: " + args[0] + " " + args[1] + "=" + args[2]);
                    return null;
            }
            return base.Invoke(methodName, args);
        }
    }
}
