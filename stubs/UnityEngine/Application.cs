// Stand-in for UnityEngine (engine): Application, SceneManager, SplashScreen.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>An Android player; the data folder comes from MSS_DATA_DIR.</summary>
	public static class Application
	{
		/// <summary>$MSS_DATA_DIR, else ~/.local/share/ralmenex-game; made when missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("MSS_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "ralmenex-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static string identifier
		{
			get { return "ru.ralmenex.game"; }
		}

		public static string productName
		{
			get { return "Photo Game"; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("OpenURL " + url);
		}

		/// <summary>Sends OnApplicationQuit, as the engine does, and asks the host to end its loop.</summary>
		public static void Quit()
		{
			if (!EngineLoop.QuitRequested)
				EngineLoop.Broadcast("OnApplicationQuit", null);
			EngineLoop.QuitRequested = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>At the end of the frame: destroys what DontDestroyOnLoad did not keep, then
		/// EngineLoop.SceneBuilder builds the named scene.</summary>
		public static void LoadScene(string sceneName)
		{
			EngineLoop.RequestScene(sceneName);
		}
	}
}

namespace UnityEngine.Rendering
{
	public static class SplashScreen
	{
		public static bool isFinished
		{
			get { return true; }
		}
	}
}
