/*
 * On Show, fades the canvas group to full opacity over half a second with a circular ease-in and
 * plays the intro clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGiftOfTheConqueror : UIScreenManager.UIScreen {

    public CanvasGroup ThisCanvasGroup;
    public Button CollectButton;
    public AudioClip IntroGiftOfConqueror;

    public override void Show() {
        LeanTween.alphaCanvas(ThisCanvasGroup, 1, 0.5f).setEase(LeanTweenType.easeInCirc);
        base.Show();
        AudioManager.Play(IntroGiftOfConqueror, 0);
        
    }
}
