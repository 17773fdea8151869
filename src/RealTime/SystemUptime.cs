/*
 * Exposes the system uptime in ticks through a lazily created platform implementation. The code
 * shown always creates SystemUptimeAndroid, whatever platform is running.
 */
using UnityEngine;

namespace RalmeNex.RealTime
{
    public class SystemUptime
    {
        public static long UptimeTicks {
            get {
                return Impl.GetSystemUptimeTicks();
            }
        }


        static SystemUptimePlatform impl;
        static SystemUptimePlatform Impl
        {
            get
            {
                if (impl == null) {
                    impl = new SystemUptimeAndroid();
                }
                return impl;
            }
        }

    }

}
