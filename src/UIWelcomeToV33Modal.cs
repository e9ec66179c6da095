using UnityEngine;

/// <summary>
/// The Halloween season's announcement screen (prefab "UI/Screens/WelcomeToV33Modal"): fades in,
/// and a click on it fades it out and closes it.
/// </summary>
public class UIWelcomeToV33Modal : UIScreenManager.UIScreen
{
    public static readonly string PrefabScreenName = "WelcomeToV33Modal";

    public CanvasGroup RootCG;

    public static void CreateWithoutDelay()
    {
        UIScreenManager.Instance.Show(PrefabScreenName);
    }

    void Awake()
    {
        RootCG.alpha = 0;
    }

    void Start()
    {
        LeanTween.alphaCanvas(RootCG, 1, 0.5f);
    }

    public void ScreenClick()
    {
        // Stops further clicks during the fade so the close runs once.
        RootCG.interactable = false;
        LeanTween.alphaCanvas(RootCG, 0, 0.5f);
        Invoke("RemoveSelf", 0.5f);
    }
}
