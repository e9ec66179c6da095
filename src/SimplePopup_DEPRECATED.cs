/*
 * A popup with a title, a message and one Okay button, drawn by the PopupView base. The
 * constructor sizes the layout for the screen orientation and fits each font to its rect, then
 * hands the rects and the jingle to the base fields. The Okay button responds only once the
 * background alpha is exactly 1. A tap runs the optional callback and sets popUpComplete.
 */
using UnityEngine;

public class SimplePopup_DEPRECATED : PopupView
{
  LTRect backgroundRect;
  LTRect titleRect;
  LTRect messageRect;
  LTRect okayButton;
  LTRect okayButton_s;

  string title;
  string message;
  string okayString;

  GUIStyle titleStyle;
  GUIStyle messageStyle;
  GUIStyle buttonStyle;
  GUIStyle buttonStyle_s;
  Texture2D buttonTexture;
  System.Action Callback;

  public SimplePopup_DEPRECATED(string pTitle, string pMessage, bool ErrorSound=false, System.Action CallbackFn = null)
  {
    title = pTitle;
    message = pMessage;
    okayString = I2.Loc.ScriptLocalization.Get("UI_POPUP/RESPONSE_OKAY");

    if(CallbackFn != null)
    {
      Callback = CallbackFn;
    }
    
    // Landscape uses a centred box 50% by 40% of the screen; portrait uses 80% by 35%.
    backgroundRect = (GUIextensions.IsLandscape) ? 
      new LTRect(Screen.width * 0.25f, Screen.height * 0.3f, Screen.width * 0.5f, Screen.height * 0.4f, 0.0f) : 
      new LTRect(Screen.width * 0.1f, Screen.height * 0.35f, Screen.width * 0.8f, Screen.height * 0.35f, 0.0f);
    // The box is stacked top to bottom: the title at 6–16%, the message from 21% to 74%, and the
    // button from 79% to 94% of its height.
    titleRect = new LTRect(backgroundRect.x, backgroundRect.y + backgroundRect.height * 0.06f, backgroundRect.width, backgroundRect.height * 0.1f, 0.0f);
    messageRect = new LTRect(backgroundRect.x + backgroundRect.width * 0.05f, titleRect.rect.yMax + backgroundRect.height * 0.05f, backgroundRect.width * 0.9f, backgroundRect.height * 0.53f, 0.0f);
    okayButton = new LTRect(backgroundRect.x + backgroundRect.width * 0.2f, messageRect.rect.yMax + backgroundRect.height * 0.05f, backgroundRect.width * 0.6f, backgroundRect.height * 0.15f, 0.0f);
    // The shadow offset is 1% of the button height. okayButton_s is not in animationRects.
    okayButton_s = new LTRect(okayButton.x + okayButton.height * 0.01f, okayButton.y + okayButton.height * 0.01f, okayButton.width, okayButton.height, 0.0f);

    titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
    titleStyle.alignment = TextAnchor.MiddleCenter;
    titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width * 0.8f, titleRect.height));

    messageStyle = new GUIStyle(titleStyle);
    // Only the message parses rich text tags.
    messageStyle.richText = true;
    messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width * 0.9f, messageRect.height));

    buttonStyle = new GUIStyle(titleStyle);
    buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, okayString, new Vector2(okayButton.width * 0.6f, okayButton.height * 0.6f));

    buttonStyle_s = new GUIStyle(buttonStyle);
    buttonStyle_s.normal.textColor = Color.black;

    buttonTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");
    popupJingle = (ErrorSound) ? ResourceManager.AudioLabel.GenericError : ResourceManager.AudioLabel.Quake;

    // These rects start at alpha 0, so the button's alpha check waits on their fade-in.
    animationRects = new LTRect[] {backgroundRect, titleRect, messageRect, okayButton};
  }

  public override void DrawView()
  {
    GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
    GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

    GUI.Label(titleRect.rect, title, titleStyle);
    GUI.Label(messageRect.rect, message, messageStyle);

    GUI.DrawTexture(okayButton.rect, buttonTexture);
    GUI.Label(okayButton_s.rect, okayString, buttonStyle_s);
    GUI.Label(okayButton.rect, okayString, buttonStyle);

    // An exact comparison, so taps are ignored until the fade-in reaches full alpha.
    if (backgroundRect.alpha == 1.0f)
    {
      if (GUI.Button(okayButton.rect, GUIContent.none, GUIStyle.none))
      {
        if(Callback != null)
        {
          Callback();
        }
        popUpComplete = true;
      }
    }
  }
}
