/*
 * A MonoBehaviour that slides in a spinning picks button; when it is tapped, it counts a reward up
 * on screen, credits the picks and destroys its own GameObject. SetRewardSeconds has to run before
 * the count-up so the target and the step are set. Start builds the rects, sets the IdleReward GUI
 * state and tweens the button in, and TweenInComplete makes it clickable. A click leads to
 * BeginSpinnerAni, Update counts the figure up, and EndSpinnerAni schedules DelayedEarn at 1 s and
 * Cleanup at 4 s.
 */
using UnityEngine;

public class OldButtonSpinAni : MonoBehaviour
{
  
	int rewardSeconds;
  double rewardPicks;
  bool clickableButton;
  Vector2 destination;

  LTRect buttonRect;
  LTRect buttonRectSpin;
  Texture2D btn_texture;
  Texture2D btn_highlight;

  bool spinnerOn;
  LTRect spinnerRect;
  int? spinnerTweenID;
  double spinnerValue;
  double spinnerIncrement;
  string spinnerText;
  GUIStyle spinnerStyle;

  public void SetRewardSeconds(int seconds)
  {
    rewardSeconds = seconds;
    rewardPicks = seconds * GameData.picksPS;
    // Each frame adds 1/40 of the reward, so the count takes about 40 frames. For example, 60 s at
    // 5 picks/s is 300, in steps of 7.5. A reward of 0 ends the count on the first frame.
    spinnerIncrement = rewardPicks / 40;
  }

  public void ClickRedeem()
  {
    if(clickableButton)
    {
      // Cleared first so a second tap can't start another spin.
      clickableButton = false;
      AudioManager.Play(ResourceManager.AudioLabel.TabSmallClick);
      BeginSpinnerAni();
    }
  }

	void Start()
  {
    float width = Screen.width * 0.20f;
    destination = new Vector2(Screen.width * 0.02f, Screen.height * 0.16f);
    // The button starts 1.25 widths off the left edge. The spinning highlight already sits at the
    // destination, at alpha 0.
    buttonRect = new LTRect(-width * 1.25f, destination.y, width, width);
    buttonRectSpin = new LTRect(destination.x, destination.y, width, width, 0.0f);

    btn_texture = Resources.Load("Textures/GUI/c_btn_picks") as Texture2D;
    btn_highlight = Resources.Load("Textures/GUI/c_btn_picks_spin") as Texture2D;
    // Alpha 0 keeps the count label hidden in OnGUI until BeginSpinnerAni fades it in.
    spinnerRect = new LTRect(Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.6f, Screen.height * 0.07f, 0.0f);
    spinnerStyle = new GUIStyle(GUIUtil.baseTextStyle);
    spinnerStyle.alignment = TextAnchor.MiddleCenter;
    spinnerStyle.clipping = TextClipping.Overflow;
    spinnerStyle.normal.textColor = Color.yellow;

    spinnerValue = 0.0;
    spinnerText = "+0";

    // Set here and cleared only in Cleanup; a pause also runs Cleanup.
    mainGUI.ToggleGUIState(mainGUI.GUIState.IdleReward, true);

    // Waits 1.5 s, bounces in over 1 s, then calls TweenInComplete.
    LeanTween.move(buttonRect, destination, 1).setEase(LeanTweenType.easeOutBounce).setDelay(1.5f).setOnComplete(TweenInComplete);
  }

  void Update()
  {
    if(spinnerOn)
    {
      if(spinnerValue < rewardPicks)
      {
        spinnerValue += spinnerIncrement;
        spinnerText = "+" + string.Format("{0:n0}", spinnerValue);
      }
      else
      {
        spinnerOn = false;
        EndSpinnerAni();
      }
    }
  }

  void OnApplicationPause(bool pauseStatus)
  {
    if(pauseStatus)
    {
      // Pausing tears the object down whatever stage it is at.
      Cleanup();
    }
  }

  void OnGUI()
  {
    GUI.depth = 1;

    if(spinnerRect.alpha > 0.0f)
    {
      GUI.Label(spinnerRect.rect, spinnerText, spinnerStyle);
    }

    //buttons
    GUI.DrawTexture(buttonRect.rect, btn_texture);
    if(buttonRectSpin.alpha > 0.0f)
    {
      GUI.DrawTexture(buttonRectSpin.rect, btn_highlight);
    }
    
    if (clickableButton)
    {
      if (GUI.Button(buttonRect.rect, GUIContent.none, GUIStyle.none))
      {
        ClickRedeem();
      }
    }
  }

  void TweenInComplete()
  {
    clickableButton = true;
    LeanTween.alpha(buttonRectSpin, 1.0f, 0.5f);
    // A repeat of -1 loops the rotation with no end.
    LeanTween.rotate(buttonRectSpin, -360.0f, 1.0f).setRepeat(-1);

    AudioManager.Play(ResourceManager.AudioLabel.IdlePPSIconIntro, 0.25f);
  }

  void BeginSpinnerAni()
  {
    LeanTween.alpha(buttonRect, 0.0f, 0.5f);
    LeanTween.alpha(buttonRectSpin, 0.0f, 0.5f);

    string longestString = "+" + string.Format("{0:n0}", rewardPicks);
    // The font is sized on the final figure, so the label doesn't resize while counting.
    spinnerStyle.fontSize = GUIUtil.FontSizeCalc(spinnerStyle, longestString, new Vector2(spinnerRect.width, spinnerRect.height));

    spinnerOn = true;
    LeanTween.alpha(spinnerRect, 1.0f, 0.5f);
    AudioManager.Play(ResourceManager.AudioLabel.IdllPPSSpinUp);
    // The id is kept so EndSpinnerAni can cancel the 4 s drift if the count ends first.
    spinnerTweenID = LeanTween.move(spinnerRect, new Vector2(spinnerRect.x, Screen.height * 0.08f), 4).uniqueId;
  }

  void EndSpinnerAni()
  {
    if(spinnerTweenID != null)
    {
      LeanTween.cancel((int)spinnerTweenID);
      spinnerTweenID = null;
    }

    AudioManager.Play(ResourceManager.AudioLabel.IdlePPSMerge, 0.4f);

    // Timeline: from 0.5 s the label moves up and its font grows 20%, from 1 s it fades out, the
    // picks are earned at 1 s, and cleanup runs at 4 s.
    LeanTween.move(spinnerRect, new Vector2(spinnerRect.x, Screen.height * 0.01f), 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);
    LeanTween.value(this.gameObject, spinnerStyle.fontSize, spinnerStyle.fontSize * 1.2f, 0.5f)
      .setDelay(0.5f)
      .setOnUpdate(
        (float tween)=>
        {
          spinnerStyle.fontSize = (int)tween;
        }
      );
    LeanTween.alpha(spinnerRect, 0.0f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(1.0f);

    Invoke("DelayedEarn", 1.0f);

    Invoke("Cleanup", 4.0f);
  }

  void DelayedEarn()
  {
    GameData.EarnPicks(rewardPicks);
  }

  void Cleanup()
  {
    mainGUI.ToggleGUIState(mainGUI.GUIState.IdleReward, false);
    Destroy(gameObject);
  }
}
