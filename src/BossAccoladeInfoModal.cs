/*
 * Shows a boss-trophy modal with the current win count and progress toward the next trophy, then
 * animates the new win. Initalize fills the texts and the bar from TrophyData, then starts a chain
 * of coroutines. After 1s the modal slides and fades in; 1s later it pops the new count, plays a
 * fill sound and tweens the bar, and plays the TrophyUnlock animation when a trophy is earned.
 * Meanwhile DismissModal slides it out and destroys it 5s after the slide-in began.
 * UpdateTrophySprite swaps the display to the new tier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossAccoladeInfoModal : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup FullModal;
    [SerializeField]
    private CanvasGroup NextTrophyGroup;
    [SerializeField]
    private CanvasGroup NextTrophyGroupBar;
    [SerializeField]
    private CanvasGroup MaxTrophyGroup;

    [SerializeField]
    private RectTransform FullModalRect;
    [SerializeField]
    private RectTransform ProgBarFull;
    [SerializeField]
    private RectTransform ProgBarFill;

    [SerializeField]
    private Text Title;
    [SerializeField]
    private Text Kills;
    [SerializeField]
    private Text NextTrophy;

    [SerializeField]
    private Image TrophyImg;

    [SerializeField]
    private AudioClip LevelUpSfx;
    [SerializeField]
    private AudioClip ProgFillLowSfx;
    [SerializeField]
    private AudioClip ProgFillMedSfx;
    [SerializeField]
    private AudioClip ProgFillHighSfx;
    
    [SerializeField]
    private Animator AccoladeAnimator;

    /// <summary>
    /// Each of these three strings starts with the label that Kills.text held in the prefab.
    /// Initalize therefore must run only once: a second call would repeat the prefix.
    /// </summary>
    private string CurrentKillsStr;
    private string NewKillsBigStr;
    private string NewKillsStr;

    private AccoladeController.TrophyData tData;

    private void Awake (){
        // Start off hiding the actual main panel
        FullModal.alpha = 0f;
    }

    public void Initalize(AccoladeController.TrophyData data) {
        // In landscape, x becomes half of 60% of the screen width minus half the modal width. For
        // example, a 1920-wide screen and a 400-wide modal give 576 - 200 = 376.
        if (GUIextensions.IsLandscape)
            FullModalRect.anchoredPosition = new Vector2(Screen.width * .6f / 2f - FullModalRect.sizeDelta.x / 2f, FullModalRect.anchoredPosition.y);

        this.tData = data;

        // Init everything that it'll set based on the current level
        CurrentKillsStr = Kills.text + data.CurrentTrophyKills.ToString ();
        // Rich-text form that shows the new count in yellow at size 14 for the brief pop.
        NewKillsBigStr = Kills.text + "<color=yellow><size=14>" + data.NewTrophyKills.ToString () + "</size></color>";
        NewKillsStr = Kills.text + data.NewTrophyKills.ToString ();

        Title.text = data.CurrentTrophyType.ToString () + " Bunny Trophy";
        Kills.text = CurrentKillsStr;
        if (data.IsTrophyMax) {
            NextTrophyGroup.alpha = 0;
            MaxTrophyGroup.alpha = 1f;
        } else {
            NextTrophy.text = "Next trophy at " + data.NextTrophyKillTarget.ToString () + " wins";
            NextTrophyGroup.alpha = 1f;
            MaxTrophyGroup.alpha = 0;

            // The float cast on the denominator avoids integer division. For example, prev 10,
            // next 25 and current 16 give 6 / 15 = 0.4 of the full bar width.
            float fillRatio = (data.CurrentTrophyKills - data.PrevTrophyKillTarget) / (float) (data.NextTrophyKillTarget - data.PrevTrophyKillTarget);
            ProgBarFill.sizeDelta = new Vector2 (fillRatio * ProgBarFull.sizeDelta.x, ProgBarFill.sizeDelta.y);
        }

        // A count of 0 shows the sprite as a black silhouette; UpdateTrophySprite turns it white
        // again.
        TrophyImg.sprite = data.CurrentTrophySprite;
        // If 0, it's the first one we're getting - hide it by blacking it out
        if (data.CurrentTrophyKills == 0)
            TrophyImg.color = Color.black;
        
        // Now animate
        StartCoroutine(StartAnimations());
    }

    private IEnumerator StartAnimations() {
        yield return new WaitForSeconds(1f);

        // Capture the resting Y first, then start 15% of the modal height lower and ease back up
        // to it.
        float finalY = FullModalRect.anchoredPosition.y;
        FullModalRect.anchoredPosition = new Vector2(FullModalRect.anchoredPosition.x, FullModalRect.anchoredPosition.y - FullModalRect.sizeDelta.y * .15f);
        LeanTween.move(FullModalRect, new Vector2(FullModalRect.anchoredPosition.x, finalY), .5f).setEaseOutBack();
        UGUIUtil.FadeCanvasGroup(FullModal, 1f, .5f);

        // Both coroutines start together, so the dismissal runs 5s after the slide-in whether or
        // not the kill animation has finished.
        StartCoroutine(AnimateNewKill());
        StartCoroutine(DismissModal(5f));
    }

    private IEnumerator AnimateNewKill() { 
        yield return new WaitForSeconds(1f);

        // Big pop value
        Kills.text = NewKillsBigStr;
        AudioManager.Play(LevelUpSfx);
        yield return new WaitForSeconds(.2f);

        // Little down value
        Kills.text = NewKillsStr;

        // A maxed trophy has no bar to fill, so the animation ends after the count.
        if (tData.IsTrophyMax)
            yield break;
        
        // Fill the progress bar
        float newWidth;
        AudioClip fillSfx;
        // A newly earned trophy fills the bar completely with the high sound.
        if (tData.IsNewTrophy) {
            newWidth = ProgBarFull.sizeDelta.x;
            fillSfx = ProgFillHighSfx;
        } else { 
            // The ratio uses the new count. For example, prev 10, next 25 and new 24 give 14 / 15
            // ≈ 0.93, so the high clip plays; below 0.6 the low clip plays, and below 0.9 the
            // medium one.
            float fillRatio = (tData.NewTrophyKills - tData.PrevTrophyKillTarget) / (float) (tData.NextTrophyKillTarget - tData.PrevTrophyKillTarget);
            newWidth = fillRatio * ProgBarFull.sizeDelta.x;

                if (fillRatio < .6f) 
                    fillSfx = ProgFillLowSfx;
                else if (fillRatio < .9f)
                    fillSfx = ProgFillMedSfx;
                else 
                    fillSfx = ProgFillHighSfx;
        }
        
        AudioManager.Play(fillSfx);

        // Tween from the current fill width to the target over 0.5s, writing the width back to
        // sizeDelta each update.
        LeanTween.value(ProgBarFill.sizeDelta.x, newWidth, .5f).setEaseOutCubic().setOnUpdate((float tweenWidth) => {
            ProgBarFill.sizeDelta = new Vector2 (tweenWidth, ProgBarFill.sizeDelta.y);
        });

        if (this.tData.IsNewTrophy) {
            yield return StartCoroutine(AnimateNewTrophyUnlock());
        }
    }

    private IEnumerator AnimateNewTrophyUnlock() {
        yield return new WaitForSeconds(.2f);
        AccoladeAnimator.Play("TrophyUnlock");
    }

    /// <summary>
    /// Undoes the first-trophy black-out, then shows the new sprite and title. It fades the
    /// next-target group out over 0.5s and, once that ends, brings in either the following target
    /// or the max info.
    /// </summary>
    private void UpdateTrophySprite() {
        if (tData.CurrentTrophyKills == 0) 
            TrophyImg.color = Color.white;

        TrophyImg.sprite = tData.NewTrophySprite;
        AudioManager.Play(ResourceManager.AudioLabel.ChestItemPickaxe);
        // Switch title
        Title.text = tData.NewTrophyType.ToString () + " Bunny Trophy";

        // Overwrite the next trophy text
        UGUIUtil.FadeCanvasGroup(NextTrophyGroup, 0, .5f);

        if (tData.HasAnotherLevel) {
            StartCoroutine(FadeNextTrophyBackIn());
        } else {
            StartCoroutine(FadeInMaxLevelInfo());
        }
    }

    private IEnumerator FadeNextTrophyBackIn() {
        // 0.55s waits just past the 0.5s fade-out started in UpdateTrophySprite.
        yield return new WaitForSeconds(.55f);
        NextTrophyGroupBar.alpha = 0;
        NextTrophy.text = NextTrophy.text = "Next trophy at " + tData.NextNextTrophyKillTarget.ToString () + " wins"; ;
        UGUIUtil.FadeCanvasGroup(NextTrophyGroup, 1f, .5f);
    }

    private IEnumerator FadeInMaxLevelInfo() {
        yield return new WaitForSeconds(.55f);
        UGUIUtil.FadeCanvasGroup(MaxTrophyGroup, 1f, .5f);
    }

    /// <summary>
    /// Slides down by 10% of the modal height while fading out over 0.5s, then destroys the object
    /// 1s later.
    /// </summary>
    private IEnumerator DismissModal(float delay) {
        yield return new WaitForSeconds(delay);

        float finalY = FullModalRect.anchoredPosition.y - FullModalRect.sizeDelta.y * .1f;
        LeanTween.move(FullModalRect, new Vector2(FullModalRect.anchoredPosition.x, finalY), .5f).setEaseOutSine();
        UGUIUtil.FadeCanvasGroup(FullModal, 0f, .5f);

        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
}
