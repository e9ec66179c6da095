/*
 * Shows a one-click announcement that fades in; a click sets GameData.winter2017seen, fades out
 * and removes it. With UseForcedDelay set, the fade-in takes one second and clicks are ignored for
 * three seconds.
 */
using System.Collections;
using UnityEngine;

public class UIVersion37Winter2017 : UIScreenManager.UIScreen
{
    /// <summary>
    /// Static, so clearing it in CreateWithoutDelay affects every later instance.
    /// </summary>
    public static bool UseForcedDelay = true;

    public CanvasGroup RootCG;
    public bool Clickable;

    public static void CreateWithoutDelay()
    {
        UseForcedDelay = false;
        UIScreenManager.Instance.Show("Version37Winter2017");
    }

    void Awake()
    {
        RootCG.alpha = 0;
    }

    void Start()
    {
        LeanTween.alphaCanvas(RootCG, 1, UseForcedDelay ? 1 : 0.5f);
        Clickable = !UseForcedDelay;
        if (!Clickable)
        {
            StartCoroutine(DelayedEnable());
        }
    }

    IEnumerator DelayedEnable()
    {
        yield return new WaitForSeconds(3);
        Clickable = true;
    }

    public void ScreenClick()
    {
        // Clicks before DelayedEnable finishes are simply dropped.
        if (Clickable)
        {
            GameData.winter2017seen = true;
            RootCG.interactable = false;
            LeanTween.alphaCanvas(RootCG, 0, 0.5f);
            Invoke("RemoveSelf", 0.5f);
        }
    }
}
