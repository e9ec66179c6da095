using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The save's format, in its plainest form: UTF-8 JSON of GameData's saved fields (every public
/// static field not marked [NonSerialized], obscured numbers as plain numbers), with the save's
/// total picks and time beside them so a save's progress and age can be read before it is applied.
/// The local save file, the cloud saved game and the PlayFab copy all hold this.
/// </summary>
public class EncryptPrefs
{
    public double totalPicks;
    public DateTime saveTime;
    public JObject gameData;

    /// <summary>
    /// A snapshot of the current state, the scene controllers' included.
    /// </summary>
    public static EncryptPrefs CreateFromGameData()
    {
        SaveSystem.CollectControllerState();
        SaveSystem.UpdatePlayTime();
        EncryptPrefs prefs = new EncryptPrefs
        {
            totalPicks = GameData.totalPicks,
            saveTime = UnbiasedTime.Instance.UtcNow(),
            gameData = new JObject()
        };
        foreach (FieldInfo field in SavedFields())
        {
            object value = field.GetValue(null);
            if (value is ObscuredInt)
            {
                value = (int)(ObscuredInt)value;
            }
            prefs.gameData[field.Name] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }
        return prefs;
    }

    /// <summary>
    /// Null when the bytes are not a save.
    /// </summary>
    public static EncryptPrefs CreateFromBytes(byte[] bytes)
    {
        if (bytes == null || bytes.Length == 0)
        {
            return null;
        }
        return CreateFromJson(Encoding.UTF8.GetString(bytes));
    }

    public static EncryptPrefs CreateFromJson(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        try
        {
            EncryptPrefs prefs = JsonConvert.DeserializeObject<EncryptPrefs>(json);
            return prefs != null && prefs.gameData != null ? prefs : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public static byte[] GetSaveFileInBytes()
    {
        return Encoding.UTF8.GetBytes(PrepareSaveDataForPF());
    }

    public static string PrepareSaveDataForPF()
    {
        return JsonConvert.SerializeObject(CreateFromGameData());
    }

    public static TimeSpan GetTotalPlayTime()
    {
        SaveSystem.UpdatePlayTime();
        return TimeSpan.FromSeconds(GameData.totalPlayTimeSeconds);
    }

    /// <summary>
    /// Sets GameData's saved fields from this save; a field the save does not hold (an older save)
    /// keeps its current value.
    /// </summary>
    public void ApplyToGameData()
    {
        foreach (FieldInfo field in SavedFields())
        {
            JToken token;
            if (!gameData.TryGetValue(field.Name, out token))
            {
                continue;
            }
            if (field.FieldType == typeof(ObscuredInt))
            {
                field.SetValue(null, (ObscuredInt)token.ToObject<int>());
            }
            else
            {
                field.SetValue(null, token.ToObject(field.FieldType));
            }
        }
    }

    private static IEnumerable<FieldInfo> SavedFields()
    {
        foreach (FieldInfo field in typeof(GameData).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            if (!field.IsLiteral && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                yield return field;
            }
        }
    }
}
