/*
 * Fades a HUD furnace indicator in while the furnace is active and out when it is not, and shows
 * animation frames while it is visible. Handlers subscribe to static FurnaceController events in
 * Start and unsubscribe in OnDestroy. Timer ticks and conversion-done events both run the same
 * fade check.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHUDFurnaceIndicator : MonoBehaviour {
    
	public CanvasGroup cg;
    public Image indicatorImage;

    private bool showing = false;
    private int tweenID = -1;

    void Start() {
        FurnaceController.FurnaceTimerTick += FurnaceTick;
        FurnaceController.FurnaceConversionDone += FurnaceTick;
        FurnaceController.FurnaceAnimationEvent += FurnaceAnimationTick;
    }

    void OnDestroy() {
        FurnaceController.FurnaceTimerTick -= FurnaceTick;
        FurnaceController.FurnaceConversionDone -= FurnaceTick;
        FurnaceController.FurnaceAnimationEvent -= FurnaceAnimationTick;
    }

    private void FurnaceTick() {
        // Fades in when not yet showing or still fully transparent. Any running fade is cancelled
        // first so two tweens never drive the alpha at once.
        if (!this.showing || !(this.cg.alpha != 0f)) {
            if (FurnaceController.FurnaceActive) {
                this.showing = true;
                if (LeanTween.isTweening(this.tweenID)) {
                    LeanTween.cancel(this.tweenID);
                }
                this.tweenID = LeanTween.alphaCanvas(this.cg, 1f, 0.5f).setEase(LeanTweenType.easeInCirc).uniqueId;
                return;
            }
        }
        // Fades out when showing, or when already fully opaque, once the furnace is inactive.
        if (this.showing || !(this.cg.alpha != 1f)) {
            if (!FurnaceController.FurnaceActive) {
                this.showing = false;
                if (LeanTween.isTweening(this.tweenID)) {
                    LeanTween.cancel(this.tweenID);
                }
                this.tweenID = LeanTween.alphaCanvas(this.cg, 0f, 0.5f).setEase(LeanTweenType.easeOutCirc).uniqueId;
            }
        }
    }

    private void FurnaceAnimationTick(Sprite frame) {
        // Frames are ignored while hidden or fading out.
        if (this.showing) {
            this.indicatorImage.sprite = frame;
        }
    }
}
