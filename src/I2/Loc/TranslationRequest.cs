/*
 * A plain value struct holding a term, its text and language code, plus arrays of target language
 * codes and results.
 */
namespace I2.Loc
{
	public struct TranslationRequest
	{
		public string Term;
		public string Text;
		public string LanguageCode;
		public string[] TargetLanguagesCode;
		public string[] Results;
	}
}
