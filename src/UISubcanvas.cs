using UnityEngine;

/// <summary>
/// A panel of a screen (a tab of a UITabbedWindow, or a screen's own root). Enabling it activates
/// it, disabling it deactivates it; FirstActivate runs once, before the first Activate.
/// </summary>
public abstract class UISubcanvas : MonoBehaviour
{
    private bool m_firstActivated = false;

    protected virtual void FirstActivate()
    {
    }

    protected virtual void Activate()
    {
    }

    protected virtual void Deactivate()
    {
    }

    void OnEnable()
    {
        if (!m_firstActivated)
        {
            m_firstActivated = true;
            FirstActivate();
        }

        Activate();
    }

    void OnDisable()
    {
        Deactivate();
    }
}
