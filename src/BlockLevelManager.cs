using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The block being mined. Each pick hit (GameData.TouchPickEvent/SwingPickEvent) takes its block
/// damage off the block's health; at zero the block goes to the inventory, OnBlockBreak and
/// BlockChange fire and the next block comes: the next one queued on the block stack, else one
/// rolled by weight (and luck) from the current biome's blocks. The biome block tables live in
/// GameBalance.gameBalance.BiomeDef, which the static Add/Remove helpers edit in place; block data
/// (icons, rarity, recipes) comes from the BlockData assets under Resources.
/// </summary>
public class BlockLevelManager : MonoBehaviour
{
	public static BlockLevelManager Instance;

	private const string BlockDataPath = "ScriptableObjects/BlockData/";
	private const string BlockResourcePath = "ScriptableObjects/BlockResources/";
	private const string DefaultBlockResource = "Default";

	public event Action BlockChange;
	public event Action<BlockIndex> OnBlockBreak;

	public double CurrentBlockHealth { get; private set; }
	public double CurrentBlockMaxHealth { get; private set; }
	public Block CurrentBlock { get { return m_activeBiome != null ? m_activeBiome.currentBlock : null; } }

	private Biome m_activeBiome;
	private bool m_killFeedTracking;
	private Dictionary<BlockIndex, int> m_killFeedBlocks = new Dictionary<BlockIndex, int>();

	private static Dictionary<BlockIndex, BlockData> m_blockDataDict;
	private static Dictionary<BlockIndex, BlockScriptableObject> m_blockResources = new Dictionary<BlockIndex, BlockScriptableObject>();
	/// <summary>
	/// Blocks queued to come next, in order, before any rolled block.
	/// </summary>
	private static List<BlockIndex> m_blockStack = new List<BlockIndex>();

	#region Block data
	/// <summary>
	/// Every block's data asset, loaded once from Resources/ScriptableObjects/BlockData/&lt;block&gt;.
	/// </summary>
	public static Dictionary<BlockIndex, BlockData> BlockDataDict
	{
		get
		{
			if (m_blockDataDict == null)
			{
				Dictionary<BlockIndex, BlockData> dict = new Dictionary<BlockIndex, BlockData>();
				foreach (BlockIndex index in Enum.GetValues(typeof(BlockIndex)))
				{
					BlockData data = Resources.Load<BlockData>(BlockDataPath + index);
					if (data != null)
					{
						dict[index] = data;
					}
					else
					{
						Debug.LogError("BlockLevelManager: no BlockData for " + index);
					}
				}
				m_blockDataDict = dict;
			}
			return m_blockDataDict;
		}
	}

	public static bool IsBlockRare(BlockIndex block)
	{
		BlockData data;
		return BlockDataDict.TryGetValue(block, out data) && data.isRareBlock;
	}

	/// <summary>
	/// The block's sounds and materials; blocks without an asset of their own share the default.
	/// </summary>
	public BlockScriptableObject GetBlockResource(BlockIndex block)
	{
		BlockScriptableObject resource;
		if (!m_blockResources.TryGetValue(block, out resource) || resource == null)
		{
			resource = Resources.Load<BlockScriptableObject>(BlockResourcePath + block) ??
			           Resources.Load<BlockScriptableObject>(BlockResourcePath + DefaultBlockResource);
			m_blockResources[block] = resource;
		}
		return resource;
	}
	#endregion

	#region Biome block tables
	/// <summary>
	/// The blocks of a biome's table that can come (weight above 0).
	/// </summary>
	public static List<Block> GetBlocksForBiome(Biomes biome)
	{
		List<Block> blocks = new List<Block>();
		Dictionary<BlockIndex, Block> table;
		if (GameBalance.gameBalance.BiomeDef.TryGetValue(biome, out table))
		{
			foreach (Block block in table.Values)
			{
				if (block != null && block.BlockBaseWeight > 0)
					blocks.Add(block);
			}
		}
		return blocks;
	}

	/// <summary>
	/// Every block that can come in some biome, each once.
	/// </summary>
	public static List<BlockIndex> GetValidBlocksThatCanAppearInABiome()
	{
		List<BlockIndex> blocks = new List<BlockIndex>();
		foreach (Biomes biome in GameBalance.gameBalance.BiomeDef.Keys)
		{
			foreach (Block block in GetBlocksForBiome(biome))
			{
				if (!blocks.Contains(block.BlockType))
					blocks.Add(block.BlockType);
			}
		}
		return blocks;
	}

	public static void AddBlockToBiome(Biomes biome, Block block)
	{
		if (block == null)
			return;
		Dictionary<BlockIndex, Block> table;
		if (!GameBalance.gameBalance.BiomeDef.TryGetValue(biome, out table))
		{
			table = new Dictionary<BlockIndex, Block>();
			GameBalance.gameBalance.BiomeDef.Add(biome, table);
		}
		table[block.BlockType] = block;
		RefreshBiomeBlocks(biome);
	}

