/*
 * Gives static access to the scene's one-of-a-kind components, a shared random generator, sound
 * labels and cached IMGUI art. Each component property goes through Find, which keeps what it
 * finds in a private field. The projector and block-icon members also keep what they find or load
 * in static fields. No setup call is needed before any member is used.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared access to the scene's singletons, the shared random generator and the IMGUI art. Each
/// scene singleton is found on first use (the live, active object of its type) and kept until that
/// object is destroyed, so nothing has to register here.
/// </summary>
public static class ResourceManager
{
    /// <summary>
    /// Sound effects by label; each plays the clip Resources/Audio/&lt;label&gt;.
    /// </summary>
    public enum AudioLabel
    {
        BiomeUnlock,
        CheerfulPopup,
        CheeseFinding,
        ChestItem,
        ChestItemPickaxe,
        ChestItemSpecial,
        ChestMenu,
        ChestRareItem,
        CritActivate,
        DetailPopup,
        EnchantBlockBreak,
        FlyBy,
        GUISlam,
        GUISnap,
        GenericError,
        IAPBuy,
        IdlePPSIconIntro,
        IdlePPSMerge,
        IdllPPSSpinUp,
        InsufficientFunds,
        ItemToInventory,
        LevelFail,
        NPCGripe,
        PrestigeRunicMax,
        Quake,
        RunicSFX,
        SwitchPick,
        TabClick,
        TabSmallClick,
        ThunderA,
        TorchFire
    }

    #region scene singletons

    private static mainGUI _mainGUI;
    private static PopupViewController _popupViewController;
    private static MobController _mobController;
    private static CloudSave _cloudSave;
    private static alertGUIView _alertViewGUI;
    private static GUI_imagePulse _imagePulse;
    private static InventoryPop _inventoryPop;
    private static GUI_pointsHUD _pointsHUD;
    private static BlockLevelManager _blockLevelManager;
    private static TutorialController _tutorialController;
    private static FadeGUI _fadeGUI;
    private static CameraAnimation _camAnimation;
    private static ParticleSystemManager _particleSystemManager;
    private static AudioManager _audioManager;
    private static GameLogic _gameLogic;

    /// <summary>
    /// Because T is constrained to UnityEngine.Object, the null test uses Unity's equality, so a
    /// cached component that was destroyed counts as null and a new search replaces it. When no
    /// active object of the type exists, the search returns null, the field stays null and each
    /// later read searches the scene again.
    /// </summary>
    private static T Find<T>(ref T cached) where T : Object
    {
        if (cached == null)
        {
            cached = Object.FindObjectOfType<T>();
        }
        return cached;
    }

    /// <summary>
    /// Each property passes its own backing field by ref, so Find both reads and fills it; a new
    /// singleton needs a private field above and one property of this shape.
    /// </summary>
    public static mainGUI mainGUI { get { return Find(ref _mainGUI); } }
    public static PopupViewController PopupViewController { get { return Find(ref _popupViewController); } }
    public static MobController MobController { get { return Find(ref _mobController); } }
    public static CloudSave cloudSave { get { return Find(ref _cloudSave); } }
    public static alertGUIView alertViewGUI { get { return Find(ref _alertViewGUI); } }
    public static GUI_imagePulse imagePulse { get { return Find(ref _imagePulse); } }
    public static InventoryPop inventoryPop { get { return Find(ref _inventoryPop); } }
    public static GUI_pointsHUD GUI_pointsHUD { get { return Find(ref _pointsHUD); } }
    public static BlockLevelManager BlockLevelManager { get { return Find(ref _blockLevelManager); } }
    public static TutorialController TutorialController { get { return Find(ref _tutorialController); } }
    public static FadeGUI FadeGUI { get { return Find(ref _fadeGUI); } }
    public static CameraAnimation camAnimation { get { return Find(ref _camAnimation); } }
    public static ParticleSystemManager ParticleSystemManager { get { return Find(ref _particleSystemManager); } }
    public static AudioManager AudioManager { get { return Find(ref _audioManager); } }
    public static GameLogic gameLogic { get { return Find(ref _gameLogic); } }

    /// <summary>
    /// The rain projectors of the scene's weather, found again once any of them is destroyed.
    /// </summary>
    public static Projector[] rainEffects
    {
        get
        {
            // Searched again when nothing is cached or any cached projector was destroyed. The
            // search takes every active Projector in the scene, whatever it is for. An empty
            // result is kept as it is, since it holds no destroyed entry.
            if (_rainEffects == null || System.Array.Exists(_rainEffects, r => r == null))
            {
                _rainEffects = Object.FindObjectsOfType<Projector>();
            }
            return _rainEffects;
        }
    }
    private static Projector[] _rainEffects;

    /// <summary>
    /// The ocean biome's effect, made on demand by the trident pickaxe.
    /// </summary>
    public static GameObject OceanBiomeEffect;

    #endregion

    #region random

    public static readonly System.Random rand = new System.Random();

    /// <summary>
    /// True with the given probability (0 to 1), e.g. 0.25 succeeds one roll in four.
    /// </summary>
    public static bool RollForChance(double chance)
    {
        // NextDouble gives a value from 0 up to but not including 1, so a chance of 0 or less
        // never succeeds and 1 or more always does; with 0.25, a draw of 0.24 succeeds and one of
        // 0.25 fails.
        return rand.NextDouble() < chance;
    }

    #endregion

    #region colours and textures

    public static readonly Color darkred = new Color(0.55f, 0f, 0f, 1f);
    public static readonly Color strColor = new Color(1f, 0.55f, 0.1f, 1f);
    public static readonly Color critColor = new Color(1f, 0.9f, 0.1f, 1f);
    public static readonly Color powColor = new Color(0.35f, 0.8f, 1f, 1f);
    public static readonly Color qualityCommon = new Color(0.85f, 0.85f, 0.85f, 1f);
    public static readonly Color qualityRare = new Color(0.2f, 0.55f, 1f, 1f);
    public static readonly Color qualityEpic = new Color(0.65f, 0.3f, 0.95f, 1f);
    public static readonly Color qualityLegendary = new Color(1f, 0.6f, 0f, 1f);
    public static readonly Color progressBarMidway = new Color(1f, 0.8f, 0f, 1f);
    public static readonly Color progressBarFull = new Color(0f, 0.9f, 0.2f, 1f);
    public static readonly Color skillOrange = new Color(1f, 0.6f, 0.1f, 1f);
    public static readonly Color transColor = new Color(1f, 1f, 1f, 0f);
    public const string skillGreenHex = "#3DE23D";
    public const string skillOrangeHex = "#FF9A1A";

    /// <summary>
    /// Made once, when the class is first used, and shared by every caller; the number in each name
    /// is its alpha, e.g. black95Pixel is black at 0.95.
    /// </summary>
    public static readonly Texture2D black30Pixel = GUIUtil.colorPixel(new Color(0f, 0f, 0f, 0.3f));
    public static readonly Texture2D black60Pixel = GUIUtil.colorPixel(new Color(0f, 0f, 0f, 0.6f));
    public static readonly Texture2D black80Pixel = GUIUtil.colorPixel(new Color(0f, 0f, 0f, 0.8f));
    public static readonly Texture2D black85Pixel = GUIUtil.colorPixel(new Color(0f, 0f, 0f, 0.85f));
    public static readonly Texture2D black95Pixel = GUIUtil.colorPixel(new Color(0f, 0f, 0f, 0.95f));

    /// <summary>
    /// These load from Resources on every read and keep nothing here, so code drawing each frame
    /// should hold the result, as RunicInfoPopup does in its constructor.
    /// </summary>
    public static Texture2D buttonTexture { get { return Resources.Load<Texture2D>("Textures/GUI/empty_button"); } }
    public static Texture2D smallButtonTexture { get { return Resources.Load<Texture2D>("Textures/GUI/small_button"); } }
    public static Texture2D scrollThumb { get { return Resources.Load<Texture2D>("Textures/GUI/scroll_thumb"); } }

    /// <summary>
    /// A box style with an 80% white background, drawn behind the old popups.
    /// </summary>
    public static readonly GUIStyle whiteBorder80 = new GUIStyle { normal = { background = GUIUtil.colorPixel(new Color(1f, 1f, 1f, 0.8f)) } };

    private static readonly Dictionary<BlockIndex, Texture2D> blockTextures = new Dictionary<BlockIndex, Texture2D>();

    /// <summary>
    /// The block's inventory icon, Resources/Textures/Inventory/&lt;block&gt;.
    /// </summary>
    public static Texture2D GetBlockInventoryTexture(BlockIndex block)
    {
        Texture2D texture;
        // A missing entry, a destroyed texture or an earlier failed load, which is stored as null,
        // all lead to a fresh load, so a missing icon is looked up again on every call.
        if (!blockTextures.TryGetValue(block, out texture) || texture == null)
        {
            // The path uses the enum member's name, e.g. BlockIndex.Runic loads
            // Textures/Inventory/Runic.
            texture = Resources.Load<Texture2D>("Textures/Inventory/" + block);
            blockTextures[block] = texture;
        }
        return texture;
    }

    #endregion
}
