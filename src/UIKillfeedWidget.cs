/*
 * Holds a kill feed entry's fade group, texts and icon, with no logic.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIKillfeedWidget : MonoBehaviour {

    public CanvasGroup fadeGroup;
    public TextMeshProUGUI[] textComponent;
    public Image icon;

}
