using UnityEngine;

/// <summary>
/// First-time step 1 (prefab "UI/Tutorials/FTETutorial_1"): on a new game it asks for a tap on the
/// block, with the HUD buttons off; the tap completes the step's tutorials and the next step's
/// prefab shows. A completed step does not show again.
/// </summary>
public class FTETutorial_1 : FTETutorialStep
{
    public const string PrefabName = "FTETutorial_1";

    // The first tap also stands for the old general tutorial's step (tap to break a block).
    public FTETutorial_1()
    {
        Completes = new[] { TutorialType.FTE1_swing, TutorialType.General };
        NextTutorial = "FTETutorial_9";
    }

    protected override UIHUDController.MenuButtonDisabledState DisabledButtons => UIHUDController.MenuButtonDisabledState.All;

    /// <summary>
    /// UITutorialManager wakes before the save loads: once the load has told whether the first-time
    /// steps are still to do, the first shows (the steps already done pass on to the next at once).
    /// </summary>
    public static void CreateTutorial()
    {
        SaveSystem.LoadCompletedEvent -= ShowIfEnabled;
        SaveSystem.LoadCompletedEvent += ShowIfEnabled;
    }

    private static void ShowIfEnabled()
    {
        SaveSystem.LoadCompletedEvent -= ShowIfEnabled;
        bool fteDone = TutorialController.Instance != null && TutorialController.Instance.IsFTEComplete();
        if (UITutorialManager.Instance != null && !fteDone)
        {
            UITutorialManager.Instance.ShowTutorial(PrefabName);
        }
    }

    protected override void Start()
    {
        base.Start();
        if (IsPending())
        {
            GameData.TouchPickEvent += OnTap;
        }
    }

    void OnDestroy()
    {
        GameData.TouchPickEvent -= OnTap;
    }

    private void OnTap(double picks, string text, bool critical, double damage)
    {
        Complete();
    }

    protected override void Complete()
    {
        GameData.TouchPickEvent -= OnTap;
        base.Complete();
    }
}
