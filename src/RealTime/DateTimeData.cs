/*
 * Holds a saved pair of tick counts, the system uptime and the OS reboot time, in public fields of
 * a class marked Serializable.
 */
using System;

namespace RalmeNex.RealTime {
    [Serializable]
    public class DateTimeData {
        public long lastSystemUptimeTicks;
        public long lastOsRebootTimeTicks;

        public DateTimeData(long systemUptime, long osRebootTime)
        {
            this.lastSystemUptimeTicks = systemUptime;
            this.lastOsRebootTimeTicks = osRebootTime;
        }


    }
}
