/*
 * Builds and draws a grid of social-menu tiles inside a given rectangle, each tile having an
 * image, a shadowed label and a click callback. The constructor fixes all geometry and text styles
 * once: four large tiles in two rows above a row of three short ones. updateData swaps the Share
 * tile's image when reward availability changes, and DrawWindow, called each GUI pass, draws every
 * tile and runs a callback on click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialMenu
{
	/// <summary>
	/// One tile: rLoc is its image and hit area, rText and rText_b are the label and its shadow,
	/// and the two styles colour them.
	/// </summary>
	private class SocialButton
	{
		public Rect rLoc;

		public Rect rText;

		public Rect rText_b;

		public string text;

		public GUIStyle textStyle;

		public GUIStyle textStyle_b;

		public Texture2D img;

		public Action callback;
	}

	private List<SocialButton> buttonList;

	private bool shareAwardShowing;

	private Texture2D shareImg;

	public SocialMenu(Rect wRect)
	{
		// Order fixes layout: indices 0–6 are Achievements, Leaderboards, Share, Invite, About,
		// FAQ, Daily, and every rLoc assignment below and updateData's buttonList[2] depend on it.
		List<SocialButton> buttons = new List<SocialButton>
		{
			new SocialButton
			{
				text = "Achievements",
				img = (Resources.Load("Textures/GUI/achieve") as Texture2D),
				callback = AchievementAction
			},
			new SocialButton
			{
				text = "Leaderboards",
				img = (Resources.Load("Textures/GUI/leaderboards") as Texture2D),
				callback = LeaderboardAction
			},
			new SocialButton
			{
				text = "Share"
			}
		};
		shareAwardShowing = SocialEvent.shareRewardAvailable();
		shareImg = (Resources.Load((!shareAwardShowing) ? "Textures/GUI/share" : "Textures/GUI/shareReward") as Texture2D);
		// Share is the last entry at this point, so Count - 1 picks it. This holds only until
		// moreButtons is appended.
		buttons[buttons.Count - 1].img = shareImg;
		buttons[buttons.Count - 1].callback = ShareAction;
		List<SocialButton> moreButtons = new List<SocialButton>
		{
			new SocialButton
			{
				text = "Invite Friends",
				img = (Resources.Load("Textures/GUI/invite") as Texture2D),
				callback = InviteAction
			},
			new SocialButton
			{
				text = "About",
				img = ResourceManager.smallButtonTexture,
				callback = AboutAction
			},
			new SocialButton
			{
				text = "FAQ",
				img = ResourceManager.smallButtonTexture,
				callback = FAQAction
			},
			new SocialButton
			{
				text = "Daily",
				img = ResourceManager.smallButtonTexture,
				callback = DailyAction
			}
		};
		buttons.AddRange(moreButtons);
		float bigSize = wRect.height * 0.36f;
		float smallHeightRatio = 0.35f;
		// Vertical space left after two big rows and one small row, divided by five. With height
		// 100: bigSize 36, gap (100 − 84.6)/5 = 3.08, and three gaps are used, leaving the bottom
		// slack.
		float gap = (wRect.height - bigSize * (2f + smallHeightRatio)) / 5f;
		// Centres the big two-column block horizontally, so the small row, of three widths plus
		// two gaps, spans the same width as the big pair.
		float margin = (wRect.width - bigSize * 2f - gap) / 2f;
		float smallWidth = (wRect.width - margin * 2f - gap * 2f) / 3f;
		buttons[0].rLoc = new Rect(wRect.x + margin, wRect.y + gap, bigSize, bigSize);
		buttons[1].rLoc = new Rect(buttons[0].rLoc.xMax + gap, buttons[0].rLoc.y, bigSize, bigSize);
		buttons[2].rLoc = new Rect(buttons[0].rLoc.x, buttons[0].rLoc.yMax + gap, bigSize, bigSize);
		buttons[3].rLoc = new Rect(buttons[2].rLoc.xMax + gap, buttons[2].rLoc.y, bigSize, bigSize);
		buttons[4].rLoc = new Rect(buttons[0].rLoc.x, buttons[2].rLoc.yMax + gap, smallWidth, bigSize * smallHeightRatio);
		buttons[5].rLoc = new Rect(buttons[4].rLoc.xMax + gap, buttons[4].rLoc.y, smallWidth, buttons[4].rLoc.height);
		buttons[6].rLoc = new Rect(buttons[5].rLoc.xMax + gap, buttons[4].rLoc.y, smallWidth, buttons[4].rLoc.height);
		buttonList = new List<SocialButton>
		{
			buttons[0],
			buttons[1],
			buttons[2],
			buttons[3]
		};
		List<SocialButton> smallButtons = new List<SocialButton>
		{
			buttons[4],
			buttons[5],
			buttons[6]
		};
		// The styles are shared by reference, so the fontSize set after the loops applies to every
		// tile already assigned that style.
		GUIStyle bigStyle = new GUIStyle(GUIUtil.baseTextStyle);
		bigStyle.alignment = TextAnchor.MiddleCenter;
		GUIStyle bigShadowStyle = new GUIStyle(bigStyle);
		bigShadowStyle.normal.textColor = Color.black;
		GUIStyle smallStyle = new GUIStyle(bigStyle);
		GUIStyle smallShadowStyle = new GUIStyle(bigShadowStyle);
		int longest = 0;
		for (int i = 0; i < buttonList.Count; i++)
		{
			// Big tiles put their label in the lower half of the image rectangle.
			buttonList[i].rText = new Rect(buttonList[i].rLoc.x, buttonList[i].rLoc.y + buttonList[i].rLoc.height / 2f, buttonList[i].rLoc.width, buttonList[i].rLoc.height / 2f);
			// Strict comparison keeps the first of equally long labels; font size is fitted to the
			// longest label only, into 80% by 30% of a big tile.
			if (buttonList[i].text.Length > buttonList[longest].text.Length)
			{
				longest = i;
			}
			buttonList[i].textStyle = bigStyle;
			buttonList[i].textStyle_b = bigShadowStyle;
		}
		bigStyle.fontSize = GUIUtil.FontSizeCalc(bigStyle, buttonList[longest].text, new Vector2(bigSize * 0.8f, bigSize * 0.3f));
		bigShadowStyle.fontSize = bigStyle.fontSize;
		longest = 0;
		for (int j = 0; j < smallButtons.Count; j++)
		{
			// Small tiles centre their label over the whole rectangle, fitted into 65% by 50% of
			// it.
			smallButtons[j].rText = new Rect(smallButtons[j].rLoc);
			if (smallButtons[j].text.Length > smallButtons[longest].text.Length)
			{
				longest = j;
			}
			smallButtons[j].textStyle = smallStyle;
			smallButtons[j].textStyle_b = smallShadowStyle;
		}
		smallStyle.fontSize = GUIUtil.FontSizeCalc(smallStyle, smallButtons[longest].text, new Vector2(smallButtons[0].rLoc.width * 0.65f, smallButtons[0].rLoc.height * 0.5f));
		smallShadowStyle.fontSize = smallStyle.fontSize;
		buttonList.AddRange(smallButtons);
		// Shadow copy sits 0.5% of the window width down and right of each label.
		float shadowOffset = wRect.width * 0.005f;
		foreach (SocialButton button in buttonList)
		{
			button.rText_b = new Rect(button.rText.x + shadowOffset, button.rText.y + shadowOffset, button.rText.width, button.rText.height);
		}
	}

	public void updateData()
	{
		// Reloads the texture only when availability flips, not every call.
		bool available = SocialEvent.shareRewardAvailable();
		if (shareAwardShowing != available)
		{
			shareAwardShowing = available;
			shareImg = (Resources.Load((!shareAwardShowing) ? "Textures/GUI/share" : "Textures/GUI/shareReward") as Texture2D);
			buttonList[2].img = shareImg;
		}
	}

	public void DrawWindow()
	{
		GUI.depth = 5;
		for (int i = 0; i < buttonList.Count; i++)
		{
			GUI.DrawTexture(buttonList[i].rLoc, buttonList[i].img);
			// Shadow is drawn before the label so the coloured text sits on top.
			GUI.Label(buttonList[i].rText_b, buttonList[i].text, buttonList[i].textStyle_b);
			GUI.Label(buttonList[i].rText, buttonList[i].text, buttonList[i].textStyle);
			// An invisible, unstyled button covers the tile; GUI.Button runs first, and the
			// callback fires only if the main GUI reports this depth as interactable.
			if (GUI.Button(buttonList[i].rLoc, GUIContent.none, GUIStyle.none) && mainGUI.IsGUIinteractable(GUI.depth))
			{
				buttonList[i].callback();
			}
		}
	}

	private void AchievementAction()
	{
		// The flag is set before View is called so it is in place during that call.
		Achievements.ViewCallFromGUI = true;
		Achievements.View(Achievements.WorkerTask.ViewAchievements);
		ResourceManager.mainGUI.returnToDefaultGUI();
	}

	private void LeaderboardAction()
	{
		Achievements.ViewCallFromGUI = true;
		Achievements.View(Achievements.WorkerTask.ViewLeaderboards);
		ResourceManager.mainGUI.returnToDefaultGUI();
	}

	private void ShareAction()
	{
		// Share, Invite and Daily return to the default GUI before triggering their action, while
		// About and FAQ open another menu view instead.
		ResourceManager.mainGUI.returnToDefaultGUI();
		SocialEvent.Share();
	}

	private void InviteAction()
	{
		ResourceManager.mainGUI.returnToDefaultGUI();
		SocialEvent.FriendInvite();
	}

	private void AboutAction()
	{
		ResourceManager.mainGUI.OpenMenu(mainGUI.MenuView.About);
	}

	private void FAQAction()
	{
		ResourceManager.mainGUI.OpenMenu(mainGUI.MenuView.FAQ);
	}

	private void DailyAction()
	{
		ResourceManager.mainGUI.returnToDefaultGUI();
		UIDailyRewards.ShowDailyReward(true);
	}
}
