/*
 * Builds and draws a scrolling two-column list of game statistics, each row a title on the left
 * and a formatted value on the right. initData fills the Stats list in a fixed order, and
 * updateStatsData writes values back by position into that same order, so the two must stay in
 * step. updateData recomputes base PPS and the percentage multiplier and refreshes the rows kept
 * in fields: egg, streak, season and player ID. DrawWindow refreshes the positional rows, keeps
 * only enabled ones and draws those that fall inside the visible scroll band. StatLine formats
 * each value and switches a row on when it first receives a positive or non-empty value.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class StatisticsScrollView : GUITouchScrollView
{
	private Rect rScrollFrame;

	private Rect rTitleContainer;

	private Rect rValueContainer;

	private GUIStyle TitleText;

	private GUIStyle ValueText;

	private List<StatLine> Stats;

	private int ppsPercent;

	private double basePPS;

	private StatLine seasonLine;

	private StatLine pfLine;

	private StatLine dailyStreak;

	private StatLine dailyRecord;

	private StatLine hiddenEggs;

	private StatLine eggsBroken;

	private StatLine goldEggsBroken;

	public StatisticsScrollView(Rect wRect, int rowHeight)
		: base(wRect, rowHeight)
	{
		// The title column takes 58% of the row width, then a 2% gap, then the value column takes
		// 38%; for a 500-wide row the title spans 0 to 290 and the value starts at 300 with width
		// 190.
		rTitleContainer = new Rect(0f, 0f, rowSize.x * 0.58f, rowSize.y);
		rValueContainer = new Rect(rTitleContainer.xMax + rowSize.x * 0.02f, 0f, rowSize.x * 0.38f, rowSize.y);
		TitleText = new GUIStyle(GUIUtil.baseTextStyle);
		// Font sizes scale with the main GUI width against a 640 reference, so at width 1280
		// titles are 48 and values are 44.
		TitleText.fontSize = (int)(mainGUI.MainGUIArea.width / 640f * 24f);
		TitleText.clipping = TextClipping.Overflow;
		// Copies TitleText so the value style inherits its base style and overflow clipping before
		// overriding size and alignment.
		ValueText = new GUIStyle(TitleText);
		ValueText.fontSize = (int)(mainGUI.MainGUIArea.width / 640f * 22f);
		ValueText.alignment = TextAnchor.MiddleRight;
		initData();
	}

	/// <summary>
	/// Returns the same list the view draws from, so changes made through it appear on screen.
	/// </summary>
	public List<StatLine> statLines
	{
		get { return Stats; }
	}

	public override void DrawWindow()
	{
		GUI.depth = 5;
		// Runs every draw, so the positional rows show current records; the Enabled flags it sets
		// decide which rows are counted just below.
		updateStatsData();
		List<int> activeRows = getActiveRows(Stats);
		numRows = getActiveRows(Stats).Count;
		// Content height minus visible height: 30 active rows of 40 with a 400-high list gives
		// 800. It goes negative when the content fits, and in that case the thumb is disabled.
		scrollMax = (float)numRows * rowSize.y - listSize.y;
		rScrollFrame = new Rect(windowRect.x + listMargin.x, windowRect.y + listMargin.y, listSize.x, listSize.y);
		rList = new Rect(0f, 0f, rowSize.x, (float)numRows * rowSize.y);
		scrollThumbEnabled = ((!(rList.height > listSize.y)) ? false : true);
		// The desktop scrollbar sits just right of the frame, as wide as the thumb texture.
		desktopScrollBarRect = new Rect(rScrollFrame.xMax, rScrollFrame.y, (float)scrollThumbTexture.width, rScrollFrame.height);
		Rect rRow = new Rect(0f, 0f, rowSize.x, rowSize.y);
		Rect rTitleRow = new Rect(rTitleContainer);
		Rect rValueRow = new Rect(rValueContainer);
		// Resets a NaN position to the top so the scrollbar and scroll view get a usable value.
		if (float.IsNaN(scrollPosition.y))
		{
			scrollPosition.y = 0f;
		}
		if (desktopScrolling && scrollThumbEnabled)
		{
			scrollPosition.y = GUI.VerticalScrollbar(desktopScrollBarRect, scrollPosition.y, 1f, 0f, scrollMax);
		}
		scrollPosition = GUI.BeginScrollView(rScrollFrame, scrollPosition, rList, GUIStyle.none, GUIStyle.none);
		for (int i = 0; i < activeRows.Count; i++)
		{
			// Draws only rows that overlap the visible band from the scroll position to the scroll
			// position plus the frame height. Skipped rows still advance their rectangles, so row
			// positions stay fixed.
			if (rRow.yMax >= scrollPosition.y && rRow.yMin <= scrollPosition.y + rScrollFrame.height)
			{
				GUI.Label(rTitleRow, Stats[activeRows[i]].Title, TitleText);
				GUI.Label(rValueRow, Stats[activeRows[i]].Value, ValueText);
			}
			rRow.y += rowSize.y;
			rTitleRow.y += rowSize.y;
			rValueRow.y += rowSize.y;
		}
		GUI.EndScrollView();
		if (scrollThumbEnabled && !desktopScrolling)
		{
			DrawScrollThumb();
		}
		if (savedScroll)
		{
			RestoreSavedScrollPosition();
		}
	}

	private void initData()
	{
		// The first 24 rows here and the per-block rows after them are read by index in
		// updateStatsData. Rows built with true start visible; the others appear once an update
		// gives them a positive value.
		Stats = new List<StatLine>();
		Stats.Add(new StatLine("Current Prestige"));
		Stats.Add(new StatLine("Current Picks:", true));
		Stats.Add(new StatLine("Lifetime Picks:", true));
		Stats.Add(new StatLine("Lifetime True Picks:", true));
		Stats.Add(new StatLine("Lifetime Crit Strikes:"));
		Stats.Add(new StatLine("Base PPS:"));
		Stats.Add(new StatLine("PPS Multiplier:"));
		Stats.Add(new StatLine("Picks Per Second (PPS):", true));
		Stats.Add(new StatLine("Treasure Chests:"));
		Stats.Add(new StatLine("Pickaxe Power:"));
		Stats.Add(new StatLine("Creeps Exploded:"));
		Stats.Add(new StatLine("Tumbleweed Smashed:"));
		Stats.Add(new StatLine("Ocelots Pet:"));
		Stats.Add(new StatLine("Starfish Harvested:"));
		Stats.Add(new StatLine("Guardians Destroyed:"));
		Stats.Add(new StatLine("Asteroids Harvested:"));
		// Ability rows are titled with the localized short name followed by " Uses:".
		Stats.Add(new StatLine(ScriptLocalization.Get(AbilityController.AbilityCollection[AbilityType.PotionOfStrength].AbilityShortNameKey) + " Uses:"));
		Stats.Add(new StatLine(ScriptLocalization.Get(AbilityController.AbilityCollection[AbilityType.EnchantSpell].AbilityShortNameKey) + " Uses:"));
		Stats.Add(new StatLine(ScriptLocalization.Get(AbilityController.AbilityCollection[AbilityType.Potato].AbilityShortNameKey) + " Uses:"));
		Stats.Add(new StatLine(ScriptLocalization.Get(AbilityController.AbilityCollection[AbilityType.Drill].AbilityShortNameKey) + " Uses:"));
		Stats.Add(new StatLine("Lifetime Blocks Broken:", true));
		Stats.Add(new StatLine("Lifetime Total Blocks:", true));
		Stats.Add(new StatLine("Furnace Crafts:"));
		Stats.Add(new StatLine("Furnace Dupes:"));
		// The row for loop counter i is titled with the BlockIndex whose numeric value is i.
		for (int i = 0; i < Enum.GetValues(typeof(BlockIndex)).Length; i++)
		{
			BlockIndex blockType = (BlockIndex)i;
			Stats.Add(new StatLine("Lifetime " + Localizer.GetLocalString(blockType) + ":"));
		}
		// Easter event egg counter
		if (GameData.ACTIVE_SEASON == SpecialEvent.Easter)
		{
			hiddenEggs = new StatLine("Hidden Egg Bundles: "); 
			int count = 0;
			for (int j = 0; j < GameData.easterUIEggsCollected.Length; j++)
			{
				if (GameData.easterUIEggsCollected[j])
				{
					count++;
				}
			}
			// The Easter row is shown only after at least one hidden egg is collected; 3 of 10
			// collected displays "3/10".
			hiddenEggs.Enabled = (count > 0);
			if (hiddenEggs.Enabled)
			{
				string dataString = count > 0 ? count + "/" + GameData.easterUIEggsCollected.Length : count.ToString();
				hiddenEggs.update(dataString);
			}
			Stats.Add(hiddenEggs);
		}
		// Festive egg counter
		eggsBroken = new StatLine("Festive Eggs Broken: ");
		eggsBroken.update(RecordsController.GetIntRecord(Record.FestiveEggs));
		Stats.Add(eggsBroken);
		// Gold festive egg counter
		goldEggsBroken = new StatLine("Gold Eggs Broken: ");
		goldEggsBroken.update(RecordsController.GetIntRecord(Record.GoldFestiveEggs));
		Stats.Add(goldEggsBroken);

		// The first-launch date uses the short date pattern and is shown only once the lifetime
		// blocks record is above zero.
		StatLine firstLaunch = new StatLine("First block: ");
		firstLaunch.update(GameData.firstLaunchDate.ToString("d"));
		firstLaunch.Enabled = (RecordsController.GetDoubleRecord(Record.LifetimeBlocks) > 0);
		Stats.Add(firstLaunch);
		
		// Daily bonus streak
		dailyStreak = new StatLine("Daily Login Streak: ");
		dailyStreak.update(GameData.daysRewardedStreak);
		// The streak row appears only from a streak of 2 days; update(int) alone would show it at
		// 1.
		dailyStreak.Enabled = (GameData.daysRewardedStreak > 1);
		Stats.Add(dailyStreak);
		
		// Personal best daily login bonus
		dailyRecord = new StatLine("Daily Login Record: ");
		dailyRecord.update(GameData.maxRewardStreak);
		dailyRecord.Enabled = (GameData.maxRewardStreak > 1);
		Stats.Add(dailyRecord);

		// Special Events
		if (GameData.ACTIVE_SEASON != SpecialEvent.None)
		{
			seasonLine = new StatLine("Current Season: ");
			seasonLine.update(Localizer.GetLocalString(GameData.ACTIVE_SEASON));
			seasonLine.Enabled = true;
			Stats.Add(seasonLine);
		}

		if (!string.IsNullOrEmpty(GameData.playfabID))
		{
			pfLine = new StatLine("Player ID: ");
			pfLine.update(GameData.playfabID);
			pfLine.Enabled = true;
			Stats.Add(pfLine);
		}
	}

	public override void updateData()
	{
		// Both totals are rebuilt from zero each call. basePPS adds gear and biome rates plus
		// companion and seasonal-item strength times level. ppsPercent adds each owned treasure's
		// strength times 100, truncated separately, so 0.15 and 0.257 give 15 + 25 = 40.
		basePPS = 0;
		ppsPercent = 0;
		for (int i = 0; i < GameData.ppsEquipmentLevels.Length; i++)
		{
			basePPS += PPSGear.GetPPSrateForItem((PPSEquipment)i, GameData.ppsEquipmentLevels[i]);
		}
		for (int i = 0; i < GameData.biomeItems.Length; i++)
		{
			basePPS += PPSBiomeItems.GetPPSrateForItem((BiomeItem)i, GameData.biomeItems[i]);
		}
		for (int i = 0; i < GameData.ppsCompanionLevels.Length; i++)
		{
			if (GameData.ppsCompanionLevels[i] > 0)
			{
				basePPS += Struts.getPPSCompanionStrength((Struts.PPSCompanion)i) * (double)GameData.ppsCompanionLevels[i];
			}
		}
		for (int k = 0; k < GameData.seasonalItemLevels.Length; k++)
		{
			if (GameData.seasonalItemLevels[k] > 0)
			{
				basePPS += SeasonalGear.GetSeasonalItemStrength((SeasonalItem)k) * (double)GameData.seasonalItemLevels[k];
			}
		}
		for (int j = 0; j < GameData.chestTreasures.Length; j++)
		{
			if (GameData.chestTreasures[j])
			{
				ppsPercent += (int)(Struts.getTreasureStrength((Struts.ChestTreasure)j) * 100);
			}
		}
		for (int i = 0; i < GameData.seasonalTreasures.Length; i++)
		{
			if (GameData.seasonalTreasures[i])
			{
				ppsPercent += (int)(SeasonalGear.GetSeasonalTreasureStrength((SeasonalTreasure)i) * 100);
			}
		}
		// hiddenEggs is non-null only when initData ran during Easter; the recount mirrors the one
		// there.
		if (hiddenEggs != null)
		{
			int count = 0;
			for (int j = 0; j < GameData.easterUIEggsCollected.Length; j++)
			{
				if (GameData.easterUIEggsCollected[j])
				{
					count++;
				}
			}
			hiddenEggs.Enabled = (count > 0);
			if (hiddenEggs.Enabled)
			{
				string dataString = count > 0 ? count + "/" + GameData.easterUIEggsCollected.Length : count.ToString();
				hiddenEggs.update(dataString);
			}
		}
		eggsBroken.update(RecordsController.GetIntRecord(Record.FestiveEggs));
		goldEggsBroken.update(RecordsController.GetIntRecord(Record.GoldFestiveEggs));
		dailyStreak.update(GameData.daysRewardedStreak);
		dailyStreak.Enabled = (GameData.daysRewardedStreak > 1);
		dailyRecord.update(GameData.maxRewardStreak);
		dailyRecord.Enabled = (GameData.maxRewardStreak > 1);
		// A season that starts after construction gets its row appended at the end, which leaves
		// positional indices untouched; a season that ends only disables the row.
		if (GameData.ACTIVE_SEASON != SpecialEvent.None && seasonLine == null)
		{
			seasonLine = new StatLine("Current Season: ");
			seasonLine.update(Localizer.GetLocalString(GameData.ACTIVE_SEASON));
			seasonLine.Enabled = true;
			Stats.Add(seasonLine);
		}
		else if (GameData.ACTIVE_SEASON == SpecialEvent.None && seasonLine != null)
		{
			seasonLine.Enabled = false;
		}
		if (pfLine != null)
		{
			pfLine.update(GameData.playfabID);
		}
	}
	
	public void updateStatsData()
	{
		// Walks the rows in initData order; any added, removed or reordered row there needs the
		// same change here.
		var indx = 0;
		Stats[indx++].update(PrestigeController.Level);
		Stats[indx++].update(GameData.currentPicks);
		Stats[indx++].update(RecordsController.GetDoubleRecord(Record.LifetimePicks));
		Stats[indx++].update(RecordsController.GetDoubleRecord(Record.LifetimeTrueSwings));
		Stats[indx++].update(RecordsController.GetDoubleRecord(Record.LifetimeCriticals));
		// basePPS and ppsPercent are the values left by the last updateData call.
		Stats[indx++].basePPSupdate(basePPS, ppsPercent);
		// Shown as "N%"; update(string) hides the row when this is "0%".
		Stats[indx++].update(ppsPercent.ToString() + "%");
		Stats[indx++].update(GameData.rawPPS);
		Stats[indx++].update(RecordsController.GetIntRecord(Record.ChestsOpened));
		Stats[indx++].update(RecordsController.GetIntRecord(Record.PickaxePowerUses));
		Stats[indx++].update(SumOfCreepKills());
		Stats[indx++].update(RecordsController.GetIntRecord(Record.MobTumbleweedWins));
		Stats[indx++].update(RecordsController.GetIntRecord(Record.MobOcelotWins));
		Stats[indx++].update(RecordsController.GetIntRecord(Record.MobStarfishWins));
		Stats[indx++].update(RecordsController.GetIntRecord(Record.MobGuardianWins));
		Stats[indx++].update(RecordsController.GetIntRecord(Record.MobAsteroidWins));
		Stats[indx++].update(AbilityController.AbilityCollection[AbilityType.PotionOfStrength].Usages);
		Stats[indx++].update(AbilityController.AbilityCollection[AbilityType.EnchantSpell].Usages);
		Stats[indx++].update(AbilityController.AbilityCollection[AbilityType.Potato].Usages);
		Stats[indx++].update(AbilityController.AbilityCollection[AbilityType.Drill].Usages);
		Stats[indx++].update(RecordsController.GetDoubleRecord(Record.LifetimeBlocksBroken));
		Stats[indx++].update(RecordsController.GetDoubleRecord(Record.LifetimeBlocks));
		Stats[indx++].update(RecordsController.GetIntRecord(Record.FurnaceCrafts));
		Stats[indx++].update(RecordsController.GetIntRecord(Record.FurnaceDupes));
		// Block rows start right after the 24 fixed rows and read totalBlockInventory at the same
		// index as their BlockIndex value.
		for (var i = 0; i < Enum.GetValues(typeof(BlockIndex)).Length; i++)
		{
			Stats[indx + i].update(GameData.totalBlockInventory[i]);
		}
	}
	
	private int SumOfCreepKills()
	{
		// Six creep-variant win records are combined into the single "Creeps Exploded" row.
		var kills = RecordsController.GetIntRecord(Record.MobCreepAstroWins) + RecordsController.GetIntRecord(Record.MobCreepBunnyWins) +
					   RecordsController.GetIntRecord(Record.MobCreepChestWins) + RecordsController.GetIntRecord(Record.MobCreepGingerWins) +
					   RecordsController.GetIntRecord(Record.MobCreepWins) + RecordsController.GetIntRecord(Record.MobCreepWitchWins);
		return kills;
	}

	private string getOnFireCooldown()
	{
		// Empty unless the pickaxe power has been used and is in cooldown. Otherwise the remaining
		// seconds are formatted, so 125 seconds gives "2m:05s".
		if (RecordsController.GetIntRecord(Record.PickaxePowerUses) < 1 || PickaxePowerController.CurrentPowerState != PickaxePowerController.PowerState.Cooldown)
		{
			return string.Empty;
		}
		TimeSpan time = TimeSpan.FromSeconds(PickaxePowerController.CurrentCooldown);
		string str = string.Format("{0:0}m:{1:D2}s", time.Minutes, time.Seconds);
		return str;
	}

	/// <summary>
	/// Collects the indices of enabled rows in list order; DrawWindow maps them back into Stats.
	/// </summary>
	private List<int> getActiveRows(List<StatLine> listVar)
	{
		List<int> activeLines = new List<int>();
		for (int i = 0; i < listVar.Count; i++)
		{
			if (listVar[i].Enabled)
			{
				activeLines.Add(i);
			}
		}
		return activeLines;
	}

	/// <summary>
	/// One statistic row. Value holds the display text and Enabled decides whether DrawWindow
	/// includes the row.
	/// </summary>
	public class StatLine
	{
		public event Action OnValueChanged;

		public string Title;

		public string Value;

		public bool Enabled;
		
		/// <summary>
		/// Each overload keeps its own last input and returns early on a repeat. They start at zero
		/// or null, so a first update with 0 returns at once and leaves Value at "0".
		/// </summary>
		private double m_prevDouble;
		private float m_prevFloat;
		private int m_prevInt;
		private string m_prevString;
		private string m_prevValue;

		public StatLine() {}

		public StatLine(string titleVar, bool forceEnabled = false)
		{
			Title = titleVar;
			Value = "0";
			Enabled = forceEnabled;
		}

		/// <summary>
		/// Positive values get grouped thousands with no decimals, and text longer than 19
		/// characters switches to the suffix form. Zero or negative input changes neither Value nor
		/// Enabled, so a row that has been shown stays shown.
		/// </summary>
		public void update(double dVal)
		{
			if (m_prevDouble == dVal)
			{
				return;
			}

			if (dVal > 0)
			{
				Value = string.Format("{0:n0}", dVal);

				if (Value.Length > 19)
				{
					Value = GUIUtil.SuffixifyDoubleWithComma(dVal);
				}
				Enabled = true;
			}

			m_prevDouble = dVal;
			CheckValueChanged();
		}

		/// <summary>
		/// Same rule as the double overload but with no length check; n0 rounds the float to a
		/// whole number.
		/// </summary>
		public void update(float fVal)
		{
			if (m_prevFloat == fVal)
			{
				return;
			}

			if (fVal > 0f)
			{
				Value = string.Format("{0:n0}", fVal);
				Enabled = true;
			}

			m_prevFloat = fVal;
			CheckValueChanged();
		}

		public void update(int iVal)
		{
			if (m_prevInt == iVal)
			{
				return;
			}

			if (iVal > 0)
			{
				Value = string.Format("{0:n0}", iVal);
				Enabled = true;
			}

			m_prevInt = iVal;
			CheckValueChanged();
		}
		
		/// <summary>
		/// Unlike the numeric overloads, null, empty or "0%" disables the row while leaving the
		/// last Value in place.
		/// </summary>
		public void update(string sVal)
		{
			if (string.Equals(m_prevString, sVal))
			{
				return;
			}

			if (!string.IsNullOrEmpty(sVal) && sVal != "0%")
			{
				Value = sVal;
				Enabled = true;
			}
			else
			{
				Enabled = false;
			}

			m_prevString = sVal;
			CheckValueChanged();
		}

		/// <summary>
		/// Has no change tracking and raises no event; it only sets the text and enables the row
		/// when both inputs are positive, and it never disables the row.
		/// </summary>
		public void basePPSupdate(double baseVal, int pPercent)
		{
			if (baseVal > 0 && pPercent > 0)
			{
				Value = baseVal.ToString();
				Enabled = true;
			}
		}

		/// <summary>
		/// Fires OnValueChanged only when the displayed text differs from the text last reported,
		/// so an input that leaves Value unchanged raises nothing.
		/// </summary>
		void CheckValueChanged()
		{
			if (Value != m_prevValue)
			{
				m_prevValue = Value;
				if (OnValueChanged != null)
				{
					OnValueChanged();
				}
			}
		}
	}
}
