// Stand-in for I2 Localization (namespace I2.Loc): one language, its terms read from the TextAsset
// Resources/I2Languages (a JSON object term -> text). A term with no entry comes back as it is.
// Localize puts its term's text into the TextMeshPro or uGUI Text on its object, with the
// {[NAME]} parameters of the LocalizationParamsManager there filled in; as in a scene, a Localize sits
// on a text (one whose object holds none, such as a blank the scene handed a field, gets a TextMeshPro).
using System.Collections.Generic;
using Newtonsoft.Json;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		static Dictionary<string, string> s_Terms;

		static ScriptLocalization()
		{
			Engine.AfterReset += () => s_Terms = null;
		}

		public static string Get(string Term)
		{
			if (string.IsNullOrEmpty(Term)) return Term;
			if (s_Terms == null) s_Terms = LoadTerms();
			return s_Terms.TryGetValue(Term, out string text) && text != null ? text : Term;
		}

		static Dictionary<string, string> LoadTerms()
		{
			var asset = Resources.Load<TextAsset>("I2Languages");
			if (asset == null || string.IsNullOrWhiteSpace(asset.text)) return new Dictionary<string, string>();
			try
			{
				return JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text) ?? new Dictionary<string, string>();
			}
			catch (JsonException e)
			{
				Debug.LogError("I2Languages: " + e.Message);
				return new Dictionary<string, string>();
			}
		}
	}

	public class Localize : MonoBehaviour
	{
		string m_Term;

		public void SetTerm(string primary)
		{
			m_Term = primary;
			OnLocalize();
		}

		void Awake()
		{
			if (GetComponent<TMP_Text>() == null && GetComponent<Text>() == null) gameObject.AddComponent<TextMeshProUGUI>();
		}

		void OnEnable() => OnLocalize();

		internal void OnLocalize()
		{
			if (string.IsNullOrEmpty(m_Term)) return;
			string translation = ScriptLocalization.Get(m_Term);
			var parameters = GetComponent<LocalizationParamsManager>();
			if (parameters != null) translation = parameters.Apply(translation);

			var tmp = GetComponent<TMP_Text>();
			if (tmp != null) { tmp.text = translation; return; }
			var uiText = GetComponent<Text>();
			if (uiText != null) uiText.text = translation;
		}
	}

	public class LocalizationParamsManager : MonoBehaviour
	{
		readonly Dictionary<string, string> m_Params = new Dictionary<string, string>();

		public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
		{
			m_Params[ParamName] = ParamValue;
			if (!localize) return;
			var loc = GetComponent<Localize>();
			if (loc != null) loc.OnLocalize();
		}

		internal string Apply(string translation)
		{
			foreach (KeyValuePair<string, string> p in m_Params)
				translation = translation.Replace("{[" + p.Key + "]}", p.Value);
			return translation;
		}
	}
}
