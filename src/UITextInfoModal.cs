/*
 * Shows a text message as a modal that fades in over half a second, waits two seconds, fades out
 * and removes itself. CreateModal shows the screen through the screen manager, fetches its
 * component and calls Initalize, which sets background, text and position before starting the
 * dismissal timer.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITextInfoModal : UIScreenManager.UIScreen
{
    public RectTransform rectTrans;
    public CanvasGroup FullModal;
    public Image BackgroundImg;
    public TextMeshProUGUI InfoText;

    private Color defaultBackgroundColor;

    public static void CreateModal(string message, bool withBackground = true)
    {
        CreateModal(message, null, withBackground);
    }

    public static void CreateModal(string message, float? yLoc, bool withBackground = true)
    {
        UIScreenManager.Instance.Show("UITextInfoModal");
        var screen = UIScreenManager.Instance.GetScreenComponent<UITextInfoModal>();
        screen.Initalize(message, withBackground, yLoc);
    }

    void Awake()
    {
        FullModal.alpha = 0;
        // Cached once, so a later call with a background can restore the prefab's colour after a
        // transparent one.
        defaultBackgroundColor = BackgroundImg.color;
    }

    public void Initalize(string message, bool background, float? yLoc)
    {
        // Cancels a pending dismissal so that a reused screen restarts its full two-second timer.
        StopAllCoroutines();
        BackgroundImg.color = background ? defaultBackgroundColor : ResourceManager.transColor;
        InfoText.text = message;

        // yLoc is a fraction of screen height, clamped to 0–1; 0.25 on a 1920-pixel-high screen
        // gives y = 480.
        if (yLoc != null)
            rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, Mathf.Clamp01((float)yLoc) * Screen.height);

        if (GUIextensions.IsLandscape)
        {
            // Centres the panel within the left 60% of the width: a 1920-wide screen and a
            // 400-wide panel give x = 576 - 200 = 376.
            rectTrans.anchoredPosition = new Vector2(Screen.width * .6f / 2f - rectTrans.sizeDelta.x / 2, rectTrans.anchoredPosition.y);
        }

        LeanTween.alphaCanvas(FullModal, 1, .5f);
        StartCoroutine(DelayedDismiss(2));
    }

    IEnumerator DelayedDismiss(float delay)
    {
        yield return new WaitForSeconds(delay);
        LeanTween.alphaCanvas(FullModal, 0, .5f);
        yield return new WaitForSeconds(.8f);
        RemoveSelf();
    }
}
