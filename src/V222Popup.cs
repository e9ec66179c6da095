/*
 * Runs a popup that enters the popup GUI state and fades in on Start; once SetClickable has been
 * called, a click sets GameData.easter2017seen, leaves that state, fades out, spawns a festive egg
 * and destroys the object after the fade.
 */
using UnityEngine;

public class V222Popup : MonoBehaviour
{
    [SerializeField] private CanvasGroup PopupGroup;
    [SerializeField] private RectTransform PopupRect;

    /// <summary>
    /// False until SetClickable; cleared on the first accepted click so the bundle acts only once.
    /// </summary>
    private bool Clickable;

    public static V222Popup _onlyInstance;

    void Start()
    {
        mainGUI.ToggleGUIState(mainGUI.GUIState.NewUIPopup, true);

        if (GUIextensions.IsLandscape)
        {
            PopupRect.anchoredPosition = new Vector2(Screen.width * 0.6f / 2 - PopupRect.sizeDelta.x / 2, PopupRect.anchoredPosition.y);
        }

        UGUIUtil.FadeCanvasGroup(PopupGroup, 1, 1f);
    }

    public void SetClickable()
    {
        Clickable = true;
    }

    public void EggBundleClicked()
    {
        if (Clickable)
        {
            Clickable = false;
            GameData.easter2017seen = true;
            mainGUI.ToggleGUIState(mainGUI.GUIState.NewUIPopup, false);
            UGUIUtil.FadeCanvasGroup(PopupGroup, 0f, 1f);
            UICanvasController.CreateFestiveEggFromUI(Struts.EasterEggUILocations.UpdatePopup);

            // 1.1 s outlasts the 1 s fade-out, so the object is destroyed only after it has faded.
            ResourceManager.gameLogic.StartCoroutineWithDelay(() => {
                Destroy(gameObject);
            }, 1.1f);
        }
    }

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
}
