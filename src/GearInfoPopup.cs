/*
 * Builds a detail card for one GearItem. The constructor fills a title (label), a stat line
 * (ppsLabel) and, in one layout, a caption under the image (imgLabl), choosing each by item type.
 * It then lays out rects inside MainGUIArea and sizes fonts for the active layout, and passes the
 * rects, jingle, speed and distance to the base class fields used for animation. DrawView renders
 * the card on each GUI pass: hidden items get a darkened image with a question mark, locked items
 * get a dimmed card with a lock, and an optional easter egg button is shown. An invisible
 * full-screen button closes the popup once the background has faded in.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;

public class GearInfoPopup : PopupView
{
	enum layoutConfig { ImgTitleSubtitle, ImgWsubTitleSubtitle, ImgTitleBigSubtitle }
	/// <summary>
	/// Starts as ImgTitleSubtitle, the enum's first value, unless an item case switches it to the
	/// caption layout.
	/// </summary>
	layoutConfig activeLayout;
	GearItem gearInfo;
	string label = string.Empty;
	string imgLabl = string.Empty;
	string ppsLabel = string.Empty;
	Color darkOverlay;
	Color whiteOverlay;
	GUIStyle titleStyle, ppsStyle, underImgStyle;

	Rect screenRect;
	LTRect backgroundRect;
	LTRect centerLock;
	LTRect imgRect, underImgRect;
	LTRect titleRect, underTitleRect;

	Texture2D lockTex, qMarkTex;

	//Vars for easter eggs, sorry
	bool eggEnabled = false;
	/// <summary>
	/// Holds the LeanTween uniqueId of the egg's bobbing loop; it stays null until the first
	/// DrawView starts the loop.
	/// </summary>
	int? eggAni = null;
	LTRect eggLoc;
	Texture2D eggTex;
	/// <summary>
	/// Selects which easter egg location is checked and reported when the egg is clicked.
	/// </summary>
	Struts.EasterEggUILocations eggLocEnum;

	public GearInfoPopup(GearItem item)
	{
		this.gearInfo = item;

		switch (this.gearInfo.iType)
		{
			case Struts.ItemType.Equipment:
				label = PPSGear.GetCurrentName((PPSEquipment)gearInfo.itemIndex);

				//+1 for current level, first spot in array is 1, not 0.
				int thisLevel = GameData.ppsEquipmentLevels[gearInfo.itemIndex];
				// Stored levels below 1 are treated as 1. A stored 0 shows the level 1 rate with
				// no caption; only levels above 1 switch to the caption layout with "Level N".
				thisLevel = thisLevel < 1 ? 1 : thisLevel;
				if (thisLevel > 1)
				{
					activeLayout = layoutConfig.ImgWsubTitleSubtitle;
					imgLabl = "Level " + thisLevel;
				}

				ppsLabel = PPSGear.GetPPSrateForItem((PPSEquipment)gearInfo.itemIndex, thisLevel) + " PPS";
				break;
			case Struts.ItemType.EpicGear:
				//Epic items no longer exist.
				break;
			case Struts.ItemType.BiomeSpecific:
				label = Localizer.GetLocalString((BiomeItem)gearInfo.itemIndex);

				int thisLevelB = GameData.biomeItems[gearInfo.itemIndex];
				thisLevelB = thisLevelB < 1 ? 1 : thisLevelB;
				if (thisLevelB > 1)
				{
					activeLayout = layoutConfig.ImgWsubTitleSubtitle;
					imgLabl = "Level " + thisLevelB;
				}

				ppsLabel = PPSBiomeItems.GetPPSrateForItem((BiomeItem)gearInfo.itemIndex, thisLevelB) + " PPS";
				break;
			case Struts.ItemType.Treasure:
				label = Localizer.GetLocalString((Struts.ChestTreasure)gearInfo.itemIndex);
				// Only unlocked treasures show a bonus. The strength is shown as a percentage, so
				// 0.25 becomes "+25% PPS".
				if (gearInfo.unlocked)
				{
					ppsLabel = "+" + (Struts.getTreasureStrength((Struts.ChestTreasure)gearInfo.itemIndex) * 100d).ToString() + "% PPS";
				}
				break;
			case Struts.ItemType.SeasonalItem:
				label = Localizer.GetLocalString((SeasonalItem)gearInfo.itemIndex);

				int count = GameData.seasonalItemLevels[gearInfo.itemIndex];
				// A count above 1 is appended to the name, and the PPS is the per-item strength
				// times the count. Three items of strength 2 show "x3" and "6 PPS"; a count of 0
				// leaves the stat line empty.
				if (count > 1)
				{
					label = label + " x" + count;
				}
				if (count > 0)
				{
					ppsLabel = (SeasonalGear.GetSeasonalItemStrength((SeasonalItem)gearInfo.itemIndex) * count) + " PPS";
				}
				break;
			case Struts.ItemType.SeasonalTreasure:
				label = Localizer.GetLocalString((SeasonalTreasure)gearInfo.itemIndex);

				// CandyPickaxeBoost always gets this fixed text, whether or not it is unlocked.
				if (gearInfo.itemIndex == (int)SeasonalTreasure.CandyPickaxeBoost)
				{
					ppsLabel = "Empowers the Candy Pickaxe with Discovery";
				}
				else if (gearInfo.unlocked)
				{
					ppsLabel = "+" + (SeasonalGear.GetSeasonalTreasureStrength((SeasonalTreasure)gearInfo.itemIndex) * 100d).ToString() + "% PPS";
				}
				break;
			case Struts.ItemType.Boss:
				//Can't really do anything if they don't have the trophy.
				if (RecordsController.GetIntRecord(Record.BunnyBossWins) > 0)
				{
					activeLayout = layoutConfig.ImgWsubTitleSubtitle;

					AccoladeController.TrophyData tData = AccoladeController.GetCurrentTrophyData();
					this.label = tData.CurrentTrophyType.ToString() + " Bunny Trophy";
					this.imgLabl = RecordsController.GetIntRecord(Record.BunnyBossWins) + " Wins";

					if (tData.IsTrophyMax == true)
					{
						ppsLabel = "<color=yellow>Max Trophy Earned!</color>";
					}
					else
					{
						ppsLabel = "Next trophy at " + tData.NextTrophyKillTarget + " wins";
					}
				}
				else
				{
					label = "???";
				}

				break;
			case Struts.ItemType.Companion:
				label = Localizer.GetLocalString((Struts.PPSCompanion)gearInfo.itemIndex);

				int cCount = GameData.ppsCompanionLevels[gearInfo.itemIndex];
				if (cCount > 1)
				{
					label = label + " x" + cCount;
				}
				if (cCount > 0)
				{
					ppsLabel = (Struts.getPPSCompanionStrength((Struts.PPSCompanion)gearInfo.itemIndex) * cCount) + " PPS";
				}
				break;
			case Struts.ItemType.Legacy:
				//Add the options + PPS (dynamic?)
				label = I2.Loc.ScriptLocalization.Get("ITEMS/LEGACY_RELIC");

				string skills = string.Empty;

				// Indices 0 to 3 of legacyRelicLevels map to four skill types. Each nonzero level
				// adds a line, and the last line has no trailing newline.
				if (GameData.legacyRelicLevels[0] > 0)
				{
					skills += "+" + GameData.legacyRelicLevels[0] + " " + Localizer.GetLocalString(SkillType.BlockAdder) + "\n";
				}
				if (GameData.legacyRelicLevels[1] > 0)
				{
					skills += "+" + GameData.legacyRelicLevels[1] + " " + Localizer.GetLocalString(SkillType.PickaxePowerDuration) + "\n";
				}
				if (GameData.legacyRelicLevels[2] > 0)
				{
					skills += "+" + GameData.legacyRelicLevels[2] + " " + Localizer.GetLocalString(SkillType.PickaxePowerCooldown) + "\n";
				}
				if (GameData.legacyRelicLevels[3] > 0)
				{
					skills += "+" + GameData.legacyRelicLevels[3] + " " + Localizer.GetLocalString(SkillType.HopperEfficiency);
				}

				ppsLabel = skills;
				break;
			default:
				label = "???";
				break;
		}

		//Sizing
		List<LTRect> ltrect = new List<LTRect>();
		//Boxes
		float imgHeight = mainGUI.MainGUIArea.height * 0.14f;
		// The image is square, with a side of 80% of the card height. With a 1000×800 MainGUIArea,
		// imgHeight is 112 and the side is 89.6.
		float padding = imgHeight * 0.8f;

		//Cache this for clickblock
		screenRect = new Rect(0, 0, Screen.width, Screen.height);

		//Same info, but it's off screen
		Vector2 bRectSize = new Vector2(mainGUI.MainGUIArea.width * .8f, imgHeight);
		// The card is 80% of the area wide and imgHeight tall, centred, and starts at alpha 0. In
		// the example it is 800 wide at x = 100, y = 344.
		backgroundRect = new LTRect((mainGUI.MainGUIArea.width - bRectSize.x) / 2, (mainGUI.MainGUIArea.height - bRectSize.y) / 2, bRectSize.x, bRectSize.y, 0);

		// One thirtieth of the card width (26.7 in the example) is used as horizontal spacing
		// around the image and title.
		float padX = backgroundRect.width * 0.1f / 3;
		// The image is centred vertically in the card; (112 - 89.6) / 2 gives an offset of 11.2.
		imgRect = new LTRect(backgroundRect.x + padX, backgroundRect.y + (imgHeight - padding) / 2, padding, padding, 0);

		// The title fills the width left after the image and three horizontal paddings, and is 55%
		// of the image side tall.
		titleRect = new LTRect(imgRect.rect.xMax + padX, imgRect.y, backgroundRect.width - padX * 3 - padding, padding * 0.55f, 0);

		// padY is a third of the gap between the title's bottom and the card's bottom. The stat
		// line sits one padY below the title and is one padY tall.
		float padY = (backgroundRect.rect.yMax - titleRect.rect.yMax) * 0.33f;
		underTitleRect = new LTRect(titleRect.x, titleRect.rect.yMax + padY, titleRect.width, padY, 0);

		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.LowerCenter;
		// Taking the smaller of the fit for the label and the fit for "Wooden Axe" stops short
		// labels from being drawn larger than that reference text.
		titleStyle.fontSize = Mathf.Min(GUIUtil.FontSizeCalc(titleStyle, label, new Vector2(titleRect.width, titleRect.height * .8f)), GUIUtil.FontSizeCalc(titleStyle, "Wooden Axe", new Vector2(titleRect.width, titleRect.height * .8f)));

		ppsStyle = new GUIStyle(titleStyle);
		ppsStyle.alignment = TextAnchor.UpperCenter;
		ppsStyle.fontSize = GUIUtil.FontSizeCalc(ppsStyle, ppsLabel, new Vector2(underTitleRect.width, underTitleRect.height));

		switch (activeLayout)
		{
			case layoutConfig.ImgWsubTitleSubtitle:
				// The caption layout shrinks the image to 75% of imgHeight and pins it near the
				// top, leaving room for the caption below. The title and stat rects keep their
				// earlier positions.
				padding = imgHeight * 0.75f;
				padY = backgroundRect.height * 0.04f;
				padX = backgroundRect.width * 0.1f / 3;
				imgRect = new LTRect(backgroundRect.x + padX, backgroundRect.y + padY, padding, padding, 0);
				this.underImgRect = new LTRect(imgRect.x, imgRect.rect.yMax + padY / 2, padding, backgroundRect.height - padding - padY * 4, 0);
				// The caption rect is added first so it is part of animationRects along with the
				// other rects.
				ltrect.Add(this.underImgRect);
				//Update styles
				this.underImgStyle = new GUIStyle(GUIUtil.baseTextStyle);
				this.underImgStyle.alignment = TextAnchor.UpperCenter;
				this.underImgStyle.fontSize = GUIUtil.FontSizeCalc(this.underImgStyle, this.imgLabl, new Vector2(this.underImgRect.width, this.underImgRect.height));
				break;
			case layoutConfig.ImgTitleBigSubtitle:
				// This layout shortens the title so the stat line can take the remaining height,
				// centred and allowed to overflow for multi-line text.
				titleRect.height = padding * .35f;
				underTitleRect = new LTRect(titleRect.x, titleRect.rect.yMax + padY / 2, titleRect.width, backgroundRect.height - (titleRect.rect.height + padY * 1.5f), 0);
				titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, label, new Vector2(titleRect.width, titleRect.height));
				ppsStyle.alignment = TextAnchor.MiddleCenter;
				ppsStyle.fontSize = GUIUtil.FontSizeCalc(ppsStyle, ppsLabel, new Vector2(underTitleRect.width, underTitleRect.height));
				ppsStyle.clipping = TextClipping.Overflow;
				break;
		}

		//Give yourself some padding to the box.
		float lockWidth = imgRect.height * 0.7f;
		// The lock and question mark icons are 70% of the image height, centred on imgRect. They
		// are computed after the layout switch so they follow the final image rect.
		centerLock = new LTRect(imgRect.x + (imgRect.width - lockWidth) / 2, imgRect.y + (imgRect.height - lockWidth) / 2, lockWidth, lockWidth, 0);

		darkOverlay = new Color(0f, 0f, 0f, 0.95f);
		whiteOverlay = new Color(1, 1, 1, 0.8f);
		lockTex = Resources.Load("Textures/GUI/lock") as Texture2D;
		qMarkTex = Resources.Load("Textures/GUI/qMark") as Texture2D;

		//Animation stuff
		ltrect.AddRange(new List<LTRect> { backgroundRect, imgRect, titleRect, underTitleRect, centerLock });
		popupJingle = ResourceManager.AudioLabel.DetailPopup;
		animationRects = ltrect.ToArray();
		animationSpeed = .15f;
		//Travels up a little, then returns
		animationDistance = backgroundRect.height * .1f;

		//Easter egg stuff
		if (this.gearInfo.iType == Struts.ItemType.Boss)
		{
			if (GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.TrophyInfo) == true)
			{
				this.eggEnabled = true;

				//use what we want.
				this.eggLocEnum = Struts.EasterEggUILocations.TrophyInfo;
			}
		}
		if (this.gearInfo.iType == Struts.ItemType.Equipment && this.gearInfo.itemIndex == (int)PPSEquipment.Axe && GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.AxeInfo) == true)
		{
			this.eggEnabled = true;

			//use what we want.
			this.eggLocEnum = Struts.EasterEggUILocations.AxeInfo;
		}
		if (this.gearInfo.iType == Struts.ItemType.Equipment && this.gearInfo.itemIndex == (int)PPSEquipment.Boots && GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.BootsInfo) == true)
		{
			this.eggEnabled = true;

			//use what we want.
			this.eggLocEnum = Struts.EasterEggUILocations.BootsInfo;
		}

		if (this.eggEnabled == true)
		{
			this.eggTex = Resources.Load("Textures/Eggs/EggBundle") as Texture2D;
			// The egg is 45% of the card height and sits in the bottom-right corner, inset by 1.2
			// egg sizes.
			float eggSize = bRectSize.y * 0.45f;
			eggLoc = new LTRect(this.backgroundRect.rect.xMax - eggSize * 1.2f, this.backgroundRect.rect.yMax - eggSize * 1.2f, eggSize, eggSize, 0);
		}
	}
	
	public override void DrawView()
	{
		//Background and main got it covered.
		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

		switch (activeLayout)
		{
			case layoutConfig.ImgTitleBigSubtitle:
			case layoutConfig.ImgTitleSubtitle:
				GUI.Label(titleRect.rect, label, titleStyle);
				GUI.Label(underTitleRect.rect, ppsLabel, ppsStyle);
				break;
			case layoutConfig.ImgWsubTitleSubtitle:
				GUI.Label(titleRect.rect, label, titleStyle);
				GUI.Label(underTitleRect.rect, ppsLabel, ppsStyle);
				GUI.Label(underImgRect.rect, imgLabl, underImgStyle);
				break;
		}

		// Hidden items draw the image tinted near-black, draw the question mark at 80% white,
		// restore GUI.color, and then dim the whole card.
		if (gearInfo.hidden)
		{
			Color preDraw = GUI.color;
			GUI.color = darkOverlay;
			GUI.DrawTexture(imgRect.rect, gearInfo.Img.texture);

			GUI.color = whiteOverlay;
			GUI.DrawTexture(centerLock.rect, qMarkTex);

			GUI.color = preDraw;
			GUI.DrawTexture(backgroundRect.rect, ResourceManager.black60Pixel);
		}
		else
		{
			//The glow color gets lerped full strength in the shader, we are good.
			if (gearInfo.GlowImg != null)
			{
				Color preGlowDraw = GUI.color;
				// The glow is drawn under the item image with the glow tint, then GUI.color is
				// restored so later drawing is not tinted.
				GUI.color = gearInfo.GlowColor;

				GUI.DrawTexture(imgRect.rect, gearInfo.GlowImg.texture);

				GUI.color = preGlowDraw;
			}
			GUI.DrawTexture(imgRect.rect, gearInfo.Img.texture);
			// Locked items that are not hidden show their image but get a dimmed card and a lock
			// icon.
			if (!gearInfo.unlocked)
			{
				GUI.DrawTexture(backgroundRect.rect, ResourceManager.black60Pixel);
				GUI.DrawTexture(centerLock.rect, lockTex);
			}
		}

		if (this.eggEnabled == true)
		{
			//Ani
			if (this.eggAni == null)
			{
				LeanTween.alpha(this.eggLoc, 1f, 1);
				// On the first frame the egg fades in over 1 s and starts an endless ping-pong
				// that moves it down by 5% of its height and back every 0.5 s.
				this.eggAni = LeanTween.move(this.eggLoc, new Vector2(eggLoc.x, eggLoc.y + eggLoc.height * 0.05f), 0.5f).setEaseInOutSine().setLoopPingPong(-1).uniqueId;
			}

			GUI.DrawTexture(this.eggLoc.rect, this.eggTex);
			if (GUI.Button(this.eggLoc.rect, GUIContent.none, GUIStyle.none))
			{
				//Check easter egg enabled to prevent ultra clicking.
				if (GameData.IsEasterEggLocationEnabled(this.eggLocEnum) == true)
				{
					if (this.eggAni != null)
					{
						//Kill the egg anim.
						LeanTween.cancel((int)this.eggAni);
					}

					UICanvasController.CreateFestiveEggFromUI(this.eggLocEnum);
					ResourceManager.mainGUI.returnToDefaultGUI();
					this.popUpComplete = true;
					// Returning here means the full-screen close button is not handled in the same
					// pass.
					return;
				}
			}

		}

		//Cover entire screen to click to close.
		if (GUI.Button(screenRect, GUIContent.none, GUIStyle.none))
		{
			// The card starts at alpha 0, so clicks are ignored until its alpha has risen past
			// 0.1.
			if (backgroundRect.alpha > 0.1f)
				popUpComplete = true;
		}
	}
}
