/*
 * Static helpers that swap the pickaxe model in the scene. setActivePickaxe ignores locked
 * pickaxes. For a different pickaxe, or on a first run, it either starts the spin-out animation on
 * PickaxeScript or swaps immediately, and for any unlocked pickaxe it signals a switch event, even
 * when nothing changed. pickaxeGameObjectSwap asks PickaxeController to make the pickaxe active,
 * then destroys the previous model. It loads the new one from Resources, sets its rotation and
 * name, and raises PickaxeChange.
 */
using System;
using UnityEngine;


public static class PickaxeGO_Controller
{
	//pickaxe 
	public static bool isSwitchingPickaxe = false;
	public static float AccelFilterValue = 0.1f;
	public static float AccelImpactMin = 1.5f;
	public static GameObject prevPickaxeGameObject;

	public static event Action PickaxeChange;
	/// <summary>
	/// sets the pickaxe game object after an upgrade.
	/// </summary>
	public static void pickaxeUpgradeSwitch(Pickaxe newPick){
		// Upgrade swaps start at a 315° Z rotation, ahead of the unlock spin-in.
		pickaxeGameObjectSwap (newPick, new Vector3 (0, 0, 315));
		PickaxeScript.Instance.UnlockSpinIn ();
	}

	public static void setActivePickaxe(Pickaxe requestedPick, bool withAnimation, 
		bool firstRun= false, bool withSFX = true)
	{
		if(PickaxeController.IsLocked(requestedPick))
		{
			return;
		}
		if(requestedPick != PickaxeController.ActivePickaxe || firstRun){
			if (withAnimation) {
				if (withSFX) {
					AudioManager.Play (ResourceManager.AudioLabel.SwitchPick, 0.4f);
				}
				if (PickaxeScript.Instance != null)
					PickaxeScript.Instance.SwitchSpinOut (requestedPick);
			} else {
				// Without animation the swap happens now, and stopAccel, which the swap sets to
				// true, is cleared straight away.
				pickaxeGameObjectSwap (requestedPick, new Vector3 (0, 0, 0));
				PickaxeScript.Instance.stopAccel = false;
			}
			
		}

		PickaxeController.SignalPickaxeSwitchEvent ();
	}

	public static void animateToPickaxeFromSwitch(Pickaxe newPick){
		pickaxeGameObjectSwap (newPick, new Vector3 (0, 0, 180));
		PickaxeScript.Instance.SwitchSpinIn ();
	}

	private static void pickaxeGameObjectSwap(Pickaxe newPickaxe, Vector3 initalEulerAngles){
		// Nothing changes if PickaxeController refuses the new pickaxe.
		bool didUpgrade = PickaxeController.setActivePickaxe (newPickaxe);
		if (!didUpgrade)
			return;
		
		isSwitchingPickaxe = true;
		

		if (null != prevPickaxeGameObject) {
			GameObject.Destroy (prevPickaxeGameObject);
		}

		// The resource path is built from the enum name; for example, Pickaxe.Molten loads
		// Model/Pickaxes/MoltenPickaxe.
		GameObject newPickaxePref = 
			GameObject.Instantiate (Resources.Load ("Model/Pickaxes/" + newPickaxe.ToString () + "Pickaxe")) as
			GameObject;

		PickaxeScript.Instance.stopAccel = true;
		prevPickaxeGameObject = newPickaxePref;
		newPickaxePref.transform.eulerAngles = initalEulerAngles;
		newPickaxePref.name = "Pickaxe";
		PickaxeScript.PickaxeInScene = newPickaxePref;
		// The null check skips the raise when no listener is attached.
		if (null != PickaxeChange) {
			PickaxeChange();
		}

		isSwitchingPickaxe = false;
	}

}
