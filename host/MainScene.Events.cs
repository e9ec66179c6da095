/*
 * Registers the boss prefabs, the modal screens and the first-time tutorial prefabs. It also swaps
 * the blank parameter managers on three popups for ones on their localized texts. ConfigureCanvas
 * is passed to Engine.AddComponent for UICanvasController in Build. It stores popup and festive
 * egg prefabs in private fields through SetField, so each name must match a field, or GetField
 * returns null and SetValue throws.
 */
using System;
using I2.Loc;
using StandIn;
using Story;
using UnityEngine;
using UnityEngine.UI;

// Bosses, seasonal events, festive eggs and tutorials: their prefabs and screens, and the generic
// modals the uGUI screens share.
public static partial class MainScene
{
	static partial void BuildBosses()
	{
		// One prefab per boss value, named after the enum.
		foreach (BossType boss in Enum.GetValues(typeof(BossType)))
		{
			Prefab("Prefabs/Bosses/" + boss, typeof(BossScript));
		}
		Screen("UIBossWinModal", typeof(UIBossWinModal));
		// The name matches ChatBoxController.ChatBoxPrefabName as Build sets it.
		Screen("UIChatBox", typeof(RectTransform), typeof(UIChatBoxInstance));
		Screen("WelcomeToV33Modal", typeof(UIWelcomeToV33Modal));
		Screen("Version35Harvest2017", typeof(UIVersion35Harvest2017));
		Screen("Version37Winter2017", typeof(UIVersion37Winter2017));
		// Step 1 takes its name from its own constant; the other steps use literal names.
		Tutorial<FTETutorial_1>(FTETutorial_1.PrefabName);
		Tutorial<FTETutorial_9>("FTETutorial_9");
		Tutorial<FTETutorial_8>("FTETutorial_8");
	}

	// A first-time step's prefab with its finger (hidden until the step shows it, then seen at once).
	static void Tutorial<T>(string name) where T : FTETutorialStep => Engine.AddComponent<T>(Prefab("UI/Tutorials/" + name), t =>
	{
		UIFTEFinger finger = Child<UIFTEFinger>(t, "UIFTEFinger");
		finger.AwakeWithAlpha = true;
		finger.gameObject.SetActive(false);
		// Set by reflection, so T must have a field named "Finger".
		SetField(t, "Finger", finger);
	});

	static partial void BuildScreens()
	{
		var simple = Screen(UISimplePopup.PrefabScreenName, typeof(UISimplePopup)).GetComponent<UISimplePopup>();
		// Returns the new manager, so the popup's field points at the one on bodyLoc's text.
		simple.bodyLocParams = ParamsOf(simple.bodyLoc, simple.bodyLocParams);
		var spend = Screen("UISpendRunicPopup", typeof(UISpendRunicPopup)).GetComponent<UISpendRunicPopup>();
		spend.titleTextLocParams = ParamsOf(spend.titleLoc, spend.titleTextLocParams);
		Screen("UITextInfoModal", typeof(UITextInfoModal));
		var expiring = Screen("UIEventExpiringModal", typeof(UIEventExpiringModal)).GetComponent<UIEventExpiringModal>();
		expiring.DaysRemaininLocParam = ParamsOf(expiring.DaysRemainLoc, expiring.DaysRemaininLocParam);
	}

	// A Localize's parameters sit on its own text, as in the prefabs (the scene gave them a blank).
	static LocalizationParamsManager ParamsOf(Localize loc, LocalizationParamsManager blank)
	{
		// Uses the Progress part's Destroy, which removes blank's whole GameObject; blank must
		// therefore not share loc's object.
		Destroy(blank);
		return loc.gameObject.AddComponent<LocalizationParamsManager>();
	}

	// UICanvasController's popups: prefabs it instantiates under the canvas.
	static void ConfigureCanvas(UICanvasController c)
	{
		// Each modal is registered at its path and also stored on the controller.
		SetField(c, "TextInfoModalPrefab", Prefab("UI/Popups/TextInfoModal", typeof(TextInfoModal)));
		SetField(c, "TrophyModalPrefab", Prefab("UI/Popups/BossAccoladeInfoModal", typeof(BossAccoladeInfoModal)));
		SetField(c, "EventExpirePopup", Prefab("UI/Popups/EventExpiringModal", typeof(EventExpiringModal)));
		SetField(c, "V222Popup", Prefab("UI/Popups/V222Popup", typeof(V222Popup)));

		GameObject egg = Prefab("UI/Popups/FestiveEgg", typeof(UIFestiveEggController));
		var eggController = egg.GetComponent<UIFestiveEggController>();
		var images = new Image[3];
		var effects = new _2dxFX_GoldFX[3];
		// Three egg images, each carrying a gold effect that starts disabled.
		for (int i = 0; i < 3; i++)
		{
			images[i] = Child<Image>(eggController, "Egg" + i);
			effects[i] = images[i].gameObject.AddComponent<_2dxFX_GoldFX>();
			effects[i].enabled = false;
		}
		SetField(eggController, "EggImages", images);
		SetField(eggController, "GoldEggEffects", effects);
		// Four egg sprites, Textures/Eggs/Egg0 to Egg3.
		SetField(eggController, "EggTextures", Sprites("Eggs/Egg", 4));
		SetField(eggController, "EggCrackSFX", new[] { Resources.Load<AudioClip>("Audio/EggCrack") });
		GameObject carrot = Prefab("UI/Popups/FestiveEggCarrot", typeof(Image));
		SetField(eggController, "CarrotImagePrefab", carrot);
		// The egg is stored on the canvas controller after all of its own fields are set.
		SetField(c, "FestiveEggPrefab", egg);
	}
}
