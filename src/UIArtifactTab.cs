/*
 * Builds the artifact tab from ArtifactController each time the tab activates. PopulateArtifacts
 * sorts the controller's artifacts, sizes a pool of widget copies to fit them plus the free slots,
 * and points each visible widget at its artifact or at null. Deactivate clears every widget's
 * target but keeps the widgets for the next activation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The artifact tab of the equip screen: one UIArtifactWidget per artifact (equipped first), then an
/// empty widget per free equip slot. Widgets are copies of artifactWidgetPrototype under
/// artifactLayout.
/// </summary>
public class UIArtifactTab : UISubcanvas
{
    public GameObject artifactWidgetPrototype;
    public Transform artifactLayout;

    /// <summary>
    /// A pool of widget copies that grows as needed but is never shrunk; widgets beyond the current
    /// count are hidden instead of destroyed.
    /// </summary>
    private readonly List<UIArtifactWidget> m_widgets = new List<UIArtifactWidget>();

    protected override void Activate()
    {
        base.Activate();
        PopulateArtifacts();
    }

    protected override void Deactivate()
    {
        base.Deactivate();
        // Drops each widget's artifact while the tab is closed; the next Activate sets them all
        // again.
        foreach (UIArtifactWidget widget in m_widgets)
        {
            widget.SetTargetArtifact(null);
        }
    }

    public void PopulateArtifacts()
    {
        ArtifactController controller = ArtifactController.instance;
        // The list is sorted before it is read, so widget order follows the controller's sort.
        controller.SortArtifacts();
        List<ArtifactData> artifacts = controller.GetAllArtifacts();
        // Max keeps this from going negative when more artifacts are active than there are slots.
        // Example: 5 artifacts, 3 slots, 1 active gives 2 free slots and count 7. Widgets 0 to 4
        // get artifacts, and widgets 5 and 6 show empty slots.
        int freeSlots = Mathf.Max(0, controller.numArtifactSlots - controller.GetActiveArtifacts().Count);
        int count = artifacts.Count + freeSlots;

        // Hidden so the template itself never shows; the copies are shown or hidden one by one
        // below.
        artifactWidgetPrototype.SetActive(false);
        while (m_widgets.Count < count)
        {
            GameObject go = Instantiate(artifactWidgetPrototype, artifactLayout, false);
            UIArtifactWidget widget = go.GetComponent<UIArtifactWidget>();
            widget.parentTab = this;
            m_widgets.Add(widget);
        }

        for (int i = 0; i < m_widgets.Count; i++)
        {
            UIArtifactWidget widget = m_widgets[i];
            widget.gameObject.SetActive(i < count);
            if (i < count)
            {
                widget.SetTargetArtifact(i < artifacts.Count ? artifacts[i] : null);
                widget.UpdateView();
            }
            else
            {
                // Surplus pooled widgets stay hidden and hold no artifact.
                widget.SetTargetArtifact(null);
            }
        }
    }

    /// <summary>The tab opens once the player owns an artifact.</summary>
    public bool CheckFTEVisible()
    {
        return ArtifactController.instance != null && ArtifactController.instance.GetAllArtifacts().Count > 0;
    }
}
