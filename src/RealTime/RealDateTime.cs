using System;
using UnityEngine;

namespace RalmeNex.RealTime
{
    /// <summary>
    /// Time is derived from a stored boot time plus device uptime, so changing the device clock has
    /// no effect while the stored boot time is kept.
    /// </summary>
    public class RealDateTime
    {
        private const string PLAYER_PREFS_KEY = "RalmeNex.RealDateTime.Data";
        private const int RESET_UPTIME_INTERVAL_MINUTES = 5;

        private static RealDateTime instance;

        /// <summary>
        /// The appOpenTime is calculated only once per app session, when this component is first accessed.
        /// It is calculated by:
        /// 1. Re-calibrating the stored system uptime and OS boot time when the saved uptime is too old or invalid.
        /// 2. From the stored boot time and the current uptime, calculating the App Open Time.
        /// 3. The current time = App Open Time + time since startup
        /// </summary>
        private long appOpenTime;

        private DateTimeData data;

        public static DateTime UtcNow
        {
            get
            {
                return new DateTime(Instance.utcNowTicks);
            }
        }

        private static RealDateTime Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RealDateTime();
                }

                return instance;
            }
        }

        /// <summary>
        /// Stores the current uptime. A later session keeps the stored boot time only if its uptime
        /// is at most 5 minutes past this value.
        /// </summary>
        public static void Suspend()
        {
            Instance.UpdateLastUptime();
        }

        private RealDateTime()
        {
            var upTime = SystemUptime.UptimeTicks;

            // calibrate the uptime if the saved value is expired or too old for safety
            if ((upTime - Data.lastSystemUptimeTicks) >= RESET_UPTIME_INTERVAL_MINUTES * TimeSpan.TicksPerMinute || (upTime < Data.lastSystemUptimeTicks))
            {
                // Also runs after a reboot, when uptime drops below the saved value. The boot time
                // is then re-derived from the device clock.
                ResetData(upTime);
            }

            // Example: uptime 10 minutes, app started 2 minutes ago. appOpenTime is boot time plus
            // 8 minutes, and utcNowTicks later adds the time since startup back.
            appOpenTime = Data.lastOsRebootTimeTicks + upTime - TicksFromStartup;
        }

        private DateTimeData Data
        {
            get
            {
                if (data == null)
                {
                    data = LoadDataFromPrefs();
                    // data is assigned before SaveData, so SaveData's read of Data does not
                    // recurse. First-run defaults are persisted at once.
                    SaveData();
                }

                return data;
            }
        }

        private long TicksFromStartup
        {
            get
            {
                // Example: 1.5 seconds becomes 15,000,000 ticks. The float source loses precision
                // in long sessions.
                return (long)(Time.realtimeSinceStartup * TimeSpan.TicksPerSecond);
            }
        }

        private long utcNowTicks
        {
            get
            {
                return appOpenTime + TicksFromStartup;
            }
        }

        private void UpdateLastUptime()
        {
            Data.lastSystemUptimeTicks = SystemUptime.UptimeTicks;
            SaveData();
        }

        private DateTimeData ResetData(long upTime)
        {
            Data.lastSystemUptimeTicks = upTime;
            Data.lastOsRebootTimeTicks = DateTime.UtcNow.Ticks - upTime;
            SaveData();
            return Data;
        }

        private DateTimeData LoadDataFromPrefs()
        {
            var json = PlayerPrefs.GetString(PLAYER_PREFS_KEY);
            if (!string.IsNullOrEmpty(json))
            {
                return JsonUtility.FromJson<DateTimeData>(json);
            }
            else
            {
                var upTime = SystemUptime.UptimeTicks;
                return new DateTimeData(upTime, DateTime.UtcNow.Ticks - upTime);
            }
        }

        private void SaveData()
        {
            PlayerPrefs.SetString(PLAYER_PREFS_KEY, JsonUtility.ToJson(Data));
            PlayerPrefs.Save();
        }
    }
}
