namespace RalmeNex.Social
{
	/// <summary>
	/// Represents profile of user from certain social network
	/// </summary>
	public interface ISocialProfile
	{
		string Id { get; }

		string Firstname { get; }
		string Lastname { get; }
		string Fullname { get; }

		ISocialNetworkImage Photo { get; }

		bool HasMobile { get; }
		/// <summary>
		/// IsAppUser separates friends who already play from those who can be invited.
		/// </summary>
		bool IsAppUser { get; }
	}
}
