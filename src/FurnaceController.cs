using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The furnace: a block with a recipe (BlockData.FurnaceRecipe) is made from its ingredients in
/// BlockData.FurnaceConvertDuration seconds (scaled by GameBalance.FurnaceTimerScalar). The
/// ingredients are spent at the start; at the end one block is added, two with the furnace duping
/// skill's chance. The conversion under way lives in GameData (furnaceBlock, furnaceEndTime; no end
/// time = idle), so it goes on across a pause or a restart, on the wall clock.
/// </summary>
public class FurnaceController : MonoBehaviour
{
    public static FurnaceController Instance { get; private set; }

    public static event Action FurnaceTimerTick;
    public static event Action FurnaceConversionDone;
    public static event Action<Sprite> FurnaceAnimationEvent;

    /// <summary>The furnace's working frames, sent to FurnaceAnimationEvent in turn.</summary>
    public Sprite[] animationFrames;
    public float animationFrameTime = 0.15f;

    private float m_tickTimer;
    private float m_frameTimer;
    private int m_frame;

    public static bool FurnaceActive
    {
        get { return GameData.furnaceEndTime != DateTime.MinValue; }
    }

    public static BlockIndex FurnaceBlock
    {
        get { return (BlockIndex)GameData.furnaceBlock; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Starts making a block: refused while the furnace works, or when the block has no recipe or
    /// an ingredient is short (nothing is spent then).
    /// </summary>
    public bool StartConversion(BlockIndex block)
    {
        BlockData data;
        if (FurnaceActive || !BlockLevelManager.BlockDataDict.TryGetValue(block, out data) || !data.HasRecipe)
        {
            return false;
        }

        List<FurnaceRecipeComponent> recipe = data.FurnaceRecipe;
        foreach (FurnaceRecipeComponent part in recipe)
        {
            if (GameData.activeBlockInventory[(int)part.block] < part.number)
            {
                return false;
            }
        }
        foreach (FurnaceRecipeComponent part in recipe)
        {
            GameData.AttemptToSpendCurrency(new ItemCost(part.block, part.number), "Furnace" + block);
        }

        GameData.furnaceBlock = (int)block;
        GameData.furnaceEndTime = UnbiasedTime.Instance.UtcNow().AddSeconds(data.FurnaceConvertDuration);
        m_tickTimer = 0f;
        FurnaceTimerTick?.Invoke();
        return true;
    }

    /// <summary>Stops the conversion under way and gives its ingredients back.</summary>
    public void CancelOps()
    {
        if (!FurnaceActive)
        {
            return;
        }

        BlockData data;
        if (BlockLevelManager.BlockDataDict.TryGetValue(FurnaceBlock, out data))
        {
            foreach (FurnaceRecipeComponent part in data.FurnaceRecipe)
            {
                GameData.AddBlockToInventory(part.block, part.number, false);
            }
        }
        GameData.furnaceEndTime = DateTime.MinValue;
        FurnaceTimerTick?.Invoke();
    }

    void Update()
    {
        if (!FurnaceActive)
        {
            return;
        }

        if (UnbiasedTime.Instance.UtcNow() >= GameData.furnaceEndTime)
        {
            FinishConversion();
            return;
        }

        m_tickTimer += Time.deltaTime;
        if (m_tickTimer >= 1f)
        {
            m_tickTimer -= 1f;
            FurnaceTimerTick?.Invoke();
        }

        if (animationFrames != null && animationFrames.Length > 0)
        {
            m_frameTimer += Time.deltaTime;
            if (m_frameTimer >= animationFrameTime)
            {
                m_frameTimer -= animationFrameTime;
                m_frame = (m_frame + 1) % animationFrames.Length;
                FurnaceAnimationEvent?.Invoke(animationFrames[m_frame]);
            }
        }
    }

    void FinishConversion()
    {
        BlockIndex block = FurnaceBlock;
        GameData.furnaceEndTime = DateTime.MinValue;

        int count = 1;
        float dupeChance = SkillController.SkillPercent(SkillType.FurnaceDupingChance);
        if (dupeChance > 0f && ResourceManager.RollForChance(dupeChance / 100d))
        {
            count = 2;
            RecordsController.IncrementRecord(Record.FurnaceDupes);
        }

        GameData.AddBlockToInventory(block, count);
        RecordsController.IncrementRecord(Record.FurnaceCrafts);
        FurnaceConversionDone?.Invoke();
    }
}
