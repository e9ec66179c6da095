using System;
using System.Reflection;
using EZCameraShake;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The main scene: the engine-side objects (camera, light, event system, canvas), one object per
// scene MonoBehaviour with the references the scene gives them, and the prefabs (screens, models,
// effects) that the game loads by path. Each area of the game adds its prefabs in its own part.
public static partial class MainScene
{
	public static Transform Canvas { get; private set; }

	public static void Build()
	{
		var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraObject.transform.position = new Vector3(0f, 1f, -10f);
		Camera mainCamera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<AudioListener>();
		cameraObject.AddComponent<CameraShaker>();
		cameraObject.AddComponent<CameraAnimation>();
		cameraObject.AddComponent<CameraEffect>();
		Engine.AddComponent<CameraController>(new GameObject("CameraController"), c =>
			c.CameraDefinitions.Add(new CameraController.CameraDefinition { CameraTypeAssigned = CameraController.CameraType.Main, CameraInstance = mainCamera }));

		new GameObject("EventSystem").AddComponent<EventSystem>();
		new GameObject("Directional Light").AddComponent<MasterLightScript>();
		new GameObject("Rain").AddComponent<Projector>();

		BuildPrefabs();

		// Scene singletons, in an order where each Awake finds what it reads.
		Add<GameLogic>();
		Add<AudioManager>();
		Add<TutorialController>();
		Add<ParticleSystemManager>();
		Add<BiomeController>();
		Add<BiomeEffectController>();
		Add<BlockLevelManager>();
		Add<ChestController>(c => { ConfigureChests(c); c.chestOpenScenePrefab = ChestOpenPrefab; });
		Add<ChestDiscoverController>();
		Add<DiscoveryController>(d => { d.blockProgressReq = 100; d.passiveReset = 3600; });
		Add<ArtifactController>(a => ConfigureArtifacts(a));
		Add<SkillController>();
		Add<MobController>();
		Add<MobControllerNew>();
		Add<BossControllerNew>();
		Add<ChatBoxController>(c => c.ChatBoxPrefabName = "UIChatBox");
		Add<FurnaceController>(f => f.animationFrames = Sprites("Furnace/Furnace", 4));
		Add<IronSourceObjectScript>();
		Add<AppsFlyerTrackerCallbacks>();
		Add<mainGUI>();
		Add<PopupViewController>();
		Add<FadeGUI>();
		Add<CloudSave>();
		Add<alertGUIView>();
		Add<InventoryPop>(p =>
		{
			p.tweenPopTemplate.AddComponent<Image>();
			p.tweenPopLocations = Array.ConvertAll(new int[6], i => Child<RectTransform>(p, "tweenPopLocation"));
			p.killfeedTemplate.AddComponent<RectTransform>();
			p.killfeedTemplate.AddComponent<UIKillfeedWidget>();
		});
		Add<GUI_imagePulse>();
		Add<GUI_pointsHUD>();
		Add<BreadcrumbGUI>();
		Add<GUIextensions>();
		Add<AbilityGUIController>();
		Add<PickaxeScript>("Pickaxe", p => SetField(Resources.Load<GameObject>("Model/Pickaxes/MythicHammerPickaxe").GetComponent<MythicHammerScript>(), "PickaxeParentScript", p));
		Add<TapClickArea>();
		var debug = new GameObject("UIDebugMenu");
		GUITest guiTest = debug.AddComponent<GUITest>();
		Engine.AddComponent<UIDebugMenu>(debug, d => d.guiTest = guiTest);

		var canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		Canvas = canvas.transform;
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080f, 1920f);
		canvas.AddComponent<UIScreenManager>();
		Engine.AddComponent<UICanvasController>(canvas, ConfigureCanvas);
		canvas.AddComponent<UGUIUtil>();
		Engine.AddComponent<UITutorialManager>(canvas, t => { UnityEngine.Object.Destroy(t.currentTutorial); t.currentTutorial = null; });
		canvas.AddComponent<UIStatusEffectController>();
		BuildProgressObjects();
		Add<BoostController>("Boost", b => { b.BoostLevelSprites = Sprites("Boost", 4); b.popAnimation = Child<UIPopColorAnimation>(b, "popAnimation"); }, Canvas);
		GameObject hud = Child(Canvas, "HUD");
		Engine.AddComponent<UIHUDController>(hud, h =>
		{
			h.inventoryHighlight = Child<HUDButtonHighlight>(h, "inventoryHighlight");
			h.storeHighlight = Child<HUDButtonHighlight>(h, "storeHighlight");
			h.playerHighlight = Child<HUDButtonHighlight>(h, "playerHighlight");
			h.chestHightlight = Child<HUDButtonHighlight>(h, "chestHightlight");
			h.mapHighlight = Child<HUDButtonHighlight>(h, "mapHighlight");
			h.settingsHighlight = Child<HUDButtonHighlight>(h, "settingsHighlight");
			foreach (GameObject pip in new[] { h.inventoryPipRoot, h.storePipRoot, h.biomePipRoot, h.chestPipRoot }) pip.SetActive(false);
			// The bottom bar's six buttons, left to right, in the canvas's centred coordinates.
			RectTransform[] places = { h.invLoc, h.storeLoc, h.playerLoc, h.chestLoc, h.mapLoc, h.settingsLoc };
			for (int i = 0; i < places.Length; i++) places[i].anchoredPosition = new Vector2(180f * i - 450f, -860f);
		});
		foreach (Type counter in new[] { typeof(UIPickCount), typeof(UIRunicCount), typeof(UIEnderPearl), typeof(UIArtifactDustCount), typeof(UIBossReadyIndicator), typeof(UIHUDFurnaceIndicator) })
			Child(hud.transform, counter.Name).AddComponent(counter);
	}

	// A scene object named after T carrying T, its fields set before Awake as a loaded scene has them.
	static T Add<T>(Action<T> setup = null) where T : Component => Add(typeof(T).Name, setup);

	static T Add<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component =>
		Engine.AddComponent(parent != null ? Child(parent, name) : new GameObject(name), setup ?? (_ => { }));

	// A blank child object of parent named name.
	static GameObject Child(Transform parent, string name)
	{
		var o = new GameObject(name);
		o.transform.SetParent(parent, false);
		return o;
	}

	// A child object of c named name, carrying T (for scene references of the game's own types).
	static T Child<T>(Component c, string name) where T : Component => Child(c.transform, name).AddComponent<T>();

	// A prefab registered at path, carrying the given components, built by setup.
	static GameObject Prefab(string path, params Type[] components)
	{
		var o = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Engine.RegisterPrefab(path, o);
		foreach (Type t in components) o.AddComponent(t);
		return o;
	}

	static GameObject Screen(string name, params Type[] components) => Prefab("UI/Screens/" + name, components);

	static Sprite[] Sprites(string name, int count)
	{
		var sprites = new Sprite[count];
		for (int i = 0; i < count; i++) sprites[i] = Resources.Load<Sprite>("Textures/" + name + i);
		return sprites;
	}

	// Sets a private [SerializeField] of a scene component, as the scene file does.
	static void SetField(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

	static T Field<T>(object target, string field) =>
		(T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

	// The primary screens the HUD opens, as the scene has them: tabbed windows whose tab objects
	// each area fills with its components (Tab), and plain screens that an area fills (ScreenRoot).
	static readonly System.Collections.Generic.Dictionary<string, GameObject> screens = new System.Collections.Generic.Dictionary<string, GameObject>();

	static void BuildScreenShells()
	{
		screens.Clear();
		screens["Main"] = Screen("Main");
		screens["ChestScreen"] = Screen("ChestScreen");
		screens["SocialScreen"] = Screen("SocialScreen");
		Tabbed("StoreScreen", "PickaxeStoreTab", "GearStoreTab", "RunicTab");
		Tabbed("InventoryMenu", "PickaxeInventoryTab", "GearInventoryTab");
		Tabbed("PlayerEquipMenu", "AbilityTab", "SkillTreeTab", "ArtifactTab");
		Tabbed("BiomeScreen", "BiomeSelectTab", "PrestigeTab");
	}

	static void Tabbed(string name, params string[] tabNames)
	{
		GameObject screen = Screen(name);
		var tabs = new GameObject[tabNames.Length];
		for (int i = 0; i < tabs.Length; i++) tabs[i] = Child(screen.transform, tabNames[i]);
		screen.AddComponent<UITabbedWindow>().tabs = tabs;
		screens[name] = screen;
	}

	public static GameObject ScreenRoot(string name) => screens[name];

	public static GameObject Tab(string screen, int index) => screens[screen].GetComponent<UITabbedWindow>().tabs[index];

	static void BuildPrefabs()
	{
		BuildScreenShells();
		BuildScreens();
		BuildMining();
		BuildBiomes();
		BuildChests();
		BuildAbilities();
		BuildProgress();
		BuildStore();
		BuildBosses();
		BuildSettings();
		BuildStart();
	}

	static partial void BuildScreens();
	static partial void BuildMining();
	static partial void BuildBiomes();
	static partial void BuildChests();
	static partial void BuildAbilities();
	static partial void BuildProgress();
	static partial void BuildStore();
	static partial void BuildBosses();
	static partial void BuildSettings();
	static partial void BuildStart();

	static void ConfigureChests(ChestController c)
	{
		c.chestDisplayData = new ChestDisplayData[0];
		c.defaultDisplayData = new ChestDisplayData { sprite = Resources.Load<Sprite>("Textures/Chests/Default") };
	}
}
