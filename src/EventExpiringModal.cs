/*
 * Shows a timed popup naming a special event and its remaining days. Initalize fills the texts and
 * starts the animation, which slides and fades the popup in after a second and queues a dismissal
 * five seconds later. A click cancels pending coroutines and dismisses at once. Dismissal slides
 * down, fades out and destroys the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EventExpiringModal : MonoBehaviour
{
    [SerializeField] private CanvasGroup PopupGroup;
    [SerializeField] private RectTransform PopupRect;

    [SerializeField] private Text EventTitle;
    [SerializeField] private Text DaysRemaining;
    [SerializeField] private Image EventImg;

    public static EventExpiringModal _onlyInstance;

    void Awake()
    {
        if (_onlyInstance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        _onlyInstance = this;

        PopupGroup.alpha = 0f;
    }

    public void Initalize(SpecialEvent eventExpiring, int daysRemaining)
    {
        EventTitle.text = Translation.GetLocString(eventExpiring);
        // Counts of 1 or less take the singular: 3 gives "3 days remaining!", 1 gives "1 day
        // remaining!".
        DaysRemaining.text = daysRemaining.ToString() + " day" + (daysRemaining > 1 ? "s remaining!" : " remaining!");
        
        if (GUIextensions.IsLandscape)
        {
            // In landscape, x becomes half of 60% of the screen width minus half the popup width,
            // e.g. 1000 px and a 400 px popup give 300 - 200 = 100.
            PopupRect.anchoredPosition = new Vector2(Screen.width * 0.6f / 2 - PopupRect.sizeDelta.x / 2, PopupRect.anchoredPosition.y);
        }

        StartCoroutine(StartAnimations());
    }

    IEnumerator StartAnimations()
    {
        mainGUI.ToggleGUIState(mainGUI.GUIState.NewUIEgg, true);

        yield return new WaitForSeconds(1f);

        float finalY = PopupRect.anchoredPosition.y;
        // Starts 15% of the popup height below the resting y so the tween rises back to it.
        PopupRect.anchoredPosition = new Vector2(PopupRect.anchoredPosition.x, PopupRect.anchoredPosition.y - PopupRect.sizeDelta.y * 0.15f);
        LeanTween.move(PopupRect, new Vector3(PopupRect.anchoredPosition.x, finalY), 0.5f).setEaseOutBack();
        UGUIUtil.FadeCanvasGroup(PopupGroup, 1f, 0.5f);

        StartCoroutine(DismissModal(5f));
    }

    public void ModalClicked()
    {
        // Stops both the intro and the five-second dismissal, so a click during the first second
        // skips the slide-in.
        StopAllCoroutines();
        StartCoroutine(DismissModal(0f));
    }

    IEnumerator DismissModal(float delay)
    {
        yield return new WaitForSeconds(delay);

        float finalY = PopupRect.anchoredPosition.y - PopupRect.sizeDelta.y * 0.1f;
        LeanTween.move(PopupRect, new Vector3(PopupRect.anchoredPosition.x, finalY), 0.5f).setEaseOutSine();
        UGUIUtil.FadeCanvasGroup(PopupGroup, 0f, 0.5f);

        yield return new WaitForSeconds(1f);

        Destroy(this.gameObject);
    }
}
