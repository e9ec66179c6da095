using UnityEngine;

/// <summary>
/// The tutorial state (GameData.tutorialsCompleted) and the features it gates: the first-time
/// steps unlock chest discovery (after the swing), normal chests (after the ability step), the
/// boss (after the pick store step), and the boost and skill tree once all steps are done. The
/// scene object also puts up the old breadcrumbs for the menu tutorials still to be seen.
/// </summary>
public class TutorialController : MonoBehaviour
{
    private static TutorialController _instance;

    public static TutorialController Instance
    {
        get { return _instance; }
    }

    private static readonly TutorialType[] FTESteps =
    {
        TutorialType.FTE1_swing,
        TutorialType.FTE4_questchest,
        TutorialType.FTE5_ability,
        TutorialType.FTE6_pickstore
    };

    /// <summary>
    /// Set while a breadcrumb is up; no new crumbs are placed until it is released.
    /// </summary>
    private bool tutorialLock;

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public static bool IsTutorialEnabled(TutorialType tutorial)
    {
        return GameData.IsTutorialEnabled(tutorial);
    }

    public static void DisableTutorial(TutorialType tutorial)
    {
        if (IsTutorialEnabled(tutorial))
        {
            GameData.DisableTutorial(tutorial);
            Analytics.LogTutorial(tutorial, true);
        }
    }

    public static bool ChestDiscoveryEnabled()
    {
        return !IsTutorialEnabled(TutorialType.FTE1_swing);
    }

    public static bool ShouldOpenNormalChests()
    {
        return !IsTutorialEnabled(TutorialType.FTE5_ability);
    }

    public static bool BossEnabled()
    {
        return !IsTutorialEnabled(TutorialType.FTE6_pickstore);
    }

    public static bool ShouldShowPPSBoost()
    {
        return FTEComplete();
    }

    public static bool SkillTreeEnabled()
    {
        return FTEComplete();
    }

    public bool IsFTEComplete()
    {
        return FTEComplete();
    }

    private static bool FTEComplete()
    {
        foreach (TutorialType step in FTESteps)
        {
            if (IsTutorialEnabled(step))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Takes down the crumbs this controller asked for.
    /// </summary>
    public void ResetAllCrumbs()
    {
        BreadcrumbGUI crumbs = FindObjectOfType<BreadcrumbGUI>();
        if (crumbs != null)
        {
            crumbs.ClearSpecialCrumb(BreadcrumbGUI.SpecialCrumbs.Chest);
            crumbs.ClearSpecialCrumb(BreadcrumbGUI.SpecialCrumbs.BiomeUnlock);
        }
    }

    public void ReleaseTutorialLock()
    {
        tutorialLock = false;
    }

    /// <summary>
    /// Once the first-time steps are done, points at the chest and biome menus while their
    /// tutorials are unseen. force places the crumbs even while one is up.
    /// </summary>
    public void TutorialChecks(bool force)
    {
        if ((tutorialLock && !force) || !FTEComplete())
        {
            return;
        }

        BreadcrumbGUI crumbs = FindObjectOfType<BreadcrumbGUI>();
        if (crumbs == null)
        {
            return;
        }

        if (IsTutorialEnabled(TutorialType.Chest))
        {
            crumbs.CreateSpeicalCrumb(BreadcrumbGUI.SpecialCrumbs.Chest);
            tutorialLock = true;
        }
        if (IsTutorialEnabled(TutorialType.Biome))
        {
            crumbs.CreateSpeicalCrumb(BreadcrumbGUI.SpecialCrumbs.BiomeUnlock);
            tutorialLock = true;
        }
    }
}
