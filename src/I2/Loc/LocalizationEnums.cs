/*
 * Enumerations for language data flags, spreadsheet update modes and the kinds of value a
 * localization term holds.
 */
namespace I2.Loc
{
	public enum eLanguageDataFlags
	{
		DISABLED = 1
	}

	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms
	}

	public enum eTermType
	{
		Text,
		Font,
		Texture,
		AudioClip,
		GameObject,
		Sprite,
		Material,
		Object
	}
}
