// The host: does the engine's part for the game's scripts. It builds the scenes from their root
// components, runs frames and reads the player's input, one command a line, from stdin.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using RalmeNex.AssetBundles.Loader;
using RalmeNex.MySelfieStory2;
using RalmeNex.MySelfieStory2.UI;
using RalmeNex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	const float FrameTime = 1f / 30f;

	static int Main()
	{
		EngineLoop.SceneBuilder = BuildScene;
		BuildScene("Initialization");
		for (int i = 0; i < 30 * 60 && !(NavigationController.CurrentScreen is MainMenuViewController); i++)
			EngineLoop.Frame(FrameTime);
		Show(null);
		Show("TopPanelController");
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}

	static void BuildScene(string name)
	{
		EngineLoop.BuildingScene = true;
		if (name == "Initialization")
		{
			new GameObject("Initialization").AddComponent<Initialization>();
		}
		else if (name == "MainMenu")
		{
			new GameObject("BundleLoader").AddComponent<BundleLoader>();
			var menu = new GameObject("MainMenu").AddComponent<MainMenuViewController>();
			new GameObject("TopPanel").AddComponent<TopPanelController>();
			if (UnityEngine.Object.FindObjectOfType<LoadingViewController>() == null)
				new GameObject("Loading").AddComponent<LoadingViewController>();
			if (UnityEngine.Object.FindObjectOfType<StoreViewController>() == null)
				new GameObject("Store").AddComponent<StoreViewController>();
			EngineLoop.BuildingScene = false;
			NavigationController.Push(menu);
		}
		EngineLoop.BuildingScene = false;
	}

	static void Run(string[] cmd)
	{
		switch (cmd[0])
		{
			case "wait":
				float seconds = float.Parse(cmd[1], CultureInfo.InvariantCulture);
				float dt = seconds > 120 ? 1f : FrameTime;
				for (float t = 0; t < seconds && !EngineLoop.QuitRequested; t += dt)
					EngineLoop.Frame(dt);
				return;
			case "call":
				Call(cmd[1], cmd.Skip(2).ToArray());
				break;
			case "touch":
				Input.Tap(new Vector3(float.Parse(cmd[1], CultureInfo.InvariantCulture), float.Parse(cmd[2], CultureInfo.InvariantCulture), 0));
				break;
			case "back":
				NavigationController.OnBackButton();
				break;
			case "show":
				Show(cmd.Length > 1 ? cmd[1] : null);
				return;
			case "focus":
				EngineLoop.Broadcast("OnApplicationFocus", cmd[1] == "on");
				EngineLoop.Broadcast("OnApplicationPause", cmd[1] != "on");
				break;
			case "quit":
				EngineLoop.Broadcast("OnApplicationQuit", null);
				EngineLoop.QuitRequested = true;
				return;
			default:
				Console.WriteLine("unknown command: " + cmd[0]);
				return;
		}
		EngineLoop.Frame(FrameTime);
	}

	/// <summary>
	/// What a scene button does: the public method on the active instance of that component;
	/// a type with no instance in the scene is called statically or through its Instance.
	/// </summary>
	static void Call(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		object instance = Find(typeName);
		Type type = instance != null ? instance.GetType() : AppDomain.CurrentDomain.GetAssemblies()
			.SelectMany(a => a.GetTypes()).First(t => t.Name == typeName);
		MethodInfo method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		if (instance == null && !method.IsStatic)
			instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
		object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
			? Enum.Parse(p.ParameterType, args[i])
			: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		object result = method.Invoke(instance, values);
		if (method.ReturnType != typeof(void))
			Console.WriteLine("= " + result);
	}

	static Component Find(string typeName)
	{
		var all = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(c => c.GetType().Name == typeName).ToList();
		return all.FirstOrDefault(c => (object)c == NavigationController.CurrentScreen) ?? all.FirstOrDefault();
	}

	/// <summary>
	/// Prints the current screen, or the named component, with the texts and toggles under it.
	/// </summary>
	static void Show(string typeName)
	{
		Component root = typeName == null ? NavigationController.CurrentScreen : Find(typeName);
		if (root == null)
		{
			Console.WriteLine("screen: none");
			return;
		}
		Console.WriteLine((typeName == null ? "screen: " : "component: ") + root.GetType().Name);
		Print(root.transform, 1);
	}

	static void Print(Transform node, int depth)
	{
		if (!node.gameObject.activeSelf)
			return;
		string pad = new string(' ', depth * 2);
		var tmp = node.GetComponent<TextMeshProUGUI>();
		var text = node.GetComponent<Text>();
		var toggle = node.GetComponent<Toggle>();
		if (tmp != null && !string.IsNullOrEmpty(tmp.text))
			Console.WriteLine(pad + node.name + ": " + tmp.text);
		if (text != null && !string.IsNullOrEmpty(text.text))
			Console.WriteLine(pad + node.name + ": " + text.text);
		if (toggle != null)
			Console.WriteLine(pad + node.name + ": " + (toggle.isOn ? "on" : "off"));
		for (int i = 0; i < node.childCount; i++)
			Print(node.GetChild(i), depth + 1);
	}
}
