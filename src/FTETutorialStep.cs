using UnityEngine;

/// <summary>
/// A first-time tutorial step (a prefab under "UI/Tutorials/"): while its tutorials are still to do
/// it shows with only its own HUD buttons working; its action completes them and the next step's
/// prefab shows (none: the tutorials close and the start prompts follow). A completed step passes
/// on at once. Its finger taps at what the step points at, over a click blocker where every HUD
/// button is off; done, it hides.
/// </summary>
public abstract class FTETutorialStep : MonoBehaviour
{
    [SerializeField] protected TutorialType[] Completes;
    [SerializeField] protected string NextTutorial = "";
    [SerializeField] protected UIFTEFinger Finger;

    private bool m_done;

    // The HUD buttons that stay off while the step shows.
    protected abstract UIHUDController.MenuButtonDisabledState DisabledButtons { get; }

    // The HUD button the finger points at; none: the block, at the screen's centre.
    protected virtual RectTransform FingerTarget => null;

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
        if (Finger != null)
        {
            Finger.ActivateWithAnimation(FingerTarget != null ? FingerTarget.anchoredPosition : Vector2.zero, FingerAnimation.Tap);
            if (DisabledButtons == UIHUDController.MenuButtonDisabledState.All)
            {
                Finger.SetupClickBlocker();
            }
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
        if (Finger != null)
        {
            Finger.DisableClickBlocker();
            Finger.gameObject.SetActive(false);
        }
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
