/*
 * Shows a dimmed full-screen overlay with a title and message that slide in from the right, drift
 * slowly leftward, then leave the screen to the left, after which the popup is marked complete and
 * may open another screen. Both constructors go through CommonSetup, which stores the text,
 * registers a "Flyby" click-block source, places the rects off screen and sizes the fonts. The
 * block-based constructor also chooses a localized body and sets at most one redirect flag.
 * CustomAnimations starts a coroutine that schedules the LeanTween moves, and the last move's
 * completion calls FinishPopup, which unregisters the click-block source and follows the redirect.
 */
#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using I2.Loc;
using Facebook.Unity;
#endregion

public class FlybyPopup : PopupView
{
	LTRect backgroundRect;
	LTRect titleRect;
	LTRect messageRect;
	string title;
	string message;
	GUIStyle titleStyle;
	GUIStyle messageStyle;
	float duration;
	/// <summary>
	/// FinishPopup checks the redirect flags in the order runic, chest, prestige; the block
	/// constructor sets at most one of them.
	/// </summary>
	bool runicRedirect = false;
	bool chestRedirect = false;
	/// <summary>
	/// Set when the easter egg is clicked, so FinishPopup opens no screen after the player has left
	/// through the egg.
	/// </summary>
	bool redirectDisabled = false;
	bool prestigeRedirect = false;
	bool eggEnabled = false;
	LTRect eggLoc;
	Texture2D eggTex;

	/// <summary>
	/// Flyby popup for insufficient blocks. Registers clickblock.
	/// </summary>
	public FlybyPopup(BlockIndex block, float popupDuration = 2.5f)
	{
		string popupTitle = ScriptLocalization.Get("UI_POPUP/FLYBY_NOTENOUGH_TITLE");
		
		// Runic and EnderPearl get fixed bodies; every other block builds its body from its
		// BlockDataDict entry.
		if (block == BlockIndex.Runic)
		{
			CommonSetup(	popupTitle,
											ScriptLocalization.Get("UI_POPUP/FLYBY_NOTENOUGH_BODYRUNIC"),
											popupDuration);
			
			this.runicRedirect = true;
		}
		else if (block == BlockIndex.EnderPearl)
		{
			CommonSetup(	popupTitle,
											ScriptLocalization.Get("UI_POPUP/FLYBY_NOTENOUGH_BODYENDERPEARL"),
											popupDuration);
			
			this.prestigeRedirect = true;
		}
		else
		{
			string blockString = Localizer.GetLocalString(block);
			BlockData data = BlockLevelManager.BlockDataDict[block];

			// Blocks tied to these three biomes get the teleport message and no redirect.
			if (data.BiomeAffinity == Biomes.HerobrineLair || data.BiomeAffinity == Biomes.Sky || data.BiomeAffinity == Biomes.Wasteland)
			{
				CommonSetup(	popupTitle,
												ScriptLocalization.Get("UI_POPUP/FLYBY_NOTENOUGH_TELEPORTBIOME").Replace("{[BLOCK]}", blockString),
												popupDuration);
			}
			else if (data.isSpecialBlock)
			{
				// Special blocks default to the generic mob action text, overridden for four
				// specific blocks; this branch sets no redirect.
				string actionStringName = "UI_POPUP/FLYBY_NOTENOUGH_MOBGENERIC";
				if (block == BlockIndex.Gunpowder) { actionStringName = "UI_POPUP/FLYBY_NOTENOUGH_MOBCREEP"; }
				else if (block == BlockIndex.Tumbleweed) { actionStringName = "UI_POPUP/FLYBY_NOTENOUGH_MOBTUMBLE"; }
				else if (block == BlockIndex.Starfishshard) { actionStringName = "UI_POPUP/FLYBY_NOTENOUGH_MOBSTARFISH"; }
				else if (block == BlockIndex.Asteroidshard) { actionStringName = "UI_POPUP/FLYBY_NOTENOUGH_MOBASTEROID"; }

				string actionString = ScriptLocalization.Get(actionStringName);

				// Both placeholders are replaced: {[BLOCK]} with the localized block name and
				// {[ACTION]} with the localized action text.
				string bodyString = ScriptLocalization.Get("UI_POPUP/FLYBY_NOTENOUGH_BODYMOB").Replace("{[BLOCK]}", blockString).Replace("{[ACTION]}", actionString);
				CommonSetup(	popupTitle,
												bodyString,
												popupDuration);
			}
			else
			{
				// Ordinary blocks send the player to the chest screen once the popup finishes.
				CommonSetup(	popupTitle,
												ScriptLocalization.Get("UI_POPUP/FLYBY_NOTENOUGH_BODYBLOCKS").Replace("{[BLOCK]}", blockString),
												popupDuration);
				
				this.chestRedirect = true;
			}
		}
	}

	/// <summary>
	/// Flyby popup for all other events.
	/// </summary>
	public FlybyPopup(string popupTitle, string popupMessage, float popupDuration = 2.5f)
	{
		CommonSetup(popupTitle, popupMessage, popupDuration);
	}

