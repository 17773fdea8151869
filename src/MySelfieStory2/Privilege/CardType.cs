/*
 * Privilege card tiers, with None as the zero default value.
 */
namespace RalmeNex.MySelfieStory2.Privilege
{
	public enum CardType
	{
		None,
		Pink,
		Gold,
		Platinum,
		Diamond
	}
}
