using UnityEngine;

/// <summary>
/// Marks a bottom bar button as the open screen's button.
/// </summary>
public class HUDButtonHighlight : MonoBehaviour
{
    public GameObject highlightRoot;

    public void SetHighlight(bool p_highlight)
    {
        highlightRoot.SetActive(p_highlight);
    }
}
