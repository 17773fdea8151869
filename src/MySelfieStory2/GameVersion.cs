namespace RalmeNex.MySelfieStory2
{
	/// <summary>
	/// The build's version: Revision counts builds and goes to analytics; FullText is shown in
	/// the settings, e.g. "1.0 (1)".
	/// </summary>
	public static class GameVersion
	{
		private const string Version = "1.0";

		public const int Revision = 1;

		public static string FullText
		{
			get { return string.Format("{0} ({1})", Version, Revision); }
		}
	}
}
