using UnityEngine;

/// <summary>
/// First-time step 9 (prefab "UI/Tutorials/FTETutorial_9"): only the backpack button works until the
/// player opens the backpack (UIHUDController.ToggleInventory tells it); that completes the step's
/// tutorials and the next step's prefab shows.
/// </summary>
public class FTETutorial_9 : FTETutorialStep
{
    public FTETutorial_9()
    {
        Completes = new[] { TutorialType.FTE4_questchest, TutorialType.FTE5_ability };
        NextTutorial = "FTETutorial_8";
    }

    protected override RectTransform FingerTarget => UIHUDController.Instance.invLoc;

    protected override UIHUDController.MenuButtonDisabledState DisabledButtons =>
        UIHUDController.MenuButtonDisabledState.All & ~UIHUDController.MenuButtonDisabledState.Inventory;

    public void OnOpenedBackpack(UITabbedWindow screen)
    {
        Complete();
    }
}
