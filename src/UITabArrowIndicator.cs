using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tab buttons of a tabbed screen; a disabled one can't be pressed.
/// </summary>
public class UITabArrowIndicator : MonoBehaviour
{
    public Button[] tabButtons;

    public void DisableButton(int index)
    {
        if (index >= 0 && index < tabButtons.Length)
        {
            tabButtons[index].interactable = false;
        }
    }
}
