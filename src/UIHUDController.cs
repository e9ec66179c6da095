/*
 * Drives the bottom HUD menu. It has six buttons that open or close named screens through
 * UIScreenManager, highlights for the active primary screen, and notification pips for ready
 * chests, affordable pickaxe upgrades and biome or prestige progress. One instance registers
 * itself in Awake, and Start subscribes it to screen, block, chest, save-load, rescale, pickaxe
 * and prestige events. Each handler funnels into UpdateBlockCallsToAction or
 * UpdateChestCallToAction to recompute the pips. buttonStates is a flag set whose bits both block
 * the matching Toggle methods and pick the tint of buttonImages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHUDController : UIScreenManager.UIScreen
{
    /// <summary>
    /// Each set bit disables one HUD button; All combines the six single bits.
    /// </summary>
    [System.Flags]
    public enum MenuButtonDisabledState
    {
        None = 0,
        Inventory = 1 << 0,
        Store = 1 << 1,
        Player = 1 << 2,
        Chest = 1 << 3,
        Biome = 1 << 4,
        Settings = 1 << 5,
        All = Inventory | Store | Player | Chest | Biome | Settings
    }

    private static UIHUDController _instance = null;

    //AttachedMemberBehaviors
    public MenuButtonDisabledState buttonStates;
    public Color DisabledButtonColor;

    public RectTransform invLoc;
    public RectTransform storeLoc;
    public RectTransform playerLoc;
    public RectTransform chestLoc;
    public RectTransform mapLoc;
    public RectTransform settingsLoc;
    public RectTransform runicLoc;

    public Image[] buttonImages;

    public GameObject freeRunicButton;

    /* Menu highlights in bottom hud */
    public HUDButtonHighlight inventoryHighlight;
    public HUDButtonHighlight storeHighlight;
    public HUDButtonHighlight playerHighlight;
    public HUDButtonHighlight chestHightlight;
    public HUDButtonHighlight mapHighlight;
    public HUDButtonHighlight settingsHighlight;

    public GameObject inventoryPipRoot;
    public GameObject storePipRoot;
    public GameObject biomePipRoot;
    public GameObject chestPipRoot;

    public static UIHUDController Instance { get { return _instance; } }

    /* Unity Lifecycle */

    private void Awake()
    {
        // A later copy destroys its own game object, so the first instance stays reachable through
        // Instance.
        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    private void Start()
    {
        UIScreenManager.Instance.OnScreenChange += OnScreenChange;
        GameData.BlockAddedEvent += GameData_BlockAddedEvent;
        GameData.OnBlockSpentEvent += UpdateBlockCallsToAction;
        // Called with an empty name, which counts as a primary screen, so all highlights start
        // switched off.
        OnScreenChange(string.Empty, false);

        M8.SingletonBehaviour<ChestController>.instance.OnChestReadyEvent += UpdateChestState;
        M8.SingletonBehaviour<ChestController>.instance.OnChestOpenEvent += UpdateChestState;

        // Removing before adding keeps each of these handlers registered at most once on these
        // events.
        SaveSystem.LoadCompletedEvent -= OnGameStateLoaded;
        SaveSystem.LoadCompletedEvent += OnGameStateLoaded;

        GUIextensions.ScreenRescaled -= CheckForLandscapeStartingScreen;
        GUIextensions.ScreenRescaled += CheckForLandscapeStartingScreen;

        PickaxeController.PickaxeUpgraded -= UpdateBlockCallsToAction;
        PickaxeController.PickaxeUpgraded += UpdateBlockCallsToAction;
        PickaxeController.PickaxeSwitched -= UpdateBlockCallsToAction;
        PickaxeController.PickaxeSwitched += UpdateBlockCallsToAction;
        PrestigeController.PrestigeEvent -= UpdateBlockCallsToAction;
        PrestigeController.PrestigeEvent += UpdateBlockCallsToAction;

        // Pip state is also computed once through the coroutine built by SimpleWaitFrame, besides
        // the event-driven updates.
        StartCoroutine(CoroutineUtility.SimpleWaitFrame(UpdateBlockCallsToAction));

        CheckForLandscapeStartingScreen();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The chest subscriptions made in Start are not removed here.
        UIScreenManager.Instance.OnScreenChange -= OnScreenChange;
        SaveSystem.LoadCompletedEvent -= OnGameStateLoaded;
        GameData.BlockAddedEvent -= GameData_BlockAddedEvent;
        GameData.OnBlockSpentEvent -= UpdateBlockCallsToAction;
        PickaxeController.PickaxeUpgraded -= UpdateBlockCallsToAction;
        PickaxeController.PickaxeSwitched -= UpdateBlockCallsToAction;
        PrestigeController.PrestigeEvent -= UpdateBlockCallsToAction;
        GUIextensions.ScreenRescaled -= CheckForLandscapeStartingScreen;
    }

    /// <summary>
    /// The block index and count are ignored; any block gain triggers a full recompute of the block
    /// pips.
    /// </summary>
    private void GameData_BlockAddedEvent(BlockIndex blockIndex, int numOfBlocks)
    {
        UpdateBlockCallsToAction();
    }

    private void UpdateChestState()
    {
        UpdateChestCallToAction();
    }

    private void OnGameStateLoaded()
    {
        // After a save loads, each gear item refreshes its state, landscape layouts get the first
        // screen shown through a coroutine, and both pip groups are recomputed from the loaded
        // data.
        List<GearStoreItem> gearItems = GameData.GearStoreItemList;

        for (int i = 0; i < gearItems.Count; ++i)
        {
            gearItems[i].UpdateItem();
        }

        if (GUIextensions.IsLandscape)
        {
            StartCoroutine(CoroutineUtility.SimpleWaitFrame(() =>
            {
                UIScreenManager.Instance.FirstScreenShow();
            }));
        }

        UpdateChestCallToAction();
        UpdateBlockCallsToAction();
    }

    private void CheckForLandscapeStartingScreen()
    {
        if (GUIextensions.IsLandscape)
        {
            // In landscape a HUD screen stays open, so when Main or no screen is active the
            // inventory is opened; this runs at Start and on each rescale.
            string screen = UIScreenManager.Instance.GetActiveScreenName();
            if (screen == "Main" || string.IsNullOrEmpty(screen))
            {
                StartCoroutine(CoroutineUtility.SimpleWaitFrame(() =>
                {
                    ToggleScreen("InventoryMenu");
                }));
            }
        }
    }

    private void UpdateChestCallToAction()
    {
        int numReadyChests = M8.SingletonBehaviour<ChestController>.instance.GetNumReadyChests();
        // The chest pip shows while at least one chest is ready.
        chestPipRoot.SetActive(numReadyChests > 0);

        return;
    }

    //Call to action for block related features.
    public void UpdateBlockCallsToAction()
    {
        // Pickaxe values are taken as contiguous from 0, because each loop index is cast back to
        // Pickaxe.
        int numPickaxes = System.Enum.GetValues(typeof(Pickaxe)).Length;

        bool hasUsablePickaxeUpgrade = false;

        for (int i = 0; i < numPickaxes; ++i)
        {
            Pickaxe pickaxeType = (Pickaxe)i;

            bool isUpgradable = PickaxeController.IsUpgradableNow(pickaxeType);
            BlockIndex purchaseBlock = PickaxeController.GetPurchaseBlock(pickaxeType);
            int cost = PickaxeController.GetBlockCost(pickaxeType);
            int blocksInInventory = GameData.activeBlockInventory[(int)purchaseBlock];

            // Runic-priced upgrades are checked against the RunicDust count instead of the block
            // inventory slot.
            if (PickaxeController.GetPurchaseBlock(pickaxeType) == BlockIndex.Runic)
            {
                blocksInInventory = RunicDust.GetCount();
            }

            // Stops at the first pickaxe that is both upgradable now and affordable, for example a
            // cost of 50 with 60 blocks held.
            if (blocksInInventory >= cost && isUpgradable)
            {
                hasUsablePickaxeUpgrade = true;
                break;
            }
        }

        inventoryPipRoot.SetActive(hasUsablePickaxeUpgrade);

        // The biome pip shows when either a new biome can be unlocked or a prestige is possible.
        if (CanUnlockNewBiome())
        {
            biomePipRoot.SetActive(true);
        }
        else
        {
            if (PrestigeController.CanPrestige())
            {
                biomePipRoot.SetActive(true);
            }
            else
            {
                biomePipRoot.SetActive(false);
            }
        }

        return;
    }

    public static bool CanUnlockNewBiome()
    {
        // Nothing is unlockable once the top unlocked biome equals the highest unlockable one.
        if (BiomeController.TopBiomeUnlocked() != BiomeController.HighestUnlockableBiome)
        {
            //Block call to action logic.
            Biomes nextBiome = (Biomes)((int)BiomeController.TopBiomeUnlocked() + 1);

            //Top logic
            if (BiomeCosts.HasBiomeCost(nextBiome))
            {
                // The next biome is the one after the top unlocked, so top 2 gives 3. The result
                // is true only if that biome has a cost and the inventory holds at least the
                // scaled cost in its block, so holding 500 against a cost of 500 passes.
                ItemCost biomeCost = BiomeCosts.ScaledBiomeCost(nextBiome);
                int amountOfBlocks = GameData.activeBlockInventory[(int)biomeCost.currencyBlock];

                if (amountOfBlocks >= biomeCost.cost)
                {
                    return true;
                }
            }
        }

        return false;
    }

    //Main menu button logic

    private void OnScreenChange(string p_screen, bool p_isModal)
    {
        // Modal screens leave the highlights as they were.
        if (p_isModal)
        {
            return;
        }

        //Update buttons
        bool isPrimary = isPrimaryScreen(p_screen);
        // Non-primary screens also leave the highlights unchanged; for Main or an empty name all
        // six are switched off.
        if (isPrimary)
        {
            inventoryHighlight.SetHighlight(p_screen == "InventoryMenu");
            storeHighlight.SetHighlight(p_screen == "StoreScreen");
            mapHighlight.SetHighlight(p_screen == "BiomeScreen");
            settingsHighlight.SetHighlight(p_screen == "SocialScreen");
            playerHighlight.SetHighlight(p_screen == "PlayerEquipMenu");
            chestHightlight.SetHighlight(p_screen == "ChestScreen");
        }
    }

    public void ToggleInventory()
    {
        // A set flag bit makes the button do nothing; the other Toggle methods follow the same
        // pattern.
        if ((buttonStates & MenuButtonDisabledState.Inventory) != 0) return;

        ToggleScreen("InventoryMenu");

        // After the switch, a tutorial step of type FTETutorial_9 in the scene, if present, is
        // told the backpack opened and given the tabbed window component.
        var fte9 = FindObjectOfType<FTETutorial_9>();
        var screen = UIScreenManager.Instance.GetScreenComponent<UITabbedWindow>();

        if (fte9 != null)
        {
            fte9.OnOpenedBackpack(screen);
        }
    }

    public void ToggleStore()
    {
        if ((buttonStates & MenuButtonDisabledState.Store) != 0) return;

        ToggleScreen("StoreScreen");
    }

    public void ToggleEquip()
    {
        if ((buttonStates & MenuButtonDisabledState.Player) != 0) return;

        ToggleScreen("PlayerEquipMenu");
    }

    public void ToggleChest()
    {
        if ((buttonStates & MenuButtonDisabledState.Chest) != 0) return;

        ToggleScreen("ChestScreen");
    }

    public void ToggleBiome()
    {
        if ((buttonStates & MenuButtonDisabledState.Biome) != 0) return;

        ToggleScreen("BiomeScreen");
    }

    public void ToggleSettings()
    {
        if ((buttonStates & MenuButtonDisabledState.Settings) != 0) return;

        ToggleScreen("SocialScreen");
    }

    private void ToggleScreen(string p_screen)
    {
        string screen = UIScreenManager.Instance.GetActiveScreenName();
        bool didToggle = false;
        // Pressing the active screen's button returns to Main in portrait but does nothing in
        // landscape.
        if (p_screen == screen)
        {
            if (!GUIextensions.IsLandscape)
            {
                UIScreenManager.Instance.Show("Main");
                didToggle = true;
            }
        }
        else
        {
            UIScreenManager.Instance.Show(p_screen);
            didToggle = true;
        }

        // The click sound plays only when a screen was actually shown.
        if (didToggle)
        {
            AudioManager.Play(ResourceManager.AudioLabel.TabClick);
        }
    }

    //Main Menu button programming
    private bool isPrimaryScreen(string p_screen)
    {

        // A null or empty name counts as primary, as does Main.
        bool toRet = ((p_screen == "InventoryMenu"
                    || p_screen == "StoreScreen"
                    || p_screen == "BiomeScreen"
                    || p_screen == "SocialScreen"
                    || p_screen == "PlayerEquipMenu"
                    || p_screen == "Main"
                    || p_screen == "PlayerEquipMenu"
                    || p_screen == "ChestScreen"
                    || string.IsNullOrEmpty(p_screen)));
        return toRet;
    }

    public void SetButtonStatus(MenuButtonDisabledState newState)
    {
        buttonStates = newState;
        UpdateButtonColors();
    }

    public void ClearButtonState(MenuButtonDisabledState clear)
    {
        // Clears only the given bits, so All with Store cleared leaves the other five disabled.
        buttonStates &= ~clear;
        UpdateButtonColors();
    }

    public void ClearAllButtonStates()
    {
        SetButtonStatus(MenuButtonDisabledState.None);
    }

    private void UpdateButtonColors()
    {
        // Bit i tints buttonImages[i], so the images must follow the enum order; Store | Chest is
        // 2 | 8 = 10, which tints images 1 and 3.
        for (int i = 0; i < buttonImages.Length; i++)
        {
            buttonImages[i].color = ((int)buttonStates & (1<<i)) != 0 ? DisabledButtonColor: Color.white;
        }
    }

    public void ShowBetaMenu()
    {
        // Opens a fixed web form address through URLController instead of a screen.
        URLController.OpenURL("https://docs.google.com/forms/d/e/FORM_ID_PLACEHOLDER/viewform");
    }
}
