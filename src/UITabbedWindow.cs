using UnityEngine;

/// <summary>
/// Screen component holding tab panels (mostly UISubcanvas objects): one tab is active at a time.
/// The tab buttons call ShowTabIndex.
/// </summary>
public class UITabbedWindow : MonoBehaviour
{
    // Set by the scene; when left empty, the children of this object that carry a UISubcanvas.
    public GameObject[] tabs;

    public int m_lastIndex = 0;

    void Awake()
    {
        if (tabs == null || tabs.Length == 0)
        {
            var found = new System.Collections.Generic.List<GameObject>();
            foreach (Transform child in transform)
            {
                if (child.GetComponent<UISubcanvas>() != null)
                {
                    found.Add(child.gameObject);
                }
            }
            tabs = found.ToArray();
        }

        ShowTabIndex(m_lastIndex);
    }

    public void ShowTabIndex(int index)
    {
        // The others are deactivated first, so a tab's Deactivate runs before the next Activate.
        for (int i = 0; i < tabs.Length; ++i)
        {
            if (i != index)
            {
                tabs[i].SetActive(false);
            }
        }

        if (index >= 0 && index < tabs.Length)
        {
            tabs[index].SetActive(true);
        }

        m_lastIndex = index;
    }
}