	/// <summary>
	/// Adds a block that comes in the given share of the biome's blocks (0.1: about one block in
	/// eleven), with the biome's mean block health.
	/// </summary>
	public static void AddBlockToBiome(Biomes biome, BlockIndex block, float share)
	{
		double weightSum = 0, healthSum = 0;
		foreach (Block b in GetBlocksForBiome(biome))
		{
			if (b.BlockType == block)
				continue;
			weightSum += b.BlockBaseWeight;
			healthSum += (double)b.BlockBaseWeight * b.BlockBaseHealth;
		}
		AddBlockToBiome(biome, new Block
		{
			BlockType = block,
			BlockBaseWeight = Math.Max(1, (int)Math.Round(weightSum * share)),
			BlockBaseLuckWeight = 0,
			BlockBaseHealth = weightSum > 0 ? Math.Max(1, (int)Math.Round(healthSum / weightSum)) : 1
		});
	}

	public static void AddBlockToAllBiomes(BlockIndex block, float share)
	{
		foreach (Biomes biome in new List<Biomes>(GameBalance.gameBalance.BiomeDef.Keys))
		{
			AddBlockToBiome(biome, block, share);
		}
	}

	public static void RemoveBlockFromBiome(Biomes biome, BlockIndex block)
	{
		Dictionary<BlockIndex, Block> table;
		if (GameBalance.gameBalance.BiomeDef.TryGetValue(biome, out table) && table.Remove(block))
		{
			RefreshBiomeBlocks(biome);
		}
	}

	/// <summary>
	/// A change to the table of the biome on screen takes effect at once.
	/// </summary>
	private static void RefreshBiomeBlocks(Biomes biome)
	{
		if (BiomeController.CurrentBiome != null && BiomeController.CurrentBiome.biomeLocation == biome)
		{
			BiomeController.CurrentBiome.InitBlockData();
		}
	}
	#endregion

	#region Block stack
	public static void AddBlocksToStack(BlockIndex block, int count)
	{
		for (int i = 0; i < count; i++)
		{
			m_blockStack.Add(block);
		}
	}

	/// <summary>
	/// Empties the queue of coming blocks; with resetCurrentBlock the block on screen is rolled
	/// anew from the biome too (a queued block may not belong to it).
	/// </summary>
	public static void ClearBlockStack(bool resetCurrentBlock = false)
	{
		m_blockStack.Clear();
		if (resetCurrentBlock && Instance != null && Instance.m_activeBiome != null)
		{
			Instance.m_activeBiome.currentBlock = Instance.RollBlock(Instance.m_activeBiome);
			Instance.resetCrack();
		}
	}
	#endregion

	#region Health
	/// <summary>
	/// A block's hit points: its base health, times one more for each prestige level.
	/// </summary>
	public static double ScaledBlockHealth(Block block)
	{
		return Math.Max(1d, block.BlockBaseHealth) * (1 + PrestigeController.Level);
	}
	#endregion

	void Awake()
	{
		Instance = this;
		// A new scene starts a new run: nothing queued, no stat modifier left from the last one.
		m_blockStack.Clear();
		StatController.ClearAll();
		GameData.TouchPickEvent += OnPickHit;
		GameData.SwingPickEvent += OnPickHit;
		SaveSystem.LoadCompletedEvent += OnLoadCompleted;
	}

	void Start()
	{
		EnsureActiveLevel();
	}

