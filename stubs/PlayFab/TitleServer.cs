// Stand-in for the PlayFab title's backend: an in-process server that keeps its players (linked
// identities and user data) in playfab_server.json in the data folder, runs the title's
// CloudScript functions and serves the title news from PlayFab/TitleNews.json beside the program.
// The title's game balance, when it has one, is playfab_title_balance.json in the data folder, and its
// title data (key to string value, none by default) playfab_title_data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;
using StandIn;
using UnityEngine;

namespace PlayFab
{
    internal static class TitleServer
    {
        // Kinds of identity a player can be found by.
        public const string CustomId = "CustomId";
        public const string AndroidDevice = "AndroidDevice";
        public const string Facebook = "Facebook";

        // The user data key CheckAndSave keeps the save under.
        public const string SaveDataKey = "SaveData";

        public class Player
        {
            public string PlayFabId;
            public Dictionary<string, string> Linked = new Dictionary<string, string>();
            public Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        public class Failure : Exception
        {
            public readonly PlayFabError Error;

            public Failure(PlayFabErrorCode code, string message, int httpCode = 400, string httpStatus = "BadRequest") : base(message)
            {
                Error = new PlayFabError { Error = code, ErrorMessage = message, HttpCode = httpCode, HttpStatus = httpStatus };
            }
        }

        static string StorePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playfab_server.json"); }
        }

        public static List<Player> Load()
        {
            if (!File.Exists(StorePath))
                return new List<Player>();
            return JsonConvert.DeserializeObject<List<Player>>(File.ReadAllText(StorePath));
        }

        public static void Save(List<Player> players)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(StorePath, JsonConvert.SerializeObject(players, Formatting.Indented));
        }

        public static Player Find(List<Player> players, string playFabId)
        {
            Player player = players.Find(p => p.PlayFabId == playFabId);
            if (player == null)
                throw new Failure(PlayFabErrorCode.InvalidSessionTicket, "The session's player is unknown to this server", 401, "Unauthorized");
            return player;
        }

        public static Player FindByIdentity(List<Player> players, string kind, string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
                throw new Failure(PlayFabErrorCode.InvalidParams, kind + " is empty");
            string linked;
            return players.Find(p => p.Linked.TryGetValue(kind, out linked) && linked == identifier);
        }

        /// <summary>
        /// A new player's id is 16 hex digits made from the identifier the account is created with.
        /// </summary>
        public static Player Create(List<Player> players, string kind, string identifier)
        {
            string id = MakeId(identifier);
            for (int n = 1; players.Exists(p => p.PlayFabId == id); n++)
                id = MakeId(identifier + n);
            var player = new Player { PlayFabId = id };
            player.Linked[kind] = identifier;
            players.Add(player);
            return player;
        }

        static string MakeId(string seed)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(seed)), 0, 8);
        }

        public static ExecuteCloudScriptResult RunCloudScript(string playFabId, string functionName, object functionParameter)
        {
            var args = functionParameter == null ? new JObject() : JObject.FromObject(functionParameter);
            var result = new ExecuteCloudScriptResult();
            switch (functionName)
            {
                case "UnixCheck":
                    result.FunctionResult = new JsonObject { { "unixtime", (long)(Engine.UtcNow - DateTime.UnixEpoch).TotalSeconds } };
                    break;
                case "RetrieveGameBalance":
                    // The title's balance (playfab_title_balance.json in the data folder, none by
                    // default) is sent when its version differs from the client's (another major,
                    // or a newer minor); otherwise there is nothing newer to send.
                    result.FunctionResult = NewerGameBalance((string)args["GBVer"], (int?)args["GBMinorVer"] ?? 0);
                    break;
                case "CheckAndSave":
                    // The save is kept unless the server holds one with more progress (more total
                    // picks) and the client does not force it; that one is sent back instead.
                    var players = Load();
                    var player = Find(players, playFabId);
                    string incoming = (string)args["mSaveData"], held;
                    var answer = new JsonObject();
                    if (!((bool?)args["mForceSave"] ?? false) && player.Data.TryGetValue(SaveDataKey, out held) && TotalPicks(held) > TotalPicks(incoming))
                    {
                        answer["resultMessage"] = "not_saved";
                        answer["conflictSave"] = held;
                    }
                    else
                    {
                        player.Data[SaveDataKey] = incoming;
                        Save(players);
                        answer["resultMessage"] = "saved";
                    }
                    string customId;
                    if (player.Linked.TryGetValue(CustomId, out customId))
                        answer["custom_id"] = customId;
                    result.FunctionResult = answer;
                    break;
                default:
                    result.Error = new ScriptExecutionError { Message = "No CloudScript function named " + functionName };
                    break;
            }
            return result;
        }

        static double TotalPicks(string saveJson)
        {
            return (double?)JObject.Parse(saveJson)["totalPicks"] ?? 0d;
        }

        static JsonObject NewerGameBalance(string clientVersion, int clientMinor)
        {
            string path = Path.Combine(Application.persistentDataPath, "playfab_title_balance.json");
            if (!File.Exists(path))
                return null;
            var balance = JsonConvert.DeserializeObject<JsonObject>(File.ReadAllText(path));
            object version, minor;
            balance.TryGetValue("GameBalanceVersionString", out version);
            balance.TryGetValue("GameBalanceMinorVersionNumber", out minor);
            bool newer = Convert.ToString(version) != clientVersion || Convert.ToInt32(minor ?? 0) > clientMinor;
            return newer ? balance : null;
        }

        /// <summary>
        /// The title data's values for the keys asked (all of them when none are named).
        /// </summary>
        public static Dictionary<string, string> TitleData(List<string> keys)
        {
            string path = Path.Combine(Application.persistentDataPath, "playfab_title_data.json");
            var data = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            if (keys == null || keys.Count == 0)
                return data;
            var asked = new Dictionary<string, string>();
            foreach (string key in keys)
            {
                string value;
                if (data.TryGetValue(key, out value))
                    asked[key] = value;
            }
            return asked;
        }

        public static List<TitleNewsItem> TitleNews()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "PlayFab", "TitleNews.json");
            return JsonConvert.DeserializeObject<List<TitleNewsItem>>(File.ReadAllText(path));
        }
    }
}
