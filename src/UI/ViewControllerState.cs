/*
 * Four view controller states, two transitional and two settled.
 */
namespace RalmeNex.UI
{
	internal enum ViewControllerState
	{
		Showing,
		Hiding,
		Shown,
		Hidden
	}
}
