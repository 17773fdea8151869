// Stand-in for I2 Localization (I2.Loc): looks terms up in Resources/I2Languages.json beside the built game.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace I2.Loc
{
	/// <summary>
	/// The term file is a flat JSON object {"Term": "text"}, read once from
	/// &lt;AppContext.BaseDirectory&gt;/Resources/I2Languages.json; without it no term is found.
	/// </summary>
	public static class LocalizationManager
	{
		private static readonly object gate = new object();
		private static Dictionary<string, string> terms;

		public static bool TryGetTermTranslation(string Term, out string Translation)
		{
			Translation = null;
			return Term != null && Terms().TryGetValue(Term, out Translation);
		}

		private static Dictionary<string, string> Terms()
		{
			lock (gate)
			{
				if (terms == null)
				{
					terms = new Dictionary<string, string>();
					string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.json");
					if (File.Exists(path))
					{
						foreach (var property in JObject.Parse(File.ReadAllText(path)).Properties())
						{
							if (property.Value.Type != JTokenType.Null)
							{
								terms[property.Name] = property.Value.Type == JTokenType.String
									? (string)property.Value
									: property.Value.ToString();
							}
						}
					}
				}
				return terms;
			}
		}
	}
}
