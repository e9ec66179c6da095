using UnityEngine;

/// <summary>
/// A first-time tutorial step (a prefab under "UI/Tutorials/"): while its tutorials are still to do
/// it shows with only its own HUD buttons working; its action completes them and the next step's
/// prefab shows (none: the tutorials close and the start prompts follow). A completed step passes
/// on at once.
/// </summary>
public abstract class FTETutorialStep : MonoBehaviour
{
    [SerializeField] protected TutorialType[] Completes;
    [SerializeField] protected string NextTutorial = "";

    private bool m_done;

    // The HUD buttons that stay off while the step shows.
    protected abstract UIHUDController.MenuButtonDisabledState DisabledButtons { get; }

    protected virtual void Start()
    {
        if (!IsPending())
        {
            Complete();
            return;
        }
        if (UIHUDController.Instance != null)
        {
            UIHUDController.Instance.SetButtonStatus(DisabledButtons);
        }
    }

    protected bool IsPending()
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

    protected virtual void Complete()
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
            GameLogic.Instance.StartPrompts();
        }
        else
        {
            UITutorialManager.Instance.ShowTutorial(NextTutorial, true);
        }
    }
}
