/*
 * Runs a two-stage announcement: the root fades in, a stage-one click cross-fades to stage two,
 * and a stage-two click sets GameData.harvest2017seen, fades out and removes the screen. The
 * static UseForcedDelay flag chooses between a one-second fade-in that leaves the button blockers
 * in place and a half-second fade-in that destroys them at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVersion35Harvest2017 : UIScreenManager.UIScreen
{
    public static readonly string PrefabScreenName = "Version35Harvest2017";

    /// <summary>
    /// Static, so once CreateWithoutDelay clears it, it stays false for every later instance.
    /// </summary>
    public static bool UseForcedDelay = true;

    public CanvasGroup RootCG;
    public CanvasGroup Stage1CG;
    public CanvasGroup Stage2CG;
    public Animation leafPile;
    public RectTransform creepLoc;
    public GameObject[] buttonBlockers;

    bool creepHasRan = false;

    public static void CreateWithoutDelay()
    {
        UseForcedDelay = false;
        UIScreenManager.Instance.Show(PrefabScreenName);
    }

    void Awake()
    {
        RootCG.alpha = 0;
    }

    void Start()
    {
        LeanTween.alphaCanvas(RootCG, 1, UseForcedDelay ? 1 : 0.5f);
        if (!UseForcedDelay)
        {
            KillBlockers();
        }
    }

    public void KillBlockers()
    {
        if (buttonBlockers != null)
        {
            for (var i = 0; i < buttonBlockers.Length; i++)
            {
                Destroy(buttonBlockers[i]);
            }
            // Nulling the array makes repeat calls do nothing.
            buttonBlockers = null;
        }
    }

    public void Stage1Click()
    {
        StageCGTransition(Stage1CG, Stage2CG);
    }

    public void Stage2Click()
    {
        KillScreen();
    }

    void KillScreen()
    {
        GameData.harvest2017seen = true;
        LeanTween.alphaCanvas(RootCG, 0, 0.5f);
        Invoke("RemoveSelf", 0.5f);
    }

    void StageCGTransition(CanvasGroup fromCG, CanvasGroup toCG)
    {
        fromCG.interactable = false;
        fromCG.blocksRaycasts = false;
        LeanTween.alphaCanvas(fromCG, 0, 0.5f);
        // Zeroed before activation so stage two doesn't flash visible; its fade waits 0.4s,
        // overlapping the last 0.1s of the outgoing fade.
        toCG.alpha = 0;
        toCG.gameObject.SetActive(true);
        LeanTween.alphaCanvas(toCG, 1, 0.5f).setDelay(0.4f);
    }

    public void LeadPileShake()
    {
        leafPile.Play();
    }

    public void CreepRun()
    {
        // Limits the move to once per screen instance.
        if(!creepHasRan)
        {
            creepHasRan = true;
            LeanTween.moveX(creepLoc, -100, 0.5f);
        }
    }
}
