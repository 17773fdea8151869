// The host: does the engine's part for the game's scripts. It builds the scenes from their root
// components, runs frames and reads the player's input, one command a line, from stdin.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using RalmeNex.AssetBundles.Loader;
using RalmeNex.MySelfieStory2;
using RalmeNex.MySelfieStory2.UI;
using RalmeNex.MySelfieStory2.Wallet;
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
		for (int i = 0; i < 30 * 60 && UnityEngine.Object.FindObjectOfType<MainMenuViewController>() == null; i++)
			EngineLoop.Frame(FrameTime);
		Run(new[] { "wait", "1" });
		Show("MainMenuViewController");
		Show("TopPanelController");
		Show(null);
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
			var wallet = new GameObject("TopPanel").AddComponent<TopPanelController>().walletController;
			foreach (var currency in new[] { WalletMoneyType.Coins, WalletMoneyType.Diamonds })
				wallet.moneyItemViews.Add(new WalletController.WalletMoneyItemView { moneyType = currency, amountText = Child<TextMeshProUGUI>(wallet, currency.ToString()) });
			var menu = Scene<MainMenuViewController>();
			menu.photosTableController = Child<TimelinePhotoController>(menu, "Grid");
			menu.photosListController = Child<TimelinePhotoController>(menu, "List");
			menu.photosOfYouController = Child<TimelinePhotoOfYouController>(menu, "PhotosOfYou");
			menu.photosListController.tableItemPrefab.detailed = true;
			foreach (var timeline in new TimelineController[] { menu.photosTableController, menu.photosListController, menu.photosOfYouController })
				timeline.tableItemPrefab.ratingView.ratingSprites = Sprites(4);
			foreach (var toggle in new[] { menu.gridViewToggle, menu.listViewToggle, menu.photosOfYouViewToggle })
				toggle.group = menu.timelineViewTabs;
			Scene<LoadingViewController>();
			Scene<StoreViewController>();
			EngineLoop.BuildingScene = false;
			NavigationController.Push(menu);
		}
		EngineLoop.BuildingScene = false;
	}

	/// <summary>The scene's one instance of a screen: the one the scene already made, or a new root.</summary>
	static T Scene<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
	}

	static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	/// <summary>The list fields that a scene would hold and the game indexes: blank art.</summary>
	static System.Collections.Generic.List<Sprite> Sprites(int count)
	{
		return Enumerable.Range(0, count).Select(i => new Sprite()).ToList();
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
		if (!node.gameObject.activeSelf || (depth > 1 && node.GetComponent<UIViewController>() != null))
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
