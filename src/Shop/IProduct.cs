/*
 * A shop product with an id, title and description, applied through TryApply, which reports
 * success as a bool.
 */
namespace RalmeNex.Shop
{
	public interface IProduct
	{
		string Id { get; }
		string Title { get; }
		string Description { get; }
		bool TryApply();
	}
}
