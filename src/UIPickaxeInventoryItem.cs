/*
 * Keeps one pickaxe slot in the inventory grid in sync with PickaxeController state: selection
 * ring, lock or coming-soon overlay, upgrade badge, icon and an optional pulsing glow. Activate
 * hooks UpdateData to GameData.BlockAddedEvent so gaining blocks refreshes affordability, and
 * Deactivate unhooks it. A click makes an unlocked pickaxe active, shows a locked-pickaxe popup,
 * or returns to the root screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class UIPickaxeInventoryItem : MonoBehaviour
{

	public Pickaxe pickaxe;

	public GameObject lockRoot;
	public Image icon;
	public Image upgradeAvailableIcon;
	public Image selectedCircle;
	public RawImage glowImg;
	Coroutine m_glowAlphaCoroutine;

	public GameObject comingSoonRoot;


	public void Activate()
	{
		// Removing before adding means repeated Activate calls leave exactly one subscription
		// instead of stacking handlers.
		GameData.BlockAddedEvent -= GameData_BlockAddedEvent;
		GameData.BlockAddedEvent += GameData_BlockAddedEvent;
	}

	void GameData_BlockAddedEvent( BlockIndex blockIndex, int numOfBlocks )
	{
		UpdateData();
	}

	public void Deactivate()
	{
		GameData.BlockAddedEvent -= GameData_BlockAddedEvent;
	}

	public void UpdateData()
	{
		var activePick = PickaxeController.ActivePickaxe;
		bool isActivePick = activePick == pickaxe;
		if( selectedCircle.gameObject.activeSelf != isActivePick )
			selectedCircle.gameObject.SetActive( isActivePick );

		var isUnlocked = PickaxeController.IsUnlocked( pickaxe );
		var isComingSoon = PickaxeController.GetIsComingSoon( pickaxe );
		// A coming-soon pickaxe shows the coming-soon overlay rather than the lock, even though it
		// is not unlocked.
		var isLocked = !isUnlocked && !isComingSoon;
		var hasGlow = PickaxeController.HasGlow( pickaxe );
		if( lockRoot.activeSelf != isLocked )
			lockRoot.SetActive( isLocked );

		if( comingSoonRoot.activeSelf != isComingSoon )
			comingSoonRoot.SetActive( isComingSoon );


		// The badge needs all three: upgradable now, affordable, and not coming soon.
		bool isUpgradeAvailable = PickaxeController.IsUpgradableNow( pickaxe ) && PickaxeController.IsAffordable( pickaxe ) && !isComingSoon;
		if( upgradeAvailableIcon.gameObject.activeSelf != isUpgradeAvailable )
			upgradeAvailableIcon.gameObject.SetActive( isUpgradeAvailable );

		// Stopping the previous loop before starting another keeps at most one glow coroutine per
		// item across repeated refreshes.
		if( m_glowAlphaCoroutine != null )
		{
			StopCoroutine( m_glowAlphaCoroutine );
		}
		
		if( hasGlow && null != glowImg )
		{
			Texture2D glowTexture =  PickaxeController.GetGlowTexture( pickaxe );
			Color glowColor = PickaxeController.GetGlowColor( pickaxe );
			
			glowImg.texture = glowTexture;
			glowImg.color = glowColor;

			m_glowAlphaCoroutine = StartCoroutine( UpdateGlowAlpha() );
		}
		if( null != glowImg )
			glowImg.enabled = hasGlow;

		icon.sprite = PickaxeController.GetPickaxeSprite( pickaxe );
	}

	public void OnPickAxeClick()
	{
		// Tapping the pickaxe that is already equipped just closes the menus.
		if( pickaxe == PickaxeController.ActivePickaxe )
		{
			ResourceManager.mainGUI.returnToDefaultGUI();
			UIScreenManager.Instance.BackToRoot();

			return;
		}
		
		// While pickaxe power is active, switching is refused with a popup instead of equipping.
		if( PickaxePowerController.IsActive )
		{
			ResourceManager.mainGUI.returnToDefaultGUI();
			UIScreenManager.Instance.BackToRoot();
			UISimplePopup.CreatePopup( "UI_POPUP/PICKAXE_POWER_ACTIVE_TITLE", "UI_POPUP/PICKAXE_POWER_ACTIVE_BODY" );
		}else if( PickaxeController.IsUnlocked( pickaxe ) )
		{
			PickaxeGO_Controller.setActivePickaxe( pickaxe, true );

		}else{
			var lockedPopup = new PickaxeLockedPopup( pickaxe, PickaxeController.GetPickaxeTexture( pickaxe, false ) );

			ResourceManager.PopupViewController.ShowPopup( lockedPopup );
		}
			
	}


	private IEnumerator UpdateGlowAlpha()
	{
		// One WaitForEndOfFrame instance is reused for every iteration instead of allocating each
		// frame.
		WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();
		while( true )
		{
			if( null != glowImg )
			{
				Color c = glowImg.color;
				// Only alpha is overwritten, so the per-pickaxe glow colour set in UpdateData
				// stays while the alpha follows the shared GlowAlphaLerp value.
				c.a = ResourceManager.mainGUI.GlowAlphaLerp;
				glowImg.color = c;
			}
			yield return waitFrame;
		}
	}


}
