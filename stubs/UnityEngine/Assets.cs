// Stand-in for Unity's assets: Resources (a registry the layout fills), Texture/Texture2D (PNG/JPEG size, real PNG output; ReadPixels/Apply keep the pixels as they are, there is no renderer), AudioClip, Material, Shader, Font, Sprite, TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>>();

		static string Key(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject g && !g.isAsset) EngineHost.MakeAsset(g);
			if (asset != null && string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(Key(path));
			assets[Key(path)] = asset;
		}
		public static void RegisterFactory(string path, Func<Object> make) { factories[Key(path)] = make; assets.Remove(Key(path)); }
		internal static void ResetAll() { }

		static Object Get(string key)
		{
			if (assets.TryGetValue(key, out var a)) return a;
			if (!factories.TryGetValue(key, out var make)) return null;
			EngineHost.prefabDepth++;
			try { a = make(); } finally { EngineHost.prefabDepth--; }
			Register(key, a);
			return a;
		}
		public static Object Load(string path) { return Get(Key(path)); }
		public static Object Load(string path, Type systemTypeInstance) { var a = Load(path); return a != null && systemTypeInstance.IsInstanceOfType(a) ? a : null; }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string k = Key(path), prefix = k.Length == 0 ? "" : k + "/";
			var keys = new List<string>();
			foreach (var p in assets.Keys) if (p == k || p.StartsWith(prefix, StringComparison.Ordinal)) keys.Add(p);
			foreach (var p in factories.Keys) if ((p == k || p.StartsWith(prefix, StringComparison.Ordinal)) && !keys.Contains(p)) keys.Add(p);
			keys.Sort(Natural);
			var l = new List<Object>();
			foreach (var p in keys) { var a = Get(p); if (a != null && systemTypeInstance.IsInstanceOfType(a)) l.Add(a); }
			return l.ToArray();
		}
		static int Natural(string a, string b)
		{
			int i = 0, j = 0;
			while (i < a.Length && j < b.Length)
			{
				if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
				{
					int si = i, sj = j;
					while (i < a.Length && char.IsDigit(a[i])) i++;
					while (j < b.Length && char.IsDigit(b[j])) j++;
					int c = long.Parse(a.Substring(si, Math.Min(18, i - si))).CompareTo(long.Parse(b.Substring(sj, Math.Min(18, j - sj))));
					if (c != 0) return c;
				}
				else { int c = a[i].CompareTo(b[j]); if (c != 0) return c; i++; j++; }
			}
			return (a.Length - i).CompareTo(b.Length - j);
		}
		public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
		/// <summary>
		/// Returns an operation that is already done and unloads nothing, unlike Unity, which frees
		/// unreferenced assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { w = width; h = height; }

		public bool LoadImage(byte[] data)
		{
			int iw, ih;
			if (!ImageSize(data, out iw, out ih)) { w = h = 8; return false; }
			w = iw; h = ih;
			return true;
		}
		/// <summary>
		/// Writes a PNG of the texture's size in which every pixel is opaque black, whatever was
		/// loaded or read, whereas Unity encodes the texture's real pixels; a width or height below
		/// 1 is written as 1.
		/// </summary>
		public byte[] EncodeToPNG() { return Png.Encode(w, h); }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		internal static bool ImageSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return width > 0 && height > 0;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					int m = d[i + 1];
					if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF) { i += m == 0xFF ? 1 : 2; continue; }
					int len = (d[i + 2] << 8) | d[i + 3];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						height = (d[i + 5] << 8) | d[i + 6];
						width = (d[i + 7] << 8) | d[i + 8];
						return width > 0 && height > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	static class Png
	{
		static uint[] table;
		static uint Crc(byte[] b, int off, int len)
		{
			if (table == null)
			{
				var t = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
				table = t;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = off; i < off + len; i++) crc = table[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
		static void BE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			BE(s, (uint)data.Length);
			var buf = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
			Array.Copy(data, 0, buf, 4, data.Length);
			s.Write(buf, 0, buf.Length);
			BE(s, Crc(buf, 0, buf.Length));
		}
		internal static byte[] Encode(int w, int h)
		{
			w = Math.Max(w, 1); h = Math.Max(h, 1);
			var ms = new MemoryStream();
			ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var hdr = new MemoryStream();
			BE(hdr, (uint)w); BE(hdr, (uint)h);
			hdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(ms, "IHDR", hdr.ToArray());
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + w * 4];
				for (int x = 0; x < w; x++) row[4 + x * 4] = 255;
				for (int y = 0; y < h; y++)
				{
					z.Write(row, 0, row.Length);
				}
			}
			Chunk(ms, "IDAT", raw.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public int samples, channels = 1, frequency = 44100;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? lengthSamples / (float)frequency : 0 };
		}
	}

	public class Font : Object
	{
		public Material material;
		public int fontSize;
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			// Any name yields a shader, created on first request and cached per name, while Unity
			// returns null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
		public int renderQueue = 2000;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; if (shader != null) name = shader.name; }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; name = source.name; props = new Dictionary<string, object>(source.props); }
		public Texture mainTexture;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		T Get<T>(string key, T def) { return props.TryGetValue(key, out var v) && v is T t ? t : def; }
		public void SetColor(string n, Color c) { props["col" + n] = c; }
		public Color GetColor(string n) { return Get("col" + n, Color.white); }
		public void SetTextureOffset(string n, Vector2 o) { props["off" + n] = o; }
		public Vector2 GetTextureOffset(string n) { return Get("off" + n, Vector2.zero); }
	}
}
