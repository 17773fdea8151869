namespace RalmeNex.Social
{
	/// <summary>
	/// A user as a network describes them. Photo is null when the network gave no picture.
	/// </summary>
	public abstract class SocialProfile : ISocialProfile
	{
		protected SocialProfile(string id, string firstName, string lastName, string photoUrl)
		{
			Id = id;
			Firstname = firstName;
			Lastname = lastName;
			if (!string.IsNullOrEmpty(photoUrl))
			{
				Photo = new SocialNetworkImage(photoUrl);
			}
		}

		public string Id { get; private set; }
		public string Firstname { get; private set; }
		public string Lastname { get; private set; }

		public string Fullname
		{
			get { return (Firstname + " " + Lastname).Trim(); }
		}

		public ISocialNetworkImage Photo { get; private set; }

		public bool HasMobile
		{
			get { return false; }
		}

		public bool IsAppUser
		{
			get { return false; }
		}
	}
}
