// Stand-in for the engine's (UnityEngine) WWW downloads, AssetBundle and Caching (not the real
// engine). There is no network: a `file://` URL reads the file; any other URL is answered at once
// as a plain asset server would: a blank texture, a blank bundle, empty text and no error. The
// request is complete when the constructor returns (isDone true); a coroutine that yields it
// resumes on the next frame.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		byte[] data = new byte[0];
		Texture2D tex;
		AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url ?? "";
			if (this.url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = LocalPath(this.url);
				try { data = File.ReadAllBytes(path); }
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
				{
					error = "Couldn't open file " + path;
				}
			}
		}

		// "file:///C:/a" is C:/a on Windows; elsewhere "file:////a" and "file:///a" are /a.
		static string LocalPath(string url)
		{
			string p = Uri.UnescapeDataString(url.Substring(7));
			while (p.StartsWith("//")) p = p.Substring(1);
			if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
			return p;
		}

		public string url { get; }
		public string error { get; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

		internal override bool IsDone { get { return true; } }

		// A PNG file gives its width and height; anything else a blank 64 x 64 texture.
		public Texture2D texture
		{
			get
			{
				if (tex != null) return tex;
				bool png = data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
				tex = png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D();
				tex.name = Path.GetFileNameWithoutExtension(url);
				return tex;
			}
		}

		int BigEndian(int at) { return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3]; }

		public AssetBundle assetBundle
		{
			get { return bundle ?? (bundle = error == null ? new AssetBundle { name = Path.GetFileNameWithoutExtension(url) } : null); }
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public void Dispose() { }
	}

	// A blank bundle: Load gives what Resources.Load gives for the name (a blank placeholder).
	public class AssetBundle : Object
	{
		public Object Load(string name) { return Resources.Load(name); }

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	// Nothing is ever cached.
	public static class Caching
	{
		public static bool IsVersionCached(string url, int version) { return false; }

		public static bool CleanCache() { return true; }
	}
}
