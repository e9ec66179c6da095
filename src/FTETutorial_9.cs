using UnityEngine;

/// <summary>
/// First-time step 9 (prefab "UI/Tutorials/FTETutorial_9"): only the backpack button works until the
/// player opens the backpack (UIHUDController.ToggleInventory tells it); that completes the step's
/// tutorials and the next step's prefab shows.
/// </summary>
public class FTETutorial_9 : MonoBehaviour
{
    [SerializeField] private TutorialType[] Completes = { TutorialType.FTE4_questchest, TutorialType.FTE5_ability };
    [SerializeField] private string NextTutorial = "FTETutorial_8";

    private bool m_done;

    void Start()
    {
        if (!IsPending())
        {
            Complete();
            return;
        }
        if (UIHUDController.Instance != null)
        {
            UIHUDController.Instance.SetButtonStatus(UIHUDController.MenuButtonDisabledState.All & ~UIHUDController.MenuButtonDisabledState.Inventory);
        }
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

    public void OnOpenedBackpack(UITabbedWindow screen)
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
