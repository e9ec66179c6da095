using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialMenu
{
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
		List<SocialButton> list = new List<SocialButton>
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
		// Share is the last entry at this point, so Count - 1 picks it. This holds only until obj
		// is appended.
		list[list.Count - 1].img = shareImg;
		list[list.Count - 1].callback = ShareAction;
		List<SocialButton> obj = new List<SocialButton>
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
		list.AddRange(obj);
		float num = wRect.height * 0.36f;
		float num2 = 0.35f;
		// Vertical gap: what remains of the height after two big rows and one small row (0.35 of a
		// big button), split five ways. For height 100 and width 200: size 36, gap 3.08, left
		// margin 62.46, small width 22.97. Three small buttons plus two gaps then span 75.08, the
		// same as two big buttons plus one gap.
		float num3 = (wRect.height - num * (2f + num2)) / 5f;
		float num4 = (wRect.width - num * 2f - num3) / 2f;
		float num5 = (wRect.width - num4 * 2f - num3 * 2f) / 3f;
		list[0].rLoc = new Rect(wRect.x + num4, wRect.y + num3, num, num);
		list[1].rLoc = new Rect(list[0].rLoc.xMax + num3, list[0].rLoc.y, num, num);
		list[2].rLoc = new Rect(list[0].rLoc.x, list[0].rLoc.yMax + num3, num, num);
		list[3].rLoc = new Rect(list[2].rLoc.xMax + num3, list[2].rLoc.y, num, num);
		list[4].rLoc = new Rect(list[0].rLoc.x, list[2].rLoc.yMax + num3, num5, num * num2);
		list[5].rLoc = new Rect(list[4].rLoc.xMax + num3, list[4].rLoc.y, num5, list[4].rLoc.height);
		list[6].rLoc = new Rect(list[5].rLoc.xMax + num3, list[4].rLoc.y, num5, list[4].rLoc.height);
		buttonList = new List<SocialButton>
		{
			list[0],
			list[1],
			list[2],
			list[3]
		};
		List<SocialButton> list2 = new List<SocialButton>
		{
			list[4],
			list[5],
			list[6]
		};
		GUIStyle gUIStyle = new GUIStyle(GUIUtil.baseTextStyle);
		gUIStyle.alignment = TextAnchor.MiddleCenter;
		GUIStyle gUIStyle2 = new GUIStyle(gUIStyle);
		gUIStyle2.normal.textColor = Color.black;
		GUIStyle gUIStyle3 = new GUIStyle(gUIStyle);
		GUIStyle gUIStyle4 = new GUIStyle(gUIStyle2);
		int num6 = 0;
		for (int i = 0; i < buttonList.Count; i++)
		{
			// Big-button text sits in the lower half of the tile, leaving the top half for the
			// icon.
			buttonList[i].rText = new Rect(buttonList[i].rLoc.x, buttonList[i].rLoc.y + buttonList[i].rLoc.height / 2f, buttonList[i].rLoc.width, buttonList[i].rLoc.height / 2f);
			// A strict comparison keeps the earlier index on ties.
			if (buttonList[i].text.Length > buttonList[num6].text.Length)
			{
				num6 = i;
			}
			buttonList[i].textStyle = gUIStyle;
			buttonList[i].textStyle_b = gUIStyle2;
		}
		// Sized from the longest label only. Every big button holds the same style object, so this
		// one assignment resizes them all.
		gUIStyle.fontSize = GUIUtil.FontSizeCalc(gUIStyle, buttonList[num6].text, new Vector2(num * 0.8f, num * 0.3f));
		// The shadow style must match the main style's size or the shadow would not line up.
		gUIStyle2.fontSize = gUIStyle.fontSize;
		num6 = 0;
		for (int j = 0; j < list2.Count; j++)
		{
			list2[j].rText = new Rect(list2[j].rLoc);
			if (list2[j].text.Length > list2[num6].text.Length)
			{
				num6 = j;
			}
			list2[j].textStyle = gUIStyle3;
			list2[j].textStyle_b = gUIStyle4;
		}
		gUIStyle3.fontSize = GUIUtil.FontSizeCalc(gUIStyle3, list2[num6].text, new Vector2(list2[0].rLoc.width * 0.65f, list2[0].rLoc.height * 0.5f));
		gUIStyle4.fontSize = gUIStyle3.fontSize;
		// From here buttonList holds all seven buttons: big first, then small.
		buttonList.AddRange(list2);
		// The shadow offset scales with the window width, so the shadow looks the same at any
		// resolution.
		float num7 = wRect.width * 0.005f;
		foreach (SocialButton button in buttonList)
		{
			button.rText_b = new Rect(button.rText.x + num7, button.rText.y + num7, button.rText.width, button.rText.height);
		}
	}

	public void updateData()
	{
		// The share texture reloads only when availability changes, not on every call.
		bool flag = SocialEvent.shareRewardAvailable();
		if (shareAwardShowing != flag)
		{
			shareAwardShowing = flag;
			shareImg = (Resources.Load((!shareAwardShowing) ? "Textures/GUI/share" : "Textures/GUI/shareReward") as Texture2D);
			// Index 2 is Share only because buttonList keeps the big buttons first, in the order
			// they were built. Reordering them breaks this.
			buttonList[2].img = shareImg;
		}
	}

	public void DrawWindow()
	{
		GUI.depth = 5;
		for (int i = 0; i < buttonList.Count; i++)
		{
			GUI.DrawTexture(buttonList[i].rLoc, buttonList[i].img);
			// The shadow is drawn before the main label so the main text lands on top of it.
			GUI.Label(buttonList[i].rText_b, buttonList[i].text, buttonList[i].textStyle_b);
			GUI.Label(buttonList[i].rText, buttonList[i].text, buttonList[i].textStyle);
			// An invisible button over the whole tile catches clicks after the art is drawn. The
			// callback runs only when the GUI at this depth accepts input.
			if (GUI.Button(buttonList[i].rLoc, GUIContent.none, GUIStyle.none) && mainGUI.IsGUIinteractable(GUI.depth))
			{
				buttonList[i].callback();
			}
		}
	}

	private void AchievementAction()
	{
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
