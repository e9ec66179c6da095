using UnityEngine;
using System.Collections.Generic;

public static class EventController
{
	/// <summary>
	/// Seasons are known by these lowercase names.
	/// </summary>
	public static readonly List<string> SEASON_LIST = new List<string>() { SEASON_NONE, SEASON_HARVEST, SEASON_WINTER, SEASON_HALLOWEEN, SEASON_NEWYEAR, SEASON_LUCKY, SEASON_EASTER };

	public const string SEASON_NONE = "none";
	public const string SEASON_HARVEST = "harvest";
	public const string SEASON_WINTER = "winter";
	public const string SEASON_HALLOWEEN  ="halloween";
	public const string SEASON_NEWYEAR = "newyear";
	public const string SEASON_LUCKY = "lucky";
	public const string SEASON_EASTER = "easter";

	public static void Init(SpecialEvent eventToProcess)
	{
		// Clears the previous event's blocks and handler first, so switching events does not stack
		// spawns or subscribe twice.
		ResetEventBlocks();

		switch (eventToProcess)
		{
			case SpecialEvent.Lucky:
				{
					// Clover is added to every biome, while winter candy is added only to Snow.
					// ResetEventBlocks removes each from the same place.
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
					// Harvest and Halloween only hook the handler; CheckEventBlockBreak does
					// nothing for them.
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

		// Removing a handler that was never added is a no-op, so this is fine on the first Init.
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
						// The roll is in [0,1), so the chance acts as a probability.
						var roll = ResourceManager.rand.NextDouble();
						if (roll < GameData.SNOWFLAKE_CHANCE_SNOWFLAKEPPS)
						{
							AudioManager.Play(ResourceManager.AudioLabel.ChestItemSpecial);
							ResourceManager.imagePulse.showIndicator((Texture2D)Resources.Load("Textures/Items/Seasonal/snowflake"));
							GameData.AwardUnlockableSeasonalItem(SeasonalItem.Snowflake);
							// Recalculated only after a snowflake is awarded; the chance is
							// updated in place through ref.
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
			// New Year reuses the winter popup.
			case SpecialEvent.NewYear:
				UIVersion37Winter2017.CreateWithoutDelay();
				break;
			default:
				break;
		}
	}
}