	void OnDestroy()
	{
		GameData.TouchPickEvent -= OnPickHit;
		GameData.SwingPickEvent -= OnPickHit;
		SaveSystem.LoadCompletedEvent -= OnLoadCompleted;
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// The loaded game's biome brings its block.
	/// </summary>
	private void OnLoadCompleted()
	{
		EnsureActiveLevel();
	}

	private void OnPickHit(double pickGain, string pickGainStr, bool critical, double blockDamage)
	{
		BlockLevelHit(blockDamage);
	}

	/// <summary>
	/// Makes the biome's block the one being mined, at full health.
	/// </summary>
	public void setActiveLevel(Biome biome)
	{
		m_activeBiome = biome;
		if (biome == null)
			return;
		if (biome.currentBlocks == null || biome.currentBlocks.Count == 0)
			biome.InitBlockData();
		if (biome.currentBlock == null)
			biome.currentBlock = RollBlock(biome);
		resetCrack();
	}

	/// <summary>
	/// The block on screen back to full, uncracked health.
	/// </summary>
	public void resetCrack()
	{
		Block block = CurrentBlock;
		CurrentBlockMaxHealth = block != null ? ScaledBlockHealth(block) : 1d;
		CurrentBlockHealth = CurrentBlockMaxHealth;
	}

	/// <summary>
	/// Hits the block for the damage; a negative damage breaks it outright, and so does every hit
	/// while a pickaxe power with instant block break runs. withEffects plays the dig sound and
	/// the break effects.
	/// </summary>
	public void BlockLevelHit(double damage, bool withEffects = true)
	{
		if (!EnsureActiveLevel())
			return;

		if (damage < 0 || double.IsInfinity(damage) || PickaxePowerController.IsInstantBlockBreak)
		{
			CurrentBlockHealth = 0;
		}
		else
		{
			CurrentBlockHealth -= damage;
		}

		if (CurrentBlockHealth <= 0)
		{
			BreakBlock(withEffects);
			return;
		}

		if (withEffects)
		{
			BlockScriptableObject resource = GetBlockResource(CurrentBlock.BlockType);
			if (resource != null)
				AudioManager.Play(resource.GetRandomDigAudio());
		}
	}

	private void BreakBlock(bool withEffects)
	{
		BlockIndex broken = CurrentBlock.BlockType;
		// One block, plus the blocks the stat modifiers add (enchantments, powers).
		int count = 1 + Math.Max(0, (int)StatController.CalculatedStats[Stat.BlockAdder]);

		if (withEffects)
		{
			BlockScriptableObject resource = GetBlockResource(broken);
			if (resource != null)
				AudioManager.Play(resource.GetRandomBreakAudio());
		}

		if (m_killFeedTracking)
		{
			int tracked;
			m_killFeedBlocks.TryGetValue(broken, out tracked);
			m_killFeedBlocks[broken] = tracked + count;
			GameData.AddBlockToInventory(broken, count, false);
		}
		else
		{
			GameData.AddBlockToInventory(broken, count);
		}
		RecordsController.IncrementRecord(Record.LifetimeBlocksBroken);

		// The next block is in place before the listeners run, so they see the new block.
		m_activeBiome.currentBlock = NextBlock(m_activeBiome);
		resetCrack();

		OnBlockBreak?.Invoke(broken);
		BlockChange?.Invoke();
	}

	/// <summary>
	/// The first queued block, else a block rolled from the biome.
	/// </summary>
	private Block NextBlock(Biome biome)
	{
		while (m_blockStack.Count > 0)
		{
			BlockIndex queued = m_blockStack[0];
			m_blockStack.RemoveAt(0);
			Block block = FindBlock(biome, queued);
			if (block != null)
				return block;
		}
		return RollBlock(biome);
	}

	/// <summary>
	/// The biome's own entry for the block, else the first biome table that has it.
	/// </summary>
	private static Block FindBlock(Biome biome, BlockIndex index)
	{
		Block found = biome.currentBlocks.Find(b => b.BlockType == index);
		if (found != null)
			return found;
		foreach (Dictionary<BlockIndex, Block> table in GameBalance.gameBalance.BiomeDef.Values)
		{
			if (table.TryGetValue(index, out found) && found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// A weighted roll over the biome's blocks; luck adds each block's luck weight, so rarer
	/// blocks come more often.
	/// </summary>
	private Block RollBlock(Biome biome)
	{
		if (biome.currentBlocks == null || biome.currentBlocks.Count == 0)
			biome.InitBlockData();
		List<Block> blocks = biome.currentBlocks;
		if (blocks.Count == 0)
			return null;

		double luck = Damage.CurrentLuck;
		double total = 0;
		foreach (Block block in blocks)
			total += block.GetWeight(luck);

		double roll = ResourceManager.rand.NextDouble() * total;
		foreach (Block block in blocks)
		{
			roll -= block.GetWeight(luck);
			if (roll < 0)
				return block;
		}
		return blocks[blocks.Count - 1];
	}

	private bool EnsureActiveLevel()
	{
		if (m_activeBiome != BiomeController.CurrentBiome && BiomeController.CurrentBiome != null)
		{
			setActiveLevel(BiomeController.CurrentBiome);
		}
		return m_activeBiome != null && CurrentBlock != null;
	}

	#region Kill feed
	/// <summary>
	/// From here until StopBlockKillFeedTracking the blocks broken are counted instead of popped
	/// one by one, then shown in the kill feed.
	/// </summary>
	public void StartBlockKillFeedTracking()
	{
		m_killFeedTracking = true;
		m_killFeedBlocks.Clear();
	}

	public void StopBlockKillFeedTracking()
	{
		m_killFeedTracking = false;
		foreach (KeyValuePair<BlockIndex, int> kvp in m_killFeedBlocks)
		{
			if (ResourceManager.inventoryPop != null)
				ResourceManager.inventoryPop.TweenKillFeedPopCanvas(kvp.Key, kvp.Value);
		}
		m_killFeedBlocks.Clear();
	}
	#endregion
}
