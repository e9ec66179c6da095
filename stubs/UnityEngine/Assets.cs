// Stand-in for the Unity engine (UnityEngine): assets. Art, sound and fonts are blank placeholders
// (a texture's pixels are kept, so it can be encoded to PNG); materials keep their properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; protected set; } = 1;
		public virtual int height { get; protected set; } = 1;
	}

	public sealed class Texture2D : Texture
	{
		Color32[] m_Pixels;

		public Texture2D(int width, int height)
		{
			this.width = Math.Max(1, width);
			this.height = Math.Max(1, height);
			m_Pixels = new Color32[this.width * this.height];
		}

		internal Texture2D() : this(1, 1) { }

		// y runs from the bottom row, as in Unity.
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color;
		}

		/// <summary>
		/// Apply does nothing in this stub, since the pixels are kept in memory and encoded from
		/// there; in Unity it uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// The headless screen shows nothing, so what is read from it is black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = m_Pixels[y * width + x];
					raw.Write(new[] { c.r, c.g, c.b, c.a });
				}
			}
			var idat = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);

			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			WriteInt(header, width);
			WriteInt(header, height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", idat.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(Stream s, int v) => s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });

		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			byte[] typed = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
			data.CopyTo(typed, 4);
			s.Write(typed);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(s, (int)~crc);
		}
	}

	public sealed class RenderTexture : Texture { }

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
	}

	public sealed class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Material source)
		{
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.m_Props) m_Props[p.Key] = p.Value;
		}

		internal Material() { }

		T Get<T>(string key, T fallback) => m_Props.TryGetValue(key, out object v) ? (T)v : fallback;

		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureScale { get => Get("_MainTex_ST", Vector2.one); set => m_Props["_MainTex_ST"] = value; }

		public void SetColor(string propertyName, Color value) => m_Props[propertyName] = value;
		public void SetFloat(string propertyName, float value) => m_Props[propertyName] = value;
		public void SetTexture(string propertyName, Texture value) => m_Props[propertyName] = value;
		/// <summary>
		/// GetTexture is internal in this stub, so scripts cannot call it, unlike Unity, where
		/// Material.GetTexture is public.
		/// </summary>
		internal Texture GetTexture(string propertyName) => Get<Texture>(propertyName, null);
		public void SetTextureOffset(string propertyName, Vector2 value) => m_Props[propertyName + "_Offset"] = value;
	}

	public sealed class Font : Object { }

	public sealed class AudioClip : Object { }

	public sealed class AnimationClip : Object { }

	public sealed class Mesh : Object { }

	/// <summary>
	/// Display has none of Unity's members (such as Display.displays) in this stub.
	/// </summary>
	public sealed class Display { }

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public string text => Encoding.UTF8.GetString(m_Bytes);
	}
}
