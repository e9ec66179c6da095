/*
 * Each activation disables the skill-tree tab button (index 1) while that tutorial step is off,
 * and the artifact tab button (index 2) while the artifact tab reports itself not visible.
 */
using UnityEngine.UI;

public class UIPlayerEquipMenuScreen : UISubcanvas
{
	public UITabArrowIndicator tabArrowController;
	public UITabbedWindow tabWindowController;
	public UIArtifactTab artTab;

	public UIPlayerEquipMenuScreen() : base() { }

	protected override void Activate()
	{
		base.Activate();

		CheckFTEConditions();
	}

	public void CheckFTEConditions()
    {
		if(!TutorialController.SkillTreeEnabled())
        {
			tabArrowController.DisableButton(1);
			// Switching to tab 0 stops the window from staying on a tab whose button was just
			// disabled.
			if(tabWindowController.m_lastIndex == 1)
				tabWindowController.ShowTabIndex(0);
		}

		if(!artTab.CheckFTEVisible())
        {
			tabArrowController.DisableButton(2);
			if (tabWindowController.m_lastIndex == 2)
				tabWindowController.ShowTabIndex(0);
		}
    }
}