	void CommonSetup(string popupTitle, string popupMessage, float popupDuration)
	{
		this.title = popupTitle;
		this.message = popupMessage;
		this.duration = popupDuration;

		//Flyby popup on the clickblocker
		UIScreenManager.Instance.RegisterClickBlockSource("Flyby");

		//Start these off screen
		backgroundRect = new LTRect(0, 0, Screen.width, Screen.height, 0);
		// The last LTRect argument is the starting alpha. An x of 1.5 times the screen width
		// starts the text off screen to the right; a 1000 px wide screen gives x = 1500.
		titleRect = new LTRect(Screen.width * 1.5f, Screen.height * 0.4f, Screen.width, Screen.height * 0.2f, 1f);
		messageRect = new LTRect(Screen.width * 1.5f, Screen.height * 0.55f, Screen.width, Screen.height * 0.2f, 1f);

		if (GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.Flyby))
		{
			eggEnabled = true;
			// The egg starts further right, at 1.8 times the width, as a square whose side is 10%
			// of the screen height.
			eggLoc = new LTRect(Screen.width * 1.8f, Screen.height * 0.75f, Screen.height * 0.1f, Screen.height * 0.1f, 1f);
			eggTex = Resources.Load("Textures/Eggs/EggBundle") as Texture2D;
		}

		//Make styles for flyby kicks, not a global class.
		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.UpperCenter;
		// The title font is fitted to 40% of the rect width and the message font to 70%, so the
		// text stays narrower than its rect.
		titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width * 0.4f, titleRect.height));

		// Copies the title style, including its alignment, before refitting the font to the
		// message.
		messageStyle = new GUIStyle(titleStyle);
		messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width * 0.7f, messageRect.height));

		customAnimations = true;
	}

	public override void DrawView()
	{

		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black60Pixel);
		
		GUI.Label(titleRect.rect, title, titleStyle);
		GUI.Label(messageRect.rect, message, messageStyle);

		if(this.eggEnabled == true)
		{
			GUI.DrawTexture(this.eggLoc.rect, this.eggTex);
			 // An invisible button over the egg texture catches clicks.
			 if (GUI.Button(this.eggLoc.rect, GUIContent.none, GUIStyle.none))
			{
				//Check easter egg enabled
				if(GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.Flyby) == true)
				{
					UICanvasController.CreateFestiveEggFromUI(Struts.EasterEggUILocations.Flyby);
					ResourceManager.mainGUI.returnToDefaultGUI();
					// Marks the popup complete straight away instead of waiting for the exit
					// tween.
					this.redirectDisabled = true;
					this.popUpComplete = true;
				}
			}
		}
	}



	//Here are the animations
	public override void CustomAnimations()
	{
		// The coroutine runs on GameLogic.Instance, so it depends on that object staying active.
		GameLogic.Instance.StartCoroutine(this.customAnimationsRoutine());
	}
	IEnumerator customAnimationsRoutine()
	{
		AudioManager.Play(ResourceManager.AudioLabel.FlyBy, 0f);

		//The buffer
		LeanTween.alpha(backgroundRect, 1f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		// Waiting 0.25 s lets the 0.1 s background fade finish before the text starts moving.
		yield return new WaitForSeconds(.25f);

		Vector2 inPos = new Vector2(Screen.width * .06f, titleRect.y);
		LeanTween.move(titleRect, inPos, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(.1f);
		LeanTween.move(messageRect, new Vector2(inPos.x, messageRect.y), 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(.1f);

		Vector2 acrossPos = new Vector2(-Screen.width * .06f, titleRect.y);
		// A slow drift from +6% to -6% of the screen width over the full duration.
		LeanTween.move(titleRect, acrossPos, duration).setDelay(.25f);
		LeanTween.move(messageRect, new Vector2(acrossPos.x, messageRect.y), duration).setDelay(.25f);

		Vector2 endPos = new Vector2(-Screen.width * 1.5f, titleRect.y);
		LeanTween.move(titleRect, endPos, 0.3f).setEase(LeanTweenType.easeInCubic).setDelay(duration + .2f);
		// Only the message's exit tween has a completion callback. With the default 2.5 s it
		// starts 2.7 s after scheduling and ends at 3.0 s, when FinishPopup runs.
		LeanTween.move(messageRect, new Vector2(endPos.x, messageRect.y), 0.3f).setEase(LeanTweenType.easeInCubic).setDelay(duration + .2f).setOnComplete(FinishPopup);
		
		if(this.eggEnabled == true)
		{
			// The egg follows the same three-stage timing: it moves to 40% of the width, drifts to
			// -20%, then exits at -180%.
			LeanTween.move(this.eggLoc, new Vector2(Screen.width * 0.4f, eggLoc.y), 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(.1f);
			LeanTween.move(this.eggLoc, new Vector2(-Screen.width * 0.2f, eggLoc.y), duration).setEase(LeanTweenType.easeOutCubic).setDelay(.25f);
			LeanTween.move(this.eggLoc, new Vector2(-Screen.width * 1.8f, eggLoc.y), 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(duration + .2f);
		}
	}

	void FinishPopup()
	{
		popUpComplete = true;

		//Clear the block click source
		UIScreenManager.Instance.UnregisterClickBlockSource("Flyby");
		
		if(!this.redirectDisabled)
		{
			if (this.runicRedirect == true)
			{
				//Pop store screen open to the runic tab
				UIScreenManager.Instance.Show("StoreScreen");
				UITabbedWindow uiTabbedWindow = UIScreenManager.Instance.GetScreenComponent<UITabbedWindow>();
				// If no tabbed window is found, the screen still opens and only the tab selection
				// is skipped.
				if (uiTabbedWindow != null)
				{
					uiTabbedWindow.ShowTabIndex(2);
				}
			}
			else if (this.chestRedirect == true)
			{
				UIScreenManager.Instance.Show("ChestScreen");
			}
			else if (this.prestigeRedirect == true)
			{
				UIScreenManager.Instance.Show("BiomeScreen");
				UITabbedWindow uiTabbedWindow = UIScreenManager.Instance.GetScreenComponent<UITabbedWindow>();
				if(uiTabbedWindow != null)
				{
					uiTabbedWindow.ShowTabIndex(1);
				}

			}
		}
	}
}
