/*
 * Looks up translated text through the I2 Localization library, returning fallback text when a
 * term has no translation.
 */
using I2.Loc;

namespace RalmeNex.Localization
{
	public class LocalizationManager
	{
		public static string GetTranslation(string term)
		{
			// The term doubles as its own fallback, so a missing translation shows the key itself.
			return LocalizationManager.GetTranslation(term,term);
		}

		public static string GetTranslation(string term,string defaultText)
		{
			string result;
			if(I2.Loc.LocalizationManager.TryGetTermTranslation(term,out result))
			{
				return result;
			}
			return defaultText;
		}
	}
}
