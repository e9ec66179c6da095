using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the old immediate-mode GUI. It lays out the screen areas the OnGUI code sizes itself
/// from, keeps the states in which the new UI mutes the old one, and draws the old main screen: a
/// row of base buttons along the bottom that opens one old menu at a time in the window above it.
/// </summary>
public class mainGUI : MonoBehaviour
{
	/// <summary>
	/// While any of these is on, the old GUI takes no input.
	/// </summary>
	public enum GUIState
	{
		AdFetch,
		BossEvent,
		CloudOperation,
		DailyReward,
		IdleReward,
		NewUIEgg,
		NewUIPopup,
		OldTutorials
	}

	/// <summary>
	/// The old menus, in base button order.
	/// </summary>
	public enum MenuView
	{
		None,
		Inventory,
		Biomes,
		PickaxeStore,
		Pickaxes,
		Gear,
		Chests,
		RunicStore,
		Social,
		Settings,
		Statistics,
		About,
		FAQ
	}

	static readonly string[] menuLabels = { "", "Blocks", "Biomes", "Pick Store", "Pickaxes", "Gear", "Chests", "Runic", "Social", "Settings", "Stats", "About", "FAQ" };

	const int BUTTONS_PER_ROW = 7;
	// PopupViewController draws at this depth; anything drawn deeper is muted while a popup shows.
	const int POPUP_DEPTH = 2;
	// alertGUIView draws at this depth and turns GUIinteractionEnabled off while an alert shows.
	const int ALERT_DEPTH = 0;
	// A list keeps the finger's last speed when it lets go and slows to a stop over this many seconds.
	const float SCROLL_INERTIA = 0.75f;

	public static Rect MainGUIArea;
	public static Rect TouchClickLocation;
	public static Rect MiddleThirdLocation;
	public static Rect LowerThirdLocation;

	static readonly HashSet<GUIState> activeStates = new HashSet<GUIState>();
	static mainGUI _instance;

	public Rect baseButton1_imgLoc;
	public Rect MenuPrestigeBtn;
	public float GlowAlphaLerp;
	public bool GUIinteractionEnabled = true;
	public bool tutsEnabledFromSettings;
	public bool ppsMultiplierEnabled;
	public bool ppsTextPulse;
	public bool ppsRedPulse;
	public CreeperGUI creepGUI;

	MenuView currentMenu = MenuView.None;
	Rect menuWindowRect;
	Rect[] baseButtonRects;
	GUIStyle baseButtonStyle;

	Dictionary<MenuView, GUITouchScrollView> scrollViews = new Dictionary<MenuView, GUITouchScrollView>();
	SocialMenu socialMenu;
	ChestStoreView chestStoreView;
	RunicStoreView runicStoreView;

	Coroutine flashRoutine;

	bool listDragged;
	float lastTouchY;

	public static bool IsGUIinteractable(int guiDepth)
	{
		if (activeStates.Count > 0)
			return false;
		if (guiDepth > ALERT_DEPTH && _instance != null && !_instance.GUIinteractionEnabled)
			return false;
		if (guiDepth > POPUP_DEPTH && ResourceManager.PopupViewController != null && ResourceManager.PopupViewController.PopupActive())
			return false;
		return true;
	}

	public static void ToggleGUIState(GUIState state, bool enabled)
	{
		if (enabled)
			activeStates.Add(state);
		else
			activeStates.Remove(state);
	}

	void Awake()
	{
		_instance = this;
		// The states belong to the scene that set them.
		activeStates.Clear();
		UpdateLayout();
		GUIextensions.ScreenRescaled += OnScreenRescaled;
	}

	void Start()
	{
		// The pick store's rows (also the uGUI store's) copy its shared styles, set when it is built.
		GetScrollView(MenuView.PickaxeStore);
		LeanTween.value(gameObject, 0f, 1f, 1f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong().setOnUpdate((float v) => GlowAlphaLerp = v);
	}

	/// <summary>
	/// The open list follows a finger dragged inside it, then glides on (unscaled time, so a slowed
	/// game does not slow the menus).
	/// </summary>
	void Update()
	{
		GUITouchScrollView view;
		if (!scrollViews.TryGetValue(currentMenu, out view))
		{
			listDragged = false;
			return;
		}
		Vector2 touch = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			view.scrollVelocity = 0f;
			// The menus draw at depth 5.
			listDragged = view.IsTouchInsideList(touch) && IsGUIinteractable(5);
		}
		else if (listDragged && Input.GetMouseButton(0))
		{
			// Input's y counts up the screen: a finger moving up brings the rows below into view.
			view.scrollPosition.y += touch.y - lastTouchY;
			view.scrollVelocity = (touch.y - lastTouchY) / Time.unscaledDeltaTime;
		}
		else if (listDragged)
		{
			listDragged = false;
			view.timeTouchPhaseEnded = Time.unscaledTime;
		}
		else if (view.scrollVelocity != 0f)
		{
			float t = (Time.unscaledTime - view.timeTouchPhaseEnded) / SCROLL_INERTIA;
			view.scrollPosition.y += Mathf.Lerp(view.scrollVelocity, 0f, t) * Time.unscaledDeltaTime;
			if (t >= 1f)
				view.scrollVelocity = 0f;
		}
		lastTouchY = touch.y;
	}

