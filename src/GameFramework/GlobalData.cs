using System;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Mini-game host settings.
    /// </summary>
    public static class AppSetting
    {
        public static string MineGameName { get; set; }
    }

    /// <summary>
    /// Global settings kept in PlayerPrefs: volumes and the day counter.
    /// </summary>
    public static class GlobalData
    {
        private const string MusicKey = "GlobalData_MusicVolume";
        private const string SoundKey = "GlobalData_SoundVolume";
        private const string FirstDayKey = "GlobalData_FirstDay";
        private const string LastDayKey = "GlobalData_LastDay";

        private static float s_MusicVolume = 1;
        private static float s_SoundVolume = 1;

        public static float MusicGameVolume
        {
            get { return s_MusicVolume; }
            set
            {
                s_MusicVolume = value;
                PlayerPrefs.SetFloat(MusicKey, value);
            }
        }

        public static float SoundGameVolume
        {
            get { return s_SoundVolume; }
            set
            {
                s_SoundVolume = value;
                PlayerPrefs.SetFloat(SoundKey, value);
            }
        }

        /// <summary>
        /// Days since the first start (0 on the first day); set by CheckNewDay.
        /// </summary>
        public static int Day { get; private set; }

        public static bool IsLookVideo { get; }

        public static bool IsReleaseVersion { get; }

        /// <summary>
        /// Reads the stored volumes.
        /// </summary>
        internal static void Load()
        {
            s_MusicVolume = PlayerPrefs.GetFloat(MusicKey, 1);
            s_SoundVolume = PlayerPrefs.GetFloat(SoundKey, 1);
        }

        /// <summary>
        /// Updates Day and sends "GameEnterNewDay" when the local date differs from the one last
        /// recorded (not on the very first start).
        /// </summary>
        public static void CheckNewDay()
        {
            long today = DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay;
            string first = PlayerPrefs.GetString(FirstDayKey, "");
            if (first == "")
            {
                first = today.ToString();
                PlayerPrefs.SetString(FirstDayKey, first);
            }
            Day = (int)(today - long.Parse(first));

            string last = PlayerPrefs.GetString(LastDayKey, "");
            if (last != today.ToString())
            {
                PlayerPrefs.SetString(LastDayKey, today.ToString());
                if (last != "")
                {
                    MsgDispatcher.SendMessage("GameEnterNewDay");
                }
            }
        }
    }

    /// <summary>
    /// Loads the global prefs; OnSave writes all prefs (volumes are set as they change) to disk.
    /// </summary>
    public static class UserDataPrefs
    {
        public static void OnInit()
        {
            GlobalData.Load();
        }

        public static void OnSave()
        {
            PlayerPrefs.Save();
        }
    }
}
