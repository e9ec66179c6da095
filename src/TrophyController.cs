/// <summary>
/// After a boss win (its chest shown): the trophy progress the win made, in UIBossWinModal.
/// </summary>
public static class TrophyController
{
    public static void BossWinCompleted(BossData bData)
    {
        // The win is already counted: the progress goes from one win fewer to now.
        int kills = RecordsController.GetIntRecord(bData.BossRecord);
        UIBossWinModal.CreateModal(AccoladeController.GetTrophyData(kills - 1, kills));
    }
}
