/*
 * Asks whether to sign in for achievements: it fills the platform name into the body text, and
 * either reply records that the prompt was answered before closing.
 */
using UnityEngine;
using I2.Loc;

public class UIAchievePopup : UIScreenManager.UIScreen
{
  public LocalizationParamsManager bodyLocParams;
  const string PLATFORM_KEY = "PLATFORM";

  void Awake()
  {
    if (bodyLocParams != null)
    {
      string platform  = "platform";

      platform = "Google Play Games";
      
      bodyLocParams.SetParameterValue (PLATFORM_KEY, platform, true);
    }
  }

  public void OnYes()
  {
    GameData.AchievementPopUpReply = true;
    Achievements.View(Achievements.WorkerTask.SignIn);
    RemoveSelf ();
  }

  public void OnNo()
  {
      // Declining also turns off achievement authorization.
      GameData.UserAchievementAuth = false;

      GameData.AchievementPopUpReply = true;
      RemoveSelf();
  }
}
