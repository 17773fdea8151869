/*
 * A function of a long time value, giving its float value and a refresh time.
 */
namespace RalmeNex.Polynomials
{
	public interface IFunc
	{
		float ValueAt(long t);
		long RefreshTime(long t);
	}
}
