/*
 * Shows floating score popups that rise and fade out, drawn with the immediate-mode GUI.
 * displayPickPlus builds an entry with its own LTRect, adds it to HUD_list and starts move and
 * fade tweens, and OnGUI draws each entry and then removes the ones whose alpha has reached 0.
 * SetupDimensions sets the area where popups spawn and rescales the three font styles to fit it.
 * The static Instance set in Awake lets SetColor and ResetColor change the default colour used for
 * normal popups.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GUI_pointsHUD : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; SetColor and ResetColor depend on an instance having awakened first.
    /// </summary>
    private static GUI_pointsHUD Instance;

    /// <summary>
    /// These defaults cover 10–90% of screen width and 30–70% of screen height until
    /// SetupDimensions replaces them.
    /// </summary>
    private float SPAWN_RANGE_X_MIN = Screen.width * 0.1f;
    private float SPAWN_RANGE_X_MAX = Screen.width * 0.9f;
    private float SPAWN_RANGE_Y_MIN = Screen.height * 0.3f;
    private float SPAWN_RANGE_Y_MAX = Screen.height * 0.7f;

    private GUIStyle normalStyle;
    private GUIStyle trueSwingStyle;
    private GUIStyle criticalStyle;

    /// <summary>
    /// One popup. Tweens change its LTRect object, and OnGUI reads the current values through the
    /// entry held in HUD_list.
    /// </summary>
    private struct pointHUD
    {
        public LTRect TweenRect;
        public string text;
        public GUIStyle style;
    }

    private List<pointHUD> HUD_list = new List<pointHUD>();

    /// <summary>
    /// The seven colours used in turn, one per popup, while the Rainbow pickaxe is active.
    /// </summary>
    private Color[] rainbowColorWheel = new Color[]
    {
             new Color32(255,0,0,255),
             new Color32(255,127,0,255),
             new Color32(255,255,0,255),
             new Color32(0,255,0,255),
             new Color32(0,0,255,255),
             new Color32(75,0,130,255),
             new Color32(148,0,211,255)
    };

    private Color[] xmasColorWheel = new Color[]
    {
        new Color(255,0,0),
        new Color(0,255,0)
    };

    /// <summary>
    /// Index of the next colour to hand out; the cycle methods wrap it to 0.
    /// </summary>
    int rainbowColorTracker = 0;
    int xmasColorTracker = 0;

    public void SetupDimensions(Rect displayArea)
    {
        // For x=0 and width=1000 the spawn range is 100 to 900. The y range is taken from the
        // height alone: 20–80% in landscape, 30–70% in portrait.
        SPAWN_RANGE_X_MIN = displayArea.x + (displayArea.width * 0.1f);
        SPAWN_RANGE_X_MAX = displayArea.xMax - (displayArea.width * 0.1f);
        SPAWN_RANGE_Y_MIN = displayArea.height * (GUIextensions.IsLandscape ? 0.2f : 0.3f);
        SPAWN_RANGE_Y_MAX = displayArea.height * (GUIextensions.IsLandscape ? 0.8f : 0.7f);

        UpdateFonts(displayArea);
    }

    private void UpdateFonts(Rect displayArea)
    {
        // Portrait 640x1136 gives smallest=640, which is the width, so the divisor is 640 and the
        // scale is 1, giving sizes 30/36/44. Landscape 1136x640 divides by 1136, a scale of about
        // 0.563, giving sizes 16/20/24.
        float smallestWidth = Mathf.Min(displayArea.width, displayArea.height);
        float largestWidth = smallestWidth == displayArea.width ? 640f : 1136f;
        float scaleMult = smallestWidth / largestWidth;

        normalStyle = new GUIStyle(GUIUtil.baseTextStyle);
        normalStyle.fontSize = (int)(scaleMult * 30);
        normalStyle.alignment = TextAnchor.MiddleCenter;
        normalStyle.clipping = TextClipping.Overflow;

        // The larger styles copy normalStyle, so they share its font, alignment and clipping;
        // colours set later on normalStyle do not reach them.
        trueSwingStyle = new GUIStyle(normalStyle);
        trueSwingStyle.normal.textColor = Color.yellow;
        trueSwingStyle.fontSize = (int)(scaleMult * 36);

        criticalStyle = new GUIStyle(normalStyle);
        criticalStyle.normal.textColor = new Color(1, 0.5f, 0);
        criticalStyle.fontSize = (int)(scaleMult * 44);
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Sizes the fonts for the full screen until SetupDimensions gives a specific area.
        UpdateFonts(new Rect(0, 0, Screen.width, Screen.height));
    }

    void OnGUI()
    {
        GUI.depth = 7;
        // Finished entries are gathered first and removed after the loop, because removing from
        // HUD_list while enumerating it would throw.
        List<pointHUD> tempList = new List<pointHUD>();

        foreach (pointHUD showPoint in HUD_list)
        {
            // New entries start at alpha 1, so an alpha of exactly 0 means the fade tween has
            // ended.
            if (showPoint.TweenRect.alpha == 0)
                tempList.Add(showPoint);
            else
                GUI.Label(showPoint.TweenRect.rect, showPoint.text, showPoint.style);
        }
        foreach (pointHUD removePoint in tempList)
            HUD_list.Remove(removePoint);
    }

    public void displayPickPlus(string pickString, bool trueSwing = false, bool crit = false, Vector2? p_overridePosition = null, float p_tweenTime = 1.0f)
    {
        // Empty values and "0" produce no popup.
        if (string.IsNullOrEmpty(pickString) || pickString == "0")
            return;

        Vector2 position = Vector2.zero;
        if (p_overridePosition.HasValue)
        {
            position = p_overridePosition.Value;
            // Only x is clamped to the spawn range; an override y is used as given.
            position.x = Mathf.Clamp(position.x, SPAWN_RANGE_X_MIN, SPAWN_RANGE_X_MAX);
        }
        else
        {
            position.x = UnityEngine.Random.Range(SPAWN_RANGE_X_MIN, SPAWN_RANGE_X_MAX);
            position.y = UnityEngine.Random.Range(SPAWN_RANGE_Y_MIN, SPAWN_RANGE_Y_MAX);
        }

        LTRect tweenRect = new LTRect(position.x, position.y, 1f, 1f, 1f);
        // A "+" prefix is added only to popups at random positions.
        string displayText = !p_overridePosition.HasValue ? "+" + pickString : pickString;
        pointHUD point = new pointHUD();
        point.TweenRect = tweenRect;
        point.text = displayText;

        // The colour is set on the shared normalStyle object, so every normal popup still on
        // screen switches to it. Rainbow changes colour on every call, and the Christmas cycle
        // applies only while the pickaxe power is active.
        if (PickaxeController.ActivePickaxe == Pickaxe.Rainbow)
            normalStyle.normal.textColor = rainbowColorCycle();
        else if(PickaxeController.ActivePickaxe == Pickaxe.XmasTree && PickaxePowerController.IsActive)
            normalStyle.normal.textColor = xmasColorCycle();
        else
            normalStyle.normal.textColor = DefaultColor;


        // A critical hit takes precedence over a true swing.
        if (crit)
            point.style = criticalStyle;
        else if (trueSwing)
            point.style = trueSwingStyle;
        else
            point.style = normalStyle;

        HUD_list.Add(point);
        // The popup rises 20% of the screen height over p_tweenTime. It starts fading at half that
        // time and takes a quarter of it, so with 1 s it fades from 0.5 s to 0.75 s, and OnGUI
        // then drops it.
        LeanTween.move(point.TweenRect, new Vector2(point.TweenRect.rect.x, (point.TweenRect.rect.y - (Screen.height * 0.2f))), p_tweenTime);
        LeanTween.alpha(point.TweenRect, 0f, p_tweenTime * 0.25f).setDelay(p_tweenTime * 0.5f);
    }

    public Color rainbowColorCycle()
    {
        // Wrapping before the read keeps the index inside the array.
        if (rainbowColorTracker >= rainbowColorWheel.Length) rainbowColorTracker = 0;
        return rainbowColorWheel[rainbowColorTracker++];
    }

    public Color xmasColorCycle()
    {
        if (xmasColorTracker >= xmasColorWheel.Length) xmasColorTracker = 0;
        return xmasColorWheel[xmasColorTracker++];
    }

    /// <summary>
    /// Used for normal popups when no pickaxe colour effect applies.
    /// </summary>
    private Color DefaultColor = new Color(1, 1, 1, 1);
    public static void SetColor(Color colorToSet)
    {
        Instance.DefaultColor = colorToSet;
    }

    public static void ResetColor()
    {
        Instance.DefaultColor = new Color(1, 1, 1, 1);
    }
}
