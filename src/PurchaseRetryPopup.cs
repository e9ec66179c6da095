/*
 * Shows an error popup after a purchase fails, with a message, a Retry button and an X button. The
 * constructor sizes the layout from the screen size and orientation. DrawView draws the popup and,
 * once the fade-in is finished, handles input. A press outside the panel or on X closes it. Retry
 * starts the same purchase again, or shows a network error if the device is offline, and closes
 * the popup in both cases.
 */
using UnityEngine;

	public class PurchaseRetryPopup : PopupView {
		private IAP iap;
		
		private LTRect backgroundRect;
		private LTRect titleRect;
		private LTRect messageRect;
		private LTRect retryBtn;
		private LTRect xBtn;
		
		private string title;
		private string message;
		private string retryText;
		private string xText;
		
		private GUIStyle titleStyle;
		private GUIStyle messageStyle;
		private GUIStyle btnStyle;
		private GUIStyle xStyle;
		private Texture2D btnTex;
				
		public PurchaseRetryPopup(IAP iapType) {
			iap = iapType;
			title = I2.Loc.ScriptLocalization.Get ("UI_POPUP/ERROR_GENERIC_TITLE");
			message = I2.Loc.ScriptLocalization.Get ("UI_POPUP/IAPSTATUS_RETRY");
			retryText = I2.Loc.ScriptLocalization.Get ("UI_POPUP/RESPONSE_RETRY");
			xText = " X";
			// Landscape gives a centred panel 40% wide and 55% tall; portrait gives one 80% wide
			// and 45% tall.
			if(GUIextensions.IsLandscape) {
				backgroundRect = new LTRect(Screen.width * 0.3f, Screen.height * 0.25f, Screen.width * 0.4f, Screen.height * 0.55f);
			} else {
				backgroundRect = new LTRect(Screen.width * 0.1f, Screen.height * 0.25f, Screen.width * 0.8f, Screen.height * 0.45f);
			}
			float ygap = backgroundRect.height * 0.06f;
			float xgap = backgroundRect.width * 0.05f;
			titleRect = new LTRect(backgroundRect.x, backgroundRect.y + ygap, backgroundRect.width, backgroundRect.height * 0.08f);
			
			messageRect = new LTRect(backgroundRect.x + xgap, titleRect.rect.yMax + ygap, backgroundRect.width - xgap * 2.0f, backgroundRect.height * 0.5f);
			
			// The button is 60% of the panel width and offset by 20%, so it is centred. For an
			// 800-wide panel: x=bg.x+160, width 480, with 160 left on each side.
			retryBtn = new LTRect(backgroundRect.x + ((backgroundRect.width * 0.4f) / 2.0f), messageRect.rect.yMax + ygap, backgroundRect.width * 0.6f, backgroundRect.height * 0.18f);
			
			// The X square is 15% of the panel height. It pokes a quarter of its width past the
			// right edge and half its height above the top edge. For a 900-tall panel: a 135
			// square, 33.75 beyond the right edge and 67.5 above the top.
			float sqSize = (backgroundRect.height * 0.15f);
			xBtn = new LTRect(backgroundRect.rect.xMax - (sqSize * 0.75f), backgroundRect.y - (sqSize / 2.0f), sqSize, sqSize);							
			// The base helper gets the panel bounds here, and DrawView closes the popup when
			// ButtonOutsideRects reports true.
			CalcOutsideRects(backgroundRect.rect);
		
			titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
			titleStyle.alignment = TextAnchor.MiddleCenter;
			titleStyle.fontSize = (int)((mainGUI.MainGUIArea.width / 640.0f) * 38.0f);
			// The title may overflow its rect, while the message is clipped to its rect.
			titleStyle.clipping = TextClipping.Overflow;
			messageStyle = new GUIStyle(titleStyle);
			messageStyle.clipping = TextClipping.Clip;
			messageStyle.fontSize = (int)((mainGUI.MainGUIArea.width / 640.0f) * 30.0f);
			btnStyle = new GUIStyle(messageStyle);
			btnStyle.fontSize = (int)((mainGUI.MainGUIArea.width / 640.0f) * 36.0f);
			xStyle = new GUIStyle(messageStyle);
			xStyle.fontSize = (int)((mainGUI.MainGUIArea.width / 640.0f) * 42.0f);			

			btnTex = (Texture2D)Resources.Load("Textures/GUI/empty_button");

			popupJingle = ResourceManager.AudioLabel.GenericError;

			// All five rects, including the X button, fade in together.
			animationRects = new LTRect[5] {backgroundRect, titleRect, messageRect, retryBtn, xBtn};
			animationSpeed = 0.4f;
		}
		
		public override void DrawView() {
			
			GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
			GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
			GUI.Label(titleRect.rect, title, titleStyle);
			GUI.Label(messageRect.rect, message, messageStyle);
			// The textures and labels are only visuals. The clickable areas are the invisible
			// GUI.Buttons further down, placed over the same rects.
			GUI.DrawTexture(retryBtn.rect, btnTex);
			GUI.Label(retryBtn.rect, retryText, btnStyle);
			GUI.DrawTexture(xBtn.rect, ResourceManager.black95Pixel);
			GUI.Label(xBtn.rect, xText, xStyle);			
			
			// Input is ignored until the fade-in leaves messageRect fully opaque; this is an exact
			// float comparison.
			if(messageRect.alpha == 1.0f) {
				if (ButtonOutsideRects()) {
					popUpComplete = true;
				}
				if(GUI.Button(xBtn.rect, GUIContent.none, GUIStyle.none)) {
					popUpComplete = true;
				}
				if(GUI.Button(retryBtn.rect, GUIContent.none, GUIStyle.none)) {
					// Reachability only tells whether a network route exists; it does not prove
					// the store can be reached.
					if (Application.internetReachability != NetworkReachability.NotReachable) {
						IAPController.Purchase(iap);
					} else {
						UISimplePopup.CreatePopup("UI_POPUP/ERROR_GENERIC_TITLE", "UI_POPUP/ERROR_NET_BODY", true);
					}
					// The popup closes in both branches, whether or not the purchase was
					// restarted.
					popUpComplete = true;
				}
			}
		}

	}
