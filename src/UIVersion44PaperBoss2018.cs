/*
 * A one-time two-stage popup. Awake hides everything. Start calls RemoveSelf if
 * GameData.paperBossVerPopSeen is already set; otherwise it fades in stage 1 and allows input
 * after three seconds. A stage 1 click fades that stage out and fades stage 2 in, and a stage 2
 * click sets the flag and fades out the whole popup.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// UI screen for version 4.4 update.
/// </summary>
public class UIVersion44PaperBoss2018 : UIScreenManager.UIScreen
{
    [Header("Root objects")]
    public GameObject Stage1root;
    public GameObject Stage2root;

    [Header("UI backgrounds")]
	public CanvasGroup RootCG;
	public CanvasGroup Stage1CG;
	public CanvasGroup Stage2CG;

    void Awake()
    {
		RootCG.alpha = 0f;
		RootCG.interactable = false;

        Stage1root.SetActive(false);
        Stage2root.SetActive(false);
    }

    void Start ()
    {
		if(GameData.paperBossVerPopSeen)
        {
            RemoveSelf();
        }
        else
        {
            Stage1root.SetActive(true);
            LeanTween.alphaCanvas(RootCG, 1f, 1f);
            StartCoroutine(DelayedEnableInteraction());
        }
	}

    IEnumerator DelayedEnableInteraction()
    {
        yield return new WaitForSeconds(3f);
        RootCG.interactable = true;
    }

    public void Stage1Click()
    {
        // Clearing RootCG blocks further clicks until stage 2's one-second fade completes and
        // turns input back on.
        RootCG.interactable = Stage1CG.interactable = false;
        LeanTween.alphaCanvas(Stage1CG, 0f, 0.5f);

        SwitchToStage2();
    }

    void SwitchToStage2()
    {
		// Alpha is zeroed before activation so stage 2 starts invisible rather than showing at its
		// previous opacity.
		Stage2CG.alpha = 0f;
		Stage2root.SetActive(true);

        LeanTween.alphaCanvas(Stage2CG, 1f, 1f).setOnComplete(()=>
        {
            RootCG.interactable = true;
        });
    }

    public void Stage2Click()
    {
        FinishPopup();
    }

    void FinishPopup()
    {
        GameData.paperBossVerPopSeen = true;

        RootCG.interactable = false;
        LeanTween.alphaCanvas(RootCG, 0f, 0.5f);

        // The 0.5-second delay matches the fade-out, so RemoveSelf runs only once the popup is
        // fully transparent.
        Invoke("RemoveSelf", 0.5f);
    }
}