	void OnDestroy()
	{
		GUIextensions.ScreenRescaled -= OnScreenRescaled;
		if (_instance == this)
			_instance = null;
	}

	void OnScreenRescaled()
	{
		returnToDefaultGUI();
		UpdateLayout();
		signalResetScrollViews();
	}

	/// <summary>
	/// Portrait: the old GUI spans the screen, the block sits in the middle and the base buttons fill
	/// the bottom two rows. Landscape: the old GUI takes the left part and the block the rest.
	/// </summary>
	void UpdateLayout()
	{
		float w = Screen.width;
		float h = Screen.height;
		bool landscape = GUIextensions.IsLandscape;

		MainGUIArea = landscape ? new Rect(0f, 0f, w * 0.45f, h) : new Rect(0f, 0f, w, h);
		TouchClickLocation = landscape ? new Rect(MainGUIArea.xMax, 0f, w - MainGUIArea.xMax, h) : new Rect(0f, h * 0.12f, w, h * 0.5f);
		MiddleThirdLocation = new Rect(MainGUIArea.x, MainGUIArea.y + MainGUIArea.height / 3f, MainGUIArea.width, MainGUIArea.height / 3f);
		LowerThirdLocation = new Rect(MainGUIArea.x, MainGUIArea.y + MainGUIArea.height * 2f / 3f, MainGUIArea.width, MainGUIArea.height / 3f);

		int count = menuLabels.Length - 1;
		int rows = (count + BUTTONS_PER_ROW - 1) / BUTTONS_PER_ROW;
		float size = MainGUIArea.width / BUTTONS_PER_ROW;
		float top = MainGUIArea.yMax - rows * size;
		baseButtonRects = new Rect[count];
		for (int i = 0; i < count; i++)
		{
			baseButtonRects[i] = new Rect(MainGUIArea.x + (i % BUTTONS_PER_ROW) * size, top + (i / BUTTONS_PER_ROW) * size, size, size);
		}
		baseButton1_imgLoc = baseButtonRects[0];

		float windowTop = MainGUIArea.y + MainGUIArea.height * (landscape ? 0.1f : 0.3f);
		menuWindowRect = new Rect(MainGUIArea.x, windowTop, MainGUIArea.width, top - windowTop);
		// The prestige bottle sits just above the menu window's top right corner.
		MenuPrestigeBtn = new Rect(menuWindowRect.xMax - size * 1.1f, menuWindowRect.y - size * 1.1f, size, size);
		baseButtonStyle = null;
	}

	void OnGUI()
	{
		GUI.depth = 5;

		if (baseButtonStyle == null)
		{
			baseButtonStyle = new GUIStyle(GUIUtil.baseTextStyle);
			baseButtonStyle.alignment = TextAnchor.MiddleCenter;
			baseButtonStyle.normal.background = ResourceManager.smallButtonTexture;
			baseButtonStyle.fontSize = GUIUtil.FontSizeCalc(baseButtonStyle, "Pick Store", new Vector2(baseButton1_imgLoc.width * 0.85f, baseButton1_imgLoc.height * 0.4f));
		}

		if (creepGUI != null)
			creepGUI.DoWindow(0);

		if (currentMenu != MenuView.None)
		{
			GUI.DrawTexture(menuWindowRect, ResourceManager.black80Pixel);
			DrawMenu(currentMenu);
		}

		GUI.depth = 5;
		for (int i = 0; i < baseButtonRects.Length; i++)
		{
			MenuView menu = (MenuView)(i + 1);
			if (GUI.Button(baseButtonRects[i], menuLabels[i + 1], baseButtonStyle) && IsGUIinteractable(GUI.depth))
			{
				AudioManager.Play(ResourceManager.AudioLabel.TabClick);
				// The button of the open menu closes it.
				if (currentMenu == menu)
					returnToDefaultGUI();
				else
					OpenMenu(menu);
			}
		}
	}

