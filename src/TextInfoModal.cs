/*
 * Displays a message popup that fades in on Initalize, stays two seconds, fades out over half a
 * second and then destroys its object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextInfoModal : MonoBehaviour
{
    [SerializeField] private RectTransform rectTrans;
    [SerializeField] private CanvasGroup FullModal;
    [SerializeField] private Text InfoText;

    void Awake()
    {
        // Hidden until Initalize starts the fade-in.
        FullModal.alpha = 0f;
    }

    public void Initalize(string message)
    {
        InfoText.text = message;

        if (GUIextensions.IsLandscape)
        {
            rectTrans.anchoredPosition = new Vector2(Screen.width * 0.6f / 2 - rectTrans.sizeDelta.x / 2, rectTrans.anchoredPosition.y);
        }

        UGUIUtil.FadeCanvasGroup(FullModal, 1f, 0.5f);

        StartCoroutine(DelayedDismiss(2f));
    }

    IEnumerator DelayedDismiss(float delay)
    {
        yield return new WaitForSeconds(delay);

        UGUIUtil.FadeCanvasGroup(FullModal, 0f, 0.5f);

        // Waits a little past the 0.5 s fade so the object is removed only once it is fully
        // transparent.
        yield return new WaitForSeconds(0.8f);

        Destroy(this.gameObject);
    }
}
