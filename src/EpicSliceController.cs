/*
 * Rolls the epic wheel reward as one chest. The inherited weights array picks it, so weights[i]
 * must line up with chests[i].
 */
using UnityEngine;

public class EpicSliceController : PieSliceAwardCategory
{
    public ChestSize[] chests;

    public override void RollReward()
    {
        int chestIndex = GetRandomWeightedIndex(this.weights);

        LastRolledReward = new PieSliceAward();
        LastRolledReward.chest = chests[chestIndex];
        LastRolledReward.awardType = PieSliceAward.PieSliceAwardType.Chest;
    }
}
