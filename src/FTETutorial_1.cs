using UnityEngine;

/// <summary>
/// First-time step 1 (prefab "UI/Tutorials/FTETutorial_1"): on a new game it asks for a tap on the
/// block, with the HUD buttons off; the tap completes the step's tutorials and the next step's
/// prefab shows. A completed step does not show again.
/// </summary>
public class FTETutorial_1 : MonoBehaviour
{
    public const string PrefabName = "FTETutorial_1";

    // The first tap also stands for the old general tutorial's step (tap to break a block).
    [SerializeField] private TutorialType[] Completes = { TutorialType.FTE1_swing, TutorialType.General };
    [SerializeField] private string NextTutorial = "FTETutorial_9";

    private bool m_done;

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

    void Start()
    {
        if (!IsPending())
        {
            Complete();
            return;
        }
        if (UIHUDController.Instance != null)
        {
            UIHUDController.Instance.SetButtonStatus(UIHUDController.MenuButtonDisabledState.All);
        }
        GameData.TouchPickEvent += OnTap;
    }

    void OnDestroy()
    {
        GameData.TouchPickEvent -= OnTap;
    }

    private bool IsPending()
    {
        foreach (TutorialType tutorial in Completes)
        {
            if (TutorialController.IsTutorialEnabled(tutorial))
            {
                return true;
            }
        }
        return false;
    }

    private void OnTap(double picks, string text, bool critical, double damage)
    {
        Complete();
    }

    private void Complete()
    {
        if (m_done)
        {
            return;
        }
        m_done = true;
        GameData.TouchPickEvent -= OnTap;
        foreach (TutorialType tutorial in Completes)
        {
            TutorialController.DisableTutorial(tutorial);
        }
        if (string.IsNullOrEmpty(NextTutorial))
        {
            UITutorialManager.Instance.DestroyTutorials();
        }
        else
        {
            UITutorialManager.Instance.ShowTutorial(NextTutorial, true);
        }
    }
}
