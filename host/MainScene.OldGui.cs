using StandIn;
using UnityEngine;
using UnityEngine.UI;

// The settings area's screens: the settings screen (the HUD's "SocialScreen"), the redeem code
// popup, the news screen, the achievements consent prompt and the device sync reminder.
public static partial class MainScene
{
	static partial void BuildSettings()
	{
		ScreenRoot("SocialScreen").AddComponent<UISettingsScreen>();

		GameObject redeem = Screen("RedeemCodePopup");
		Engine.AddComponent<UIRedeemCodePopup>(redeem, p =>
		{
			p.backgroundGraphic = Child<Image>(p, "backgroundGraphic");
			p.inputFieldGraphic = Child<Image>(p, "inputFieldGraphic");
			p.cancelButtonGraphic = Child<Image>(p, "cancelButtonGraphic");
			p.submitButtonGraphic = Child<Image>(p, "submitButtonGraphic");
			p.enterCodeButtonGraphic = Child<Image>(p, "enterCodeButtonGraphic");
		});

		Screen("NewsScreen", typeof(UINewsScreen));
		Screen("UIAchievePopup", typeof(UIAchievePopup));
		Screen("UIDeviceSyncImportant", typeof(UIDeviceSyncImportant));
	}
}
