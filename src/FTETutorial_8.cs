using UnityEngine;

/// <summary>
/// First-time step 8 (prefab "UI/Tutorials/FTETutorial_8"): only the biome button works until the
/// player opens the biome menu (UIBiomeSelectScreen tells it); that completes the step's tutorials
/// and, the last step, the tutorials close.
/// </summary>
public class FTETutorial_8 : MonoBehaviour
{
    [SerializeField] private TutorialType[] Completes = { TutorialType.FTE6_pickstore };
    [SerializeField] private string NextTutorial = "";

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
            UIHUDController.Instance.SetButtonStatus(UIHUDController.MenuButtonDisabledState.All & ~UIHUDController.MenuButtonDisabledState.Biome);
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

    public void OnOpenedBiomeMenu()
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
