// Stand-in for the studio's web API (https://api.studio.example): an in-process server reached
// through UnityWebRequest. Requests must carry the X-FENTETIX-TIME header (unix time within five
// minutes of the clock) and X-FENTETIX-AUTHENTICATION (SHA-256 hex of that time followed by the
// player guid). Redemptions answer from the code table StudioApi/Codes.json beside the program;
// each player may redeem a code once (kept in studio_api.json in the data folder). Receipt
// validation answers "verified" only for a purchase the billing stand-in recorded as paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Soomla.Store;
using UnityEngine;

namespace StandIn
{
	public static class StudioApi
	{
		public const string Host = "https://api.studio.example";

		const string HeaderTime = "X-FENTETIX-TIME";
		const string HeaderAuth = "X-FENTETIX-AUTHENTICATION";
		const string HeaderError = "X-FENTETIX-ERROR";
		const long MaxClockSkew = 300;

		class CodeEntry
		{
			public string code;
			public string item;
			public int quantity = 1;
		}

		static string CodeTableFile => Path.Combine(AppContext.BaseDirectory, "StudioApi", "Codes.json");
		static string StateFile => Path.Combine(Application.persistentDataPath, "studio_api.json");

		static long Now => (long)(Engine.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

		internal static WebAnswer Handle(string method, string pathAndQuery, IDictionary<string, string> headers, byte[] body)
		{
			string path = pathAndQuery;
			var query = new Dictionary<string, string>();
			int q = pathAndQuery.IndexOf('?');
			if (q >= 0)
			{
				path = pathAndQuery.Substring(0, q);
				query = ParseForm(pathAndQuery.Substring(q + 1));
			}
			var form = body != null ? ParseForm(Encoding.UTF8.GetString(body)) : new Dictionary<string, string>();

			WebAnswer answer;
			if (path == "/api/redemptions/" && method == "GET")
				answer = Authorized(headers, Get(query, "player_guid")) ?? Redeem(Get(query, "player_guid"), Get(query, "code"));
			else if (path == "/api/iap_validation/" && method == "POST")
				answer = Authorized(headers, Get(form, "player_guid")) ?? ValidateReceipt(Get(form, "product_id"), Get(form, "purchase_id"));
			else
				answer = Error(404, "not_found");
			answer.Headers[HeaderTime] = Now.ToString();
			return answer;
		}

		static WebAnswer Authorized(IDictionary<string, string> headers, string playerGuid)
		{
			if (!headers.TryGetValue(HeaderTime, out string time) || !long.TryParse(time, out long t) || Math.Abs(Now - t) > MaxClockSkew)
				return Error(401, "bad_time");
			if (!headers.TryGetValue(HeaderAuth, out string auth) || auth != Sha256Hex(time + playerGuid))
				return Error(401, "bad_authentication");
			return null;
		}

		static WebAnswer Redeem(string playerGuid, string code)
		{
			if (string.IsNullOrEmpty(code))
				return Error(400, "missing_code");
			var table = JsonConvert.DeserializeObject<List<CodeEntry>>(File.ReadAllText(CodeTableFile));
			CodeEntry entry = table.FirstOrDefault(e => string.Equals(e.code, code.Trim(), StringComparison.OrdinalIgnoreCase));
			if (entry == null)
				return Error(404, "invalid_code");

			JObject state = File.Exists(StateFile) ? JObject.Parse(File.ReadAllText(StateFile)) : new JObject();
			JObject redeemed = (JObject)(state["redeemed"] ?? (state["redeemed"] = new JObject()));
			JArray mine = (JArray)(redeemed[playerGuid ?? ""] ?? (redeemed[playerGuid ?? ""] = new JArray()));
			if (mine.Any(c => (string)c == entry.code))
				return Error(409, "already_redeemed");
			mine.Add(entry.code);
			File.WriteAllText(StateFile, state.ToString());

			return new WebAnswer(200, new JObject { ["code"] = entry.code, ["item"] = entry.item, ["quantity"] = entry.quantity }.ToString(Formatting.None));
		}

		// Verified only when the billing stand-in's record holds this purchase as paid.
		static WebAnswer ValidateReceipt(string productId, string purchaseId)
		{
			bool paid = StoreInventory.Purchases.Any(p => p.Paid && p.ItemId == productId && p.PurchaseId == purchaseId);
			string status = paid ? "verified" : "failed";
			return new WebAnswer(200, new JObject { ["purchase_status"] = status, ["product_id"] = productId }.ToString(Formatting.None));
		}

		static WebAnswer Error(long code, string error)
		{
			var answer = new WebAnswer(code, new JObject { ["error"] = error }.ToString(Formatting.None));
			answer.Headers[HeaderError] = error;
			return answer;
		}

		static string Get(Dictionary<string, string> values, string key) => values.TryGetValue(key, out string v) ? v : null;

		static Dictionary<string, string> ParseForm(string text)
		{
			var values = new Dictionary<string, string>();
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
				values[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			}
			return values;
		}

		static string Sha256Hex(string text)
		{
			using (SHA256 sha = SHA256.Create())
				return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
		}
	}
}