	internal void OpenMenu(MenuView menu)
	{
		returnToDefaultGUI();
		currentMenu = menu;
		GetScrollView(menu)?.ActionSubscribe();
		if (menu == MenuView.RunicStore)
			GetRunicStoreView().ActionSubscribe();
	}

	/// <summary>
	/// Views are built on first open, from the layout and data as they stand then.
	/// </summary>
	GUITouchScrollView GetScrollView(MenuView menu)
	{
		GUITouchScrollView view;
		if (scrollViews.TryGetValue(menu, out view))
			return view;

		int rowHeight = (int)(menuWindowRect.height * 0.1f);
		switch (menu)
		{
			case MenuView.Biomes: view = new BiomeGUIView(menuWindowRect, rowHeight); break;
			case MenuView.PickaxeStore: view = new PickaxeStoreScrollView(menuWindowRect, rowHeight); break;
			case MenuView.Pickaxes: view = new PickaxeInventoryView(menuWindowRect, rowHeight); break;
			case MenuView.Inventory: view = new InventoryScrollView(menuWindowRect, rowHeight); break;
			case MenuView.Gear: view = new GearInventoryScrollView(menuWindowRect, rowHeight); break;
			case MenuView.Settings: view = new SettingsScrollView(menuWindowRect, rowHeight); break;
			case MenuView.Statistics: view = new StatisticsScrollView(menuWindowRect, rowHeight); break;
			case MenuView.About: view = new AboutTextScrollView(menuWindowRect, rowHeight); break;
			case MenuView.FAQ: view = new FAQTextScrollView(menuWindowRect, rowHeight); break;
			default: return null;
		}
		scrollViews[menu] = view;
		return view;
	}

	RunicStoreView GetRunicStoreView()
	{
		if (runicStoreView == null)
			runicStoreView = new RunicStoreView(menuWindowRect);
		return runicStoreView;
	}

	void DrawMenu(MenuView menu)
	{
		switch (menu)
		{
			case MenuView.Social:
				if (socialMenu == null)
					socialMenu = new SocialMenu(menuWindowRect);
				socialMenu.updateData();
				socialMenu.DrawWindow();
				break;
			case MenuView.Chests:
				if (chestStoreView == null)
					chestStoreView = new ChestStoreView(menuWindowRect);
				chestStoreView.updateData();
				chestStoreView.DrawWindow();
				break;
			case MenuView.RunicStore:
				GetRunicStoreView().updateData();
				runicStoreView.DrawWindow();
				break;
			default:
				GUITouchScrollView view = GetScrollView(menu);
				view.updateData();
				view.DrawWindow();
				break;
		}
	}

	/// <summary>
	/// Closes the open menu, back to the plain mining screen.
	/// </summary>
	public void returnToDefaultGUI()
	{
		if (currentMenu != MenuView.None)
		{
			GUITouchScrollView view;
			if (scrollViews.TryGetValue(currentMenu, out view))
				view.ActionUnSubscribe();
			if (currentMenu == MenuView.RunicStore && runicStoreView != null)
				runicStoreView.ActionUnSubscribe();
		}
		currentMenu = MenuView.None;
	}

	public bool isDefaultGUI()
	{
		return currentMenu == MenuView.None;
	}

	public void switchToInventory()
	{
		OpenMenu(MenuView.Inventory);
	}

	/// <summary>
	/// A tutorial screen was tapped through: it is marked done.
	/// </summary>
	public void tutorialCallback(TutorialType tutorial)
	{
		GameData.DisableTutorial(tutorial);
	}

	public void IAP_Purchased_RowUpdate(IAP iap)
	{
		if (runicStoreView != null)
			runicStoreView.updateData();
	}

	public void pickaxeSelected(Pickaxe pickaxe)
	{
		PickaxeGO_Controller.setActivePickaxe(pickaxe, true);
		returnToDefaultGUI();
	}

	/// <summary>
	/// Drops every built menu so each is rebuilt from the current data and layout when next shown.
	/// </summary>
	public void signalResetScrollViews()
	{
		MenuView open = currentMenu;
		returnToDefaultGUI();
		scrollViews.Clear();
		socialMenu = null;
		chestStoreView = null;
		runicStoreView = null;
		if (open != MenuView.None)
			OpenMenu(open);
	}

	/// <summary>
	/// Pulses the picks-per-second text for a moment.
	/// </summary>
	public void flashPicksText()
	{
		if (flashRoutine != null)
			StopCoroutine(flashRoutine);
		flashRoutine = StartCoroutine(FlashPicks());
	}

	IEnumerator FlashPicks()
	{
		ppsTextPulse = true;
		yield return new WaitForSeconds(1f);
		ppsTextPulse = false;
		flashRoutine = null;
	}
}
