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

/// <summary>
/// Sets the engine hook, builds the first scene, runs frames until the main menu exists, prints the
/// opening screens, then runs one command per input line until a quit or the end of input.
/// </summary>
static class Program
{
	/// <summary>
	/// One frame of game time, 1/30 s. The startup loop's 30 * 60 frames therefore cover at most 60
	/// seconds of game time.
	/// </summary>
	const float FrameTime = 1f / 30f;

	static int Main()
	{
		// Set before the first scene is built, so any scene the engine loop builds later through
		// this hook is made by BuildScene.
		EngineLoop.SceneBuilder = BuildScene;
		BuildScene("Initialization");
		// Runs at most 1800 frames. If no MainMenuViewController appears by then, startup goes on
		// anyway, and the Show calls below print "screen: none" for what they cannot find.
		for (int i = 0; i < 30 * 60 && UnityEngine.Object.FindObjectOfType<MainMenuViewController>() == null; i++)
			EngineLoop.Frame(FrameTime);
		// One more game second (30 frames at FrameTime), so the menu runs its first frames before
		// anything is printed.
		Run(new[] { "wait", "1" });
		Show("MainMenuViewController");
		Show("TopPanelController");
		// With null, Show prints whatever screen the NavigationController currently holds.
		Show(null);
		string line;
		// Stops on a "quit" command, which sets QuitRequested, or on the end of stdin.
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Blank lines and lines starting with '#' are skipped without an echo. The '#' must be
			// in the first column, because the check is on the untrimmed line.
			if (line.Trim().Length == 0 || line.StartsWith("#"))
				continue;
			// The echo puts each command in the output just before whatever it prints.
			Console.WriteLine("> " + line);
			try
			{
				// Extra spaces between words are dropped. Only the space character separates
				// arguments.
				Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				// Methods called through reflection throw a wrapper, so the inner message is
				// printed when there is one. Any error, such as a missing argument, is reported
				// and the loop goes on.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}

	/// <summary>
	/// A name other than "Initialization" or "MainMenu" builds nothing, but it still leaves
	/// BuildingScene false.
	/// </summary>
	static void BuildScene(string name)
	{
		// Held true while the scene's objects are made. It is cleared on every way out of this
		// method.
		EngineLoop.BuildingScene = true;
		if (name == "Initialization")
		{
			// The Initialization scene is a single root holding the Initialization component.
			new GameObject("Initialization").AddComponent<Initialization>();
		}
		else if (name == "MainMenu")
		{
			new GameObject("BundleLoader").AddComponent<BundleLoader>();
			// Each currency gets a wallet item whose amount label is a child text named after the
			// currency, for example "Coins".
			var wallet = new GameObject("TopPanel").AddComponent<TopPanelController>().walletController;
			foreach (var currency in new[] { WalletMoneyType.Coins, WalletMoneyType.Diamonds })
				wallet.moneyItemViews.Add(new WalletController.WalletMoneyItemView { moneyType = currency, amountText = Child<TextMeshProUGUI>(wallet, currency.ToString()) });
			// Scene<T> reuses an instance the scene already has, so a screen made earlier is set
			// up rather than duplicated.
			var menu = Scene<MainMenuViewController>();
			// The child names "Grid", "List" and "PhotosOfYou" are the names that show prints for
			// these timelines.
			menu.photosTableController = Child<TimelinePhotoController>(menu, "Grid");
			menu.photosListController = Child<TimelinePhotoController>(menu, "List");
			menu.photosOfYouController = Child<TimelinePhotoOfYouController>(menu, "PhotosOfYou");
			menu.photosListController.tableItemPrefab.detailed = true;
			// Each timeline's item prefab gets four blank rating sprites, and so does the details
			// rating view below.
			foreach (var timeline in new TimelineController[] { menu.photosTableController, menu.photosListController, menu.photosOfYouController })
				timeline.tableItemPrefab.ratingView.ratingSprites = Sprites(4);
			var details = menu.selfieDescriptionController;
			details.ratingView.ratingSprites = Sprites(4);
			// Two blank sprites are appended to each of these five lists.
			foreach (var share in new[] { details.sharesPanelController.shareViewPrefab.networksBackgroundsSprites, details.sharesPanelController.shareViewPrefab.networksLogosSprites, details.shareAwardViewPrefab.networksBackgroundsSprites, details.shareAwardViewPrefab.networksLogosSprites, details.sharesView.shareViewPrefab.networksLogosSprites })
				share.AddRange(Sprites(2));
			// Adds twelve roulette cells, named Cell0 through Cell11, in order.
			for (int i = 0; i < 12; i++)
				details.hashtagRouletteController.cells.Add(Child<HashtagsRouletteCell>(details.hashtagRouletteController, "Cell" + i));
			// These panels start inactive, so Print skips them and Call reports their controls as
			// not shown until something opens them.
			foreach (var closed in new Component[] { details.hashtagPanelController, details.commentsPanelController, details.sharesPanelController, details.hashtagRouletteController })
				closed.gameObject.SetActive(false);
			menu.takeShotViewController.tutorialController.selfieId = "Selfie0001";
			menu.takeShotViewController.photoBlurEffect.spriteBlurMaterial = new Material();
			menu.quitDialog = Scene<QuitAppDialogViewController>();
			// All three view toggles join the one timelineViewTabs group.
			foreach (var toggle in new[] { menu.gridViewToggle, menu.listViewToggle, menu.photosOfYouViewToggle })
				toggle.group = menu.timelineViewTabs;
			menu.promotionBadge.attentionView.AddComponent<TextMeshProUGUI>().text = "!";
			// Three slot transforms, Slot1 to Slot3, are added under the likes locker in order.
			foreach (string slot in new[] { "Slot1", "Slot2", "Slot3" })
				menu.likesLockerController.selfieViewParents.Add(Child<RectTransform>(menu.likesLockerController, slot));
			menu.likesLockerController.selfieViewPrefab.ratingView.ratingSprites = Sprites(4);
			menu.likesLockerController.attentionInterval = 2;
			var popUps = Scene<PopUpNotificationsController>();
			// For every ContentTypeId value, adds a pop-up named after the type and a notification
			// cell named after the type plus "Cell". The cell is tagged with that type, and both
			// start inactive.
			foreach (RalmeNex.MySelfieStory2.NotificationCenter.ContentTypeId type in Enum.GetValues(typeof(RalmeNex.MySelfieStory2.NotificationCenter.ContentTypeId)))
			{
				var popUp = Child<PopUpNotificationView>(popUps.popUpView, type.ToString());
				var cell = Child<NotificationView>(menu.notificationCenterController, type + "Cell");
				cell.contentType = type;
				popUps.notificationViews.Add(popUp);
				menu.notificationCenterController.notificationViewPrefabs.Add(cell);
				popUp.gameObject.SetActive(false);
				cell.gameObject.SetActive(false);
			}
			// The game prefab's effects and voices (its GameController on the prefab's own Game); one boosters panel.
			var gameScreen = Scene<GameViewController>();
			// The controller is added to the game prefab's own object. Its Game is read on the
			// next line before it is replaced, so the object it pointed at can be destroyed.
			var gameEffects = gameScreen.gamePrefab.gameObject.AddComponent<RalmeNex.MySelfieStory2.BallsGame.GameController>();
			// DestroyImmediate removes that object at once, within this build, instead of at the
			// end of the frame.
			UnityEngine.Object.DestroyImmediate(gameEffects.Game.gameObject);
			gameEffects.Game = gameScreen.gamePrefab;
			// The same swap for boosters: the controller's own panel object is destroyed, and the
			// screen's panel takes its place.
			UnityEngine.Object.DestroyImmediate(gameScreen.boostersController.boostersPanelView.gameObject);
			gameScreen.boostersController.boostersPanelView = gameScreen.boostersPanelView;
			Scene<LoadingViewController>();
			// The privilege card controller gets five blank card sprites.
			Scene<StoreViewController>().privilegeCardController.cardSprites = Sprites(5);
			var settings = Scene<SettingsViewController>();
			var invite = Scene<InviteFriendsViewController>();
			invite.inviteAward = new WalletMoney(WalletMoneyType.Coins, 5);
			// What a view shows in one state only sits under that state's object, as in the scene.
			var (story, daily, box) = (menu.storyController, menu.dailyBoxController, menu.dailyBoxController.magicBoxController);
			var (promos, promo, centre) = (menu.promotionsController, menu.promotionsController.promoItemPrefab, menu.notificationCenterController);
			var (hashtags, hashtag, author) = (details.hashtagPanelController, details.hashtagPanelController.hashtagViewPrefab, details.commentsPanelController.authorViewPrefab);
			var achievement = menu.achievementsController.achievementViewPrefab;
			// Each part is reparented under its state's object, with local placement kept, so it
			// is active and printed only while that state is active.
			foreach (var (part, state) in new (Component, GameObject)[]
			{
				(story.followersGrowthLabel, story.availableView), (story.activeFollowersGrowthLabel, story.activeView), (story.elapsedTimeLabel, story.activeView),
				(daily.elapsedTimeLabel, daily.elapsedTimeView), (box.elapsedTimeLabel, box.elapsedTimeView), (box.closeBtnLabel, box.closeButtonGo),
				(box.freeShopItemView, box.buttonsContainer), (box.unlockShopItemView, box.buttonsContainer),
				(promos.emptyLabel, promos.noPromoViews), (promo.buyButtonView, promo.availableView), (centre.emptyLabel, centre.noNotificationsViews),
				(hashtags.matchHashtagLabel, hashtags.matchHashtagView), (hashtags.noHashtagsLabel, hashtags.noHashtagsView),
				(hashtag.unlockLabel, hashtag.lockedView), (hashtag.newLabel, hashtag.newView), (hashtag.publishedLabel, hashtag.publishedView),
				(author.unlockLabel, author.lockedView), (author.newLabel, author.newView),
				(achievement.getRewardBtnLabel, achievement.completedView), (achievement.finishedLabel, achievement.finishView),
				(invite.fbButtonLabel, invite.selectSocialNetworksArea), (invite.vkButtonLabel, invite.selectSocialNetworksArea),
				(invite.noFriendsLabel, invite.noFriendsTitleView), (invite.noFriendsTitleView.transform, invite.friendsArea),
			})
				part.transform.SetParent(state.transform, false);
			// Adds one linked-account panel for Facebook and one for VKontakte, each named after
			// its network. Its connect label sits under the disconnected state, and its user name,
			// invite and logout labels sit under the connected state.
			foreach (var network in new[] { RalmeNex.Social.SocialNetworkType.Facebook, RalmeNex.Social.SocialNetworkType.VKontakte })
			{
				var panel = Child<SocialNetworkPanelController>(settings.linkedAccountsSection.transform, network.ToString());
				panel.networkType = network;
				panel.connetctToLabel.transform.SetParent(panel.connectToStateView.transform, false);
				foreach (var label in new[] { panel.userNameText, panel.inviteFriendsLabel, panel.logoutLabel })
					label.transform.SetParent(panel.connectedStateView.transform, false);
				settings.socialPanelsCtrls.Add(panel);
			}
			// Each toggle change calls the settings handler and ignores the new value.
			settings.soundToggle.onValueChanged.AddListener(on => settings.OnSoundToggle());
			settings.musicToggle.onValueChanged.AddListener(on => settings.OnMusicToggle());
			settings.notificationsToggle.onValueChanged.AddListener(on => settings.OnNotificationsToggle());
			// Cleared before the push, so the menu becomes the first screen outside scene
			// building.
			EngineLoop.BuildingScene = false;
			NavigationController.Push(menu);
		}
		EngineLoop.BuildingScene = false;
	}

	/// <summary>The scene's one instance of a screen: the one the scene already made, or a new root.</summary>
	static T Scene<T>() where T : Component
	{
		// A new root is named after the type, so show and Find see it under that name.
		return UnityEngine.Object.FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
	}

	static T Child<T>(Component parent, string name) where T : Component
	{
		// The child keeps its local placement under the parent (SetParent with false), and the new
		// component is returned.
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	/// <summary>The list fields that a scene would hold and the game indexes: blank art.</summary>
	static System.Collections.Generic.List<Sprite> Sprites(int count)
	{
		// Returns a new list of count blank sprites. For example, Sprites(4) gives four entries.
		return Enumerable.Range(0, count).Select(i => new Sprite()).ToList();
	}

	static void Run(string[] cmd)
	{
		// cmd is never empty here, because Main skips blank lines. "wait", "show", "quit" and
		// unknown commands return without the extra frame at the end.
		switch (cmd[0])
		{
			case "wait":
				float seconds = float.Parse(cmd[1], CultureInfo.InvariantCulture);
				// Waits longer than 120 seconds step in whole seconds. For example, "wait 3600"
				// runs 3600 frames of 1 s, while "wait 2" runs frames of 1/30 s until t reaches 2.
				float dt = seconds > 120 ? 1f : FrameTime;
				for (float t = 0; t < seconds && !EngineLoop.QuitRequested; t += dt)
					EngineLoop.Frame(dt);
				return;
			case "call":
				Call(cmd[1], cmd.Skip(2).ToArray());
				break;
			case "touch":
				// A tap at screen point (x, y). Both numbers are parsed with '.' as the decimal
				// mark.
				Input.Tap(new Vector3(float.Parse(cmd[1], CultureInfo.InvariantCulture), float.Parse(cmd[2], CultureInfo.InvariantCulture), 0));
				break;
			case "back":
				NavigationController.OnBackButton();
				break;
			case "show":
				Show(cmd.Length > 1 ? cmd[1] : null);
				return;
			case "focus":
				// "focus on" sends focus true then pause false, and any other word sends focus
				// false then pause true.
				EngineLoop.Broadcast("OnApplicationFocus", cmd[1] == "on");
				EngineLoop.Broadcast("OnApplicationPause", cmd[1] != "on");
				break;
			case "quit":
				// Scripts get OnApplicationQuit before the flag ends both the wait loops and
				// Main's read loop.
				EngineLoop.Broadcast("OnApplicationQuit", null);
				EngineLoop.QuitRequested = true;
				return;
			default:
				Console.WriteLine("unknown command: " + cmd[0]);
				return;
		}
		// One frame after call, touch, back or focus, so the result of the action is visible to
		// the next command.
		EngineLoop.Frame(FrameTime);
	}

	/// <summary>
	/// What a scene button does: the public method on the active instance of that component (`Type#N`:
	/// the N-th); a type with no instance in the scene is called statically or through its Instance.
	/// </summary>
	static void Call(string target, string[] args)
	{
		// The target is "Type.Method" or "Type.member.….Method". For "A.b.C", dot is 1 and last is
		// 3, so the type is "A", the method is "C" and the member path is "b.". A target without a
		// dot fails at Substring, and Main reports the error.
		int dot = target.IndexOf('.'), last = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), methodName = target.Substring(last + 1);
		// When there is no instance, the type is looked up by its simple name across all loaded
		// assemblies. "Type#N" then matches no type name and throws.
		object instance = Find(typeName);
		Type type = instance != null ? instance.GetType() : AppDomain.CurrentDomain.GetAssemblies()
			.SelectMany(a => a.GetTypes()).First(t => t.Name == typeName);
		// `Type.field.Method`: a control that component holds, as a tap on that toggle or button does;
		// a control that is not shown takes no tap.
		foreach (string member in target.Substring(dot + 1, last - dot).Split('.', StringSplitOptions.RemoveEmptyEntries))
		{
			instance = type.GetField(member) != null ? type.GetField(member).GetValue(instance) : type.GetProperty(member).GetValue(instance);
			// A null member value throws here, and Main reports it.
			type = instance.GetType();
			if (instance is Component control && !control.gameObject.activeInHierarchy)
			{
				Console.WriteLine("not shown: " + member);
				return;
			}
		}
		// Takes the first public method with that name and argument count. Overloads are told
		// apart only by how many parameters they have.
		MethodInfo method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		// A type with no instance in the scene is called through its public static Instance
		// property unless the method is static.
		if (instance == null && !method.IsStatic)
			instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
		// Enum arguments are parsed by member name. Others are converted with invariant culture,
		// so "1.5" becomes 1.5 for a float parameter.
		object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
			? Enum.Parse(p.ParameterType, args[i])
			: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		object result = method.Invoke(instance, values);
		// Non-void results print after "=". A null result prints "= " with nothing after it.
		if (method.ReturnType != typeof(void))
			Console.WriteLine("= " + result);
	}

	/// <summary>
	/// The active instance the player sees: the current screen's own first, in the order `show`
	/// prints them; `Type#N` is the N-th (from 1).
	/// </summary>
	static Component Find(string target)
	{
		// name[0] is the type name. name[1], when given, is the 1-based index.
		string[] name = target.Split('#');
		var screen = NavigationController.CurrentScreen;
		// Only active components are collected, first from under the current screen, then from the
		// whole scene. Distinct keeps each one at its first place, so the screen's own components
		// come first.
		var own = screen != null ? screen.gameObject.GetComponentsInChildren<MonoBehaviour>() : new MonoBehaviour[0];
		// Matches the exact runtime type name, not a base type. "Type#2" skips one match and
		// returns the next, or null if there is none.
		return own.Concat(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()).Where(c => c.GetType().Name == name[0]).Distinct()
			.Skip(name.Length > 1 ? int.Parse(name[1]) - 1 : 0).FirstOrDefault();
	}

	/// <summary>
	/// Prints the current screen, or the named component, with the texts and toggles under it.
	/// </summary>
	static void Show(string typeName)
	{
		// With no name, this is the current screen. Otherwise it is the component Find picks for
		// the name.
		Component root = typeName == null ? NavigationController.CurrentScreen : Find(typeName);
		if (root == null)
		{
			Console.WriteLine("screen: none");
			return;
		}
		Console.WriteLine((typeName == null ? "screen: " : "component: ") + root.GetType().Name);
		// Printing starts at depth 1, so the root itself is printed even when it is a
		// UIViewController.
		Print(root.transform, 1);
	}

	static void Print(Transform node, int depth)
	{
		// An inactive node hides its whole subtree. A nested view controller below the root is
		// another screen, so it is left out with its children.
		if (!node.gameObject.activeSelf || (depth > 1 && node.GetComponent<UIViewController>() != null))
			return;
		string pad = new string(' ', depth * 2);
		var tmp = node.GetComponent<TextMeshProUGUI>();
		var text = node.GetComponent<Text>();
		var toggle = node.GetComponent<Toggle>();
		// A node can print up to three lines: TextMeshPro text, legacy Text and toggle state.
		// Empty texts print nothing.
		if (tmp != null && !string.IsNullOrEmpty(tmp.text))
			Console.WriteLine(pad + node.name + ": " + tmp.text);
		if (text != null && !string.IsNullOrEmpty(text.text))
			Console.WriteLine(pad + node.name + ": " + text.text);
		if (toggle != null)
			Console.WriteLine(pad + node.name + ": " + (toggle.isOn ? "on" : "off"));
		// Children are visited in sibling order, each indented two more spaces.
		for (int i = 0; i < node.childCount; i++)
			Print(node.GetChild(i), depth + 1);
	}
}
