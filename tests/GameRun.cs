using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;

namespace Tests
{
	/// <summary>
	/// Runs the built host as a child process, the way a player starts the game: its own data
	/// folder, a fixed random seed, input lines on stdin; returns what it printed.
	/// </summary>
	public class GameRun
	{
		public readonly string DataDir = Path.Combine(Path.GetTempPath(), "mss-test-" + Guid.NewGuid().ToString("N"));
		public readonly Dictionary<string, string> Env = new Dictionary<string, string>();
		/// <summary>Set by a test that expects a command to fail; else a printed error: line fails the run.</summary>
		public bool ErrorExpected;

		public GameRun()
		{
			Directory.CreateDirectory(DataDir);
		}

		public string Run(params string[] lines)
		{
			var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = DataDir,
			};
			info.Environment["MSS_DATA_DIR"] = DataDir;
			info.Environment["MSS_SEED"] = "1";
			foreach (var pair in Env)
				info.Environment[pair.Key] = pair.Value;
			using (var process = Process.Start(info))
			{
				var error = process.StandardError.ReadToEndAsync();
				var output = process.StandardOutput.ReadToEndAsync();
				foreach (string line in lines)
					process.StandardInput.WriteLine(line);
				process.StandardInput.Close();
				if (!process.WaitForExit(120000))
				{
					process.Kill();
					throw new TimeoutException(output.Result);
				}
				string printed = output.Result + error.Result;
				if (!ErrorExpected && ("\n" + printed).Contains("\nerror:"))
					throw new Exception("The host printed an error:\n" + printed);
				return printed;
			}
		}

		/// <summary>The saved game the next start reads, as PlayerPrefs keeps it: a key's value is a
		/// number or a string (the game's own JSON for its data).</summary>
		public void SavePrefs(JsonNode prefs)
		{
			System.IO.File.WriteAllText(Path.Combine(DataDir, "playerprefs.json"), prefs.ToJsonString());
		}

		public JsonObject SavedPrefs()
		{
			return JsonNode.Parse(File("playerprefs.json")).AsObject();
		}

		/// <summary>A saved pref's value as text; null when it is not saved.</summary>
		public string Pref(string key)
		{
			JsonNode value = SavedPrefs()[key];
			return value == null ? null : value.ToString();
		}

		/// <summary>How often a part stands in a text.</summary>
		public static int Count(string text, string part)
		{
			return Regex.Matches(text, Regex.Escape(part)).Count;
		}

		public string File(string name)
		{
			return System.IO.File.ReadAllText(Path.Combine(DataDir, name));
		}
	}
}
