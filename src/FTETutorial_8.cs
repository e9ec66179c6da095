using UnityEngine;

/// <summary>
/// First-time step 8 (prefab "UI/Tutorials/FTETutorial_8"): only the biome button works until the
/// player opens the biome menu (UIBiomeSelectScreen tells it); that completes the step's tutorials
/// and, the last step, the tutorials close.
/// </summary>
public class FTETutorial_8 : FTETutorialStep
{
    public FTETutorial_8()
    {
        Completes = new[] { TutorialType.FTE6_pickstore };
    }

    protected override RectTransform FingerTarget => UIHUDController.Instance.mapLoc;

    protected override UIHUDController.MenuButtonDisabledState DisabledButtons =>
        UIHUDController.MenuButtonDisabledState.All & ~UIHUDController.MenuButtonDisabledState.Biome;

    public void OnOpenedBiomeMenu()
    {
        Complete();
    }
}
