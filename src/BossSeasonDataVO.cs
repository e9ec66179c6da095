using System;

/// <summary>
/// One boss season of the server's rotation data: the boss names in order, live from startDate
/// (unix seconds, included) to endDate (excluded).
/// </summary>
[Serializable]
public class BossSeasonDataVO
{
    public string[] BossRotation = new string[0];
    public long startDate;
    public long endDate;
}
