/*
 * Abstract source of system uptime in ticks; SystemUptimeAndroid implements it.
 */
namespace RalmeNex.RealTime
{
	public abstract class SystemUptimePlatform
	{
		public abstract long GetSystemUptimeTicks();
	}
}
