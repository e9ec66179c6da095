/*
 * Holds the server's boss rotation, dated seasons plus a fallback list, filled in place from JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The server's boss rotation (GameData.bossQueueList), e.g.
/// {"BossSeason":[{"BossRotation":["Witch"],"startDate":1,"endDate":2}],"BossRotationDefault":["GORG"]}.
/// </summary>
[Serializable]
public class BossDataStructVO
{
    public List<BossSeasonDataVO> BossSeason = new List<BossSeasonDataVO>();
    public string[] BossRotationDefault = new string[0];

    public void DeserializeFromJSON(string json)
    {
        // Replace makes parsed lists take the place of the current ones instead of being appended
        // to them, so populating twice does not duplicate seasons.
        JsonConvert.PopulateObject(json, this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
    }
}
