/*
 * Applies the live season read from PlayFab title data: the season string is parsed into a
 * SpecialEvent for GameData, and the boss rotation string is stored for BossControllerNew. Init
 * adds the season's extra blocks to biomes and hooks a block-break handler, after first removing
 * those blocks and the handler, so calling it again switches seasons without stacking. The break
 * handler acts only during Winter and NewYear, where snow blocks can drop snowflakes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;

public static class EventController
{
	/// <summary>
	/// A title-data value outside this list leaves the season unchanged; the names are constants,
	/// so they are set before this list is built.
	/// </summary>
	public static readonly List<string> SEASON_LIST = new List<string>() { SEASON_NONE, SEASON_HARVEST, SEASON_WINTER, SEASON_HALLOWEEN, SEASON_NEWYEAR, SEASON_LUCKY, SEASON_EASTER };

	public const string SEASON_NONE = "none";
	public const string SEASON_HARVEST = "harvest";
	public const string SEASON_WINTER = "winter";
	public const string SEASON_HALLOWEEN  ="halloween";
	public const string SEASON_NEWYEAR = "newyear";
	public const string SEASON_LUCKY = "lucky";
	public const string SEASON_EASTER = "easter";

	public const string TITLE_SEASON_KEY = "season";
	public const string TITLE_BOSS_QUEUE_KEY = "bossQueueList";

	/// <summary>
	/// Once signed in: the title data names the live season (one of SEASON_LIST) and the boss
	/// rotation; the season starts and its announcement shows until seen.
	/// </summary>
	public static void LoadTitleData()
	{
		// The boss queue is applied before the season, and the request passes no error callback,
		// so a failed call changes neither.
		GetTitleDataRequest request = new GetTitleDataRequest { Keys = new List<string> { TITLE_SEASON_KEY, TITLE_BOSS_QUEUE_KEY } };
		PlayFabClientAPI.GetTitleData(request, result =>
		{
			string value;
			if (result.Data.TryGetValue(TITLE_BOSS_QUEUE_KEY, out value))
			{
				GameData.bossQueueList = value;
				BossControllerNew.UpdateBossList();
			}
			if (result.Data.TryGetValue(TITLE_SEASON_KEY, out value) && SEASON_LIST.Contains(value))
			{
				// Parsed case-insensitively, so each lowercase name maps to the SpecialEvent
				// member of the same spelling; Enum.Parse throws for a name with no matching
				// member.
				GameData.SetActiveSeason((SpecialEvent)Enum.Parse(typeof(SpecialEvent), value, true));
				ShowUnseenSeasonalPopup();
			}
		}, null);
	}

	/// <summary>
	/// The season's announcement, until the player has seen it through (its *seen flag).
	/// </summary>
	static void ShowUnseenSeasonalPopup()
	{
		switch (GameData.ACTIVE_SEASON)
		{
			case SpecialEvent.Harvest:
				if (!GameData.harvest2017seen) UIScreenManager.Instance.Show(UIVersion35Harvest2017.PrefabScreenName);
				break;
			case SpecialEvent.Winter:
			case SpecialEvent.NewYear:
				if (!GameData.winter2017seen) UIScreenManager.Instance.Show("Version37Winter2017");
				break;
			case SpecialEvent.Lucky:
				if (!GameData.lucky2017seen) ResourceManager.PopupViewController.ShowPopup(new WelcomeV221Popup(), false);
				break;
			case SpecialEvent.Easter:
				if (!GameData.easter2017seen) UICanvasController.CreateV222Popup();
				break;
		}
	}

	/// <summary>
	/// Winter and NewYear add WinterCandy to the snow biome and Lucky adds Clover to every biome,
	/// each with 0.1; Harvest and Halloween only hook the handler, which does nothing for them.
	/// </summary>
	public static void Init(SpecialEvent eventToProcess)
	{
		ResetEventBlocks();

		switch (eventToProcess)
		{
			case SpecialEvent.Lucky:
				{
					BlockLevelManager.AddBlockToAllBiomes(BlockIndex.Clover, 0.1f);
					BlockLevelManager.Instance.OnBlockBreak += CheckEventBlockBreak;
					break;
				}

			case SpecialEvent.Winter:
				{
					BlockLevelManager.AddBlockToBiome(Biomes.Snow, BlockIndex.WinterCandy, 0.1f);
                    BlockLevelManager.Instance.OnBlockBreak += CheckEventBlockBreak;
					break;
				}
			case SpecialEvent.Harvest:
				{
					BlockLevelManager.Instance.OnBlockBreak += CheckEventBlockBreak;
					break;
				}
			case SpecialEvent.NewYear:
				{
					BlockLevelManager.AddBlockToBiome(Biomes.Snow, BlockIndex.WinterCandy, 0.1f);
					BlockLevelManager.Instance.OnBlockBreak += CheckEventBlockBreak;
					break;
				}
			case SpecialEvent.Halloween:
				{
					BlockLevelManager.Instance.OnBlockBreak += CheckEventBlockBreak;
					break;
				}
			default:
				{
					break;
				}
		}
	}

	/// <summary>
	/// Removes WinterCandy from the snow biome and Clover from every biome where the balance data
	/// holds them, then unhooks the handler; removing a handler that is not hooked is a no-op.
	/// </summary>
	static void ResetEventBlocks()
	{
		foreach (KeyValuePair<Biomes, System.Collections.Generic.Dictionary<BlockIndex, Block>> kvp in GameBalance.gameBalance.BiomeDef)
		{
			if (kvp.Key == Biomes.Snow)
			{
				if (kvp.Value.ContainsKey(BlockIndex.WinterCandy))
					BlockLevelManager.RemoveBlockFromBiome(kvp.Key, BlockIndex.WinterCandy);
			}
			if (kvp.Value.ContainsKey(BlockIndex.Clover))
				BlockLevelManager.RemoveBlockFromBiome(kvp.Key, BlockIndex.Clover);
		}

		BlockLevelManager.Instance.OnBlockBreak -= CheckEventBlockBreak;
	}

	static void CheckEventBlockBreak(BlockIndex lastBlockBroke)
	{
		switch (GameData.ACTIVE_SEASON)
		{
			case SpecialEvent.NewYear:
			case SpecialEvent.Winter:
				{
					if (lastBlockBroke == BlockIndex.Snow)
					{
						// On success the item is awarded and recalculateDropChance rewrites
						// SNOWFLAKE_CHANCE_SNOWFLAKEPPS through ref, so later rolls use the new
						// chance.
						var roll = ResourceManager.rand.NextDouble();
						if (roll < GameData.SNOWFLAKE_CHANCE_SNOWFLAKEPPS)
						{
							AudioManager.Play(ResourceManager.AudioLabel.ChestItemSpecial);
							ResourceManager.imagePulse.showIndicator((Texture2D)Resources.Load("Textures/Items/Seasonal/snowflake"));
							GameData.AwardUnlockableSeasonalItem(SeasonalItem.Snowflake);
							GameData.recalculateDropChance(Struts.ItemType.SeasonalItem, 3, ref GameData.SNOWFLAKE_CHANCE_SNOWFLAKEPPS, GameData.BASE_SNOWFLAKE_CHANCE_SNOWFLAKEPPS);
						}
					}

					if (PickaxeController.ActivePickaxe == Pickaxe.Candy && lastBlockBroke == BlockIndex.WinterCandy)
					{
						Achievements.UnlockSpecial(Achievements.SpecialAchievementEvent.CandyPickaxeonCandyBlock);
					}

					break;
				}
			default:
				{
					break;
				}
		}
	}
	
	/// <summary>
	/// Shows the current season's popup without checking the seen flags that
	/// ShowUnseenSeasonalPopup uses; Lucky, Easter and None show nothing here.
	/// </summary>
	public static void CreateCurrentSeasonalPopup()
	{
		switch (GameData.ACTIVE_SEASON)
		{
			case SpecialEvent.Halloween:
				UIWelcomeToV33Modal.CreateWithoutDelay();
				break;
			case SpecialEvent.Harvest:
				UIVersion35Harvest2017.CreateWithoutDelay();
				break;
			case SpecialEvent.Winter:
				UIVersion37Winter2017.CreateWithoutDelay();
				break;
			case SpecialEvent.NewYear:
				UIVersion37Winter2017.CreateWithoutDelay();
				break;
			default:
				break;
		}
	}
}
