using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

/// <summary>
/// Implements the base UI display for any Ability without any input functionality.
/// </summary>
public class UIAbilityUpgradeLine : MonoBehaviour
{
    /// <summary>
    /// The color that should be added as a boosted or buffed indicator.
    /// </summary>
    /// <remarks>Since TMPro is a bit spotty and doesn't handle alpha in tags in a predictable manner I'll lock this in here.</remarks>
    public const string BOOST_COLOR_CODE = "<color=#8DC1FFFF>";
    /// <summary>
    /// Normal color used to indicate the upgrade level is roughly similar to the <see cref="BOOST_COLOR_CODE"/>.
    /// </summary>
    public static Color BOOST_COLOR = new Color(0.55f, 0.76f, 1f, 1f);

    /// <summary>
    /// The Image that will hold the Ability's sprite icon.
    /// </summary>
    public Image icon;
    /// <summary>
    /// The text meant to display the Ability's level.
    /// </summary>
    public TextMeshProUGUI levelText;
    /// <summary>
    /// This TMPro text object will display the rarity for the ability.
    /// </summary>
    public TextMeshProUGUI tierText;

    /// <summary>
    /// This is used for localizing data using the Ability's number and level values.
    /// </summary>
    public LocalizationParamsManager levelParams;

    /// <summary>
    /// Displays the Ability's current Quantity out of its total Quantity needed to upgrade.
    /// </summary>
    public TextMeshProUGUI upgradeAmountText;
    /// <summary>
    /// Displays the Ability's current Quantity ratio to its total Quantity cost visually.
    /// </summary>
    public Image fillbarImage;

    /// <summary>Localization of the ability name.</summary>
    public Localize nameLoc;
    /// <summary>Localize the ability description.</summary>
    public Localize descriptionLoc;
    /// <summary>Localize the rarity text.</summary>
    public Localize tierLoc;

    /// <summary>
    /// This go holds all active UI components to disable for max level display.
    /// </summary>
    public GameObject lineRoot;
    /// <summary>
    /// This indicates that the ability is still required to be unlocked. It'll get hidden when ability is unlocked.
    /// </summary>
    public GameObject lockedRoot;

    /// <summary>
    /// Property for the target ability.
    /// </summary>
    public Ability targetAbility
    {
        get { return m_targetAbility; }
        set
        {
            if (m_targetAbility != null)
            {
                // Unsubscribe from the previous ability first so one row never listens to two
                // abilities and refreshes for the wrong one.
                m_targetAbility.OnAbilityUpgrade -= UpdateDisplay;
            }

            m_targetAbility = value;

            // Assigning null throws here, because the subscribe runs without a null check;
            // clearing the target is not supported by this setter.
            m_targetAbility.OnAbilityUpgrade += UpdateDisplay;
            UpdateDisplay();
        }
    }

    /// <summary>
    /// The Ability reference used for supplying the data for the UI.
    /// </summary>
    private Ability m_targetAbility;

    private void OnEnable()
    {
        if (targetAbility != null)
        {
            targetAbility.OnAbilityUpgrade -= UpdateDisplay;
            targetAbility.OnAbilityUpgrade += UpdateDisplay;
        }
        UpdateDisplay();
    }
    /// <summary>
    /// This only removes the handler; OnEnable subscribes again and repaints.
    /// </summary>
    private void OnDisable()
    {
        if(targetAbility == null)
        {
            return;
        }

        targetAbility.OnAbilityUpgrade -= UpdateDisplay;
    }

    /// <summary>
    /// Updates the visual presentation of the Ability.
    /// </summary>
    public void UpdateDisplay()
    {
        if (targetAbility == null)
        {
            return;
        }

        Ability a = targetAbility;
        bool locked = !a.IsUnlocked();

        lockedRoot.SetActive(locked);

        icon.sprite = targetAbility.AbilityIcon;
        nameLoc.SetTerm(a.AbilityNameKey);

        if(!locked)
        {
            levelText.enabled = true;
            string levelNumStr = a.RawLevel.ToString();
            int boostedLevel = a.BoostedLevel;
            int buffedLevel = a.BuffedLevel;
            if (boostedLevel > 0 || buffedLevel > 0)
            {
                // The bonus is the sum of boosted and buffed levels, e.g. raw 5, boosted 2, buffed
                // 1 shows "5+3" with the "+3" in the boost color.
                levelNumStr = levelNumStr + BOOST_COLOR_CODE + "+" + (boostedLevel + buffedLevel) + "</color>";
            }

            levelParams.SetParameterValue(Localizer.NUM_KEY, levelNumStr, true);
        }
        else
        {
            // Hidden while locked; the unlocked branch turns levelText back on.
            levelText.enabled = false;
        }

        descriptionLoc.SetTerm(a.AbilityDescriptionKey);

        tierLoc.SetTerm(Localizer.GetTermKey(a.Rarity));
        tierText.color = a.GetRarityColor();

        upgradeAmountText.text = targetAbility.Quantity + "/" + targetAbility.NextLevelQuantityCost;
        // Float division, so a zero cost gives infinity or NaN instead of throwing; e.g. 3 of 4
        // gives 0.75.
        float percentage = (targetAbility.Quantity * 1.0f) / ((targetAbility.NextLevelQuantityCost * 1.0f));
        fillbarImage.fillAmount = percentage;

        // Image.fillAmount is clamped to 0..1, so any quantity at or past the cost reads as 1 and
        // gets the full color.
        if(fillbarImage.fillAmount < 1)
        {
            fillbarImage.color = ResourceManager.progressBarMidway;
        }
        else
        {
            fillbarImage.color = ResourceManager.progressBarFull;
        }

        bool maxed = targetAbility.IsMaxLevel();
        // SetActive is called only when the state changes, and lineRoot may be left unassigned.
        if(null != lineRoot && !maxed != lineRoot.activeSelf)
        {
            lineRoot.SetActive(!maxed);
        }
    }

    /// <summary>
    /// This UI object can display a Tooltip about the item on hold or click.
    /// </summary>
    public void OnInfoButton()
    {
        if(targetAbility == null)
        {
            return;
        }

        // The second argument is passed straight to ShowPopup; its meaning is defined there.
        ResourceManager.PopupViewController.ShowPopup(new AbilityInfoPopup(targetAbility), true);
    }
}
