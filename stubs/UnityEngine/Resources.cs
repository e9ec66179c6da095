// Stand-in for the Unity engine (UnityEngine): Resources.Load. Prefabs are those the host registers
// (else a blank object); ScriptableObjects and TextAssets are read from the Resources folder copied
// next to the program (<path>.asset.json, <path>.txt/.json/.bytes); art, sound and fonts are blank
// placeholders named after the path's last part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, List<Object>> s_Loaded = new Dictionary<string, List<Object>>();

		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		// An untyped load of art gives the main asset (a texture, not a sprite loaded from the same path).
		public static Object Load(string path) => Load(path, GuessType(path) == typeof(GameObject) ? typeof(Object) : GuessType(path));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!s_Loaded.TryGetValue(path, out List<Object> loaded)) s_Loaded[path] = loaded = new List<Object>();
			Object found = loaded.Find(o => o && systemTypeInstance.IsInstanceOfType(o)) ?? Find(path, systemTypeInstance);
			if (found != null && !loaded.Contains(found)) loaded.Add(found);
			return found;
		}

		static Object Find(string path, Type type)
		{
			if (s_Prefabs.TryGetValue(path, out GameObject prefab) && prefab && type.IsInstanceOfType(prefab)) return prefab;
			string file = Path.Combine(Root, path);
			if (File.Exists(file + ".asset.json")) return LoadScriptableObject(file + ".asset.json", path, type);
			// Only .txt, .json and .bytes files become a TextAsset in this stub, whereas Unity
			// also imports other text extensions, such as .xml, .csv and .html, as TextAssets.
			foreach (string ext in new[] { ".txt", ".json", ".bytes" })
				if (File.Exists(file + ext) && type.IsAssignableFrom(typeof(TextAsset)))
					return new TextAsset(File.ReadAllBytes(file + ext)) { name = LastPart(path) };
			if (type == typeof(Object)) type = GuessType(path);
			// A GameObject requested from a path with no registered prefab still comes back as a
			// new blank object here, unlike Unity, which returns null when no asset is found at
			// the path.
			if (type == typeof(GameObject))
			{
				var blank = new GameObject(LastPart(path));
				World.MarkAsset(blank);
				return blank;
			}
			// Texture, sprite, audio, material and font requests get a new blank placeholder even
			// when no such file exists, while Unity returns null for a missing asset.
			return IsPlaceholderType(type) ? Placeholder(LastPart(path), type) : null;
		}

		// An untyped load takes the kind of asset its folder holds.
		static Type GuessType(string path)
		{
			string top = path.Split('/')[0];
			return top == "Textures" ? typeof(Texture2D) : top == "Audio" ? typeof(AudioClip) : top == "Fonts" ? typeof(Font) : typeof(GameObject);
		}

		static string LastPart(string path) => path.Substring(path.LastIndexOf('/') + 1);

		internal static bool IsPlaceholderType(Type t) =>
			t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(Font);

		internal static Object Placeholder(string name, Type t)
		{
			if (t == typeof(Texture)) t = typeof(Texture2D);
			var asset = (Object)Activator.CreateInstance(t, true);
			asset.name = name;
			if (asset is Sprite sprite) sprite.texture = new Texture2D { name = name };
			return asset;
		}

		static Object LoadScriptableObject(string file, string path, Type wanted)
		{
			JObject json = JObject.Parse(File.ReadAllText(file));
			string script = (string)json["m_Script"];
			Type type = AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
				.FirstOrDefault(t => (t.Name == script || t.FullName == script) && typeof(ScriptableObject).IsAssignableFrom(t));
			if (type == null || !wanted.IsAssignableFrom(type))
			{
				Debug.LogError($"Resources.Load(\"{path}\"): no ScriptableObject type '{script}'.");
				return null;
			}
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			using (JsonReader reader = json.CreateReader())
				JsonSerializer.Create(UnitySerializer.Settings).Populate(reader, so);
			so.name = LastPart(path);
			World.SendAssetMessages(so);
			return so;
		}

		internal static void Reset()
		{
			s_Prefabs.Clear();
			s_Loaded.Clear();
		}
	}

	// Reads JSON as Unity deserializes an asset: only serialized fields (public or [SerializeField],
	// not [NonSerialized]), never properties; a reference to another asset is its Resources path.
	internal static class UnitySerializer
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new Resolver(),
			Converters = { new AssetReferenceConverter() },
		};

		class Resolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
				objectType.Assembly == typeof(object).Assembly ? base.GetSerializableMembers(objectType)
					: FieldRules.SerializedFields(objectType).Cast<MemberInfo>().ToList();

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				if (member is FieldInfo && member.DeclaringType.Assembly != typeof(object).Assembly)
				{
					p.Readable = p.Writable = true;
					p.Ignored = false;
				}
				return p;
			}
		}

		class AssetReferenceConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
				reader.TokenType == JsonToken.String ? Resources.Load((string)reader.Value, objectType) : null;

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((Object)value).name);
		}
	}
}
