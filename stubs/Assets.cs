// Stand-in for Unity's loading and storage: Resources, WWW, AssetBundle and PlayerPrefs, on plain
// files. Unity's bundle format can't be read here, so a bundle is a text file (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The file with that path, whatever its extension, under Resources/ beside the program.</summary>
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string fileName = Path.GetFileName(path);
			if (!Directory.Exists(dir) || !Directory.GetFiles(dir).Any(f => Path.GetFileNameWithoutExtension(f) == fileName))
				return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = fileName;
			return asset;
		}
	}

	/// <summary>Reads file:///path and jar:file://archive!/entry, at once.</summary>
	public class WWW
	{
		public readonly bool isDone = true;
		public readonly byte[] bytes = new byte[0];
		public readonly string error;
		AssetBundle bundle;

		public WWW(string url)
		{
			try
			{
				bytes = Read(url);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && error == null)
					bundle = new AssetBundle(bytes);
				return bundle;
			}
		}

		static byte[] Read(string url)
		{
			if (url.StartsWith("file://"))
				return File.ReadAllBytes(url.Substring("file://".Length));
			if (!url.StartsWith("jar:file://") || !url.Contains("!/"))
				throw new NotSupportedException("only file:// and jar:file:// urls can be read: " + url);
			string[] parts = url.Substring("jar:file://".Length).Split(new[] { "!/" }, 2, StringSplitOptions.None);
			using (ZipArchive archive = ZipFile.OpenRead(parts[0]))
			{
				ZipArchiveEntry entry = archive.GetEntry(parts[1]);
				if (entry == null)
					throw new FileNotFoundException("no entry " + parts[1] + " in " + parts[0]);
				using (MemoryStream memory = new MemoryStream())
				{
					entry.Open().CopyTo(memory);
					return memory.ToArray();
				}
			}
		}
	}

	/// <summary>
	/// A text file, one line for each GameObject path in it followed by the names of its components.
	/// </summary>
	public class AssetBundle
	{
		string[] lines;

		internal AssetBundle(byte[] bytes)
		{
			lines = System.Text.Encoding.UTF8.GetString(bytes).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
		}

		public Object LoadAsset(string name)
		{
			GameObject asset = null;
			foreach (string[] words in lines.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
			{
				string[] path = words[0].Split('/');
				if (path[0] != name)
					continue;
				if (asset == null)
					asset = new GameObject(name);
				Transform node = asset.transform;
				foreach (string part in path.Skip(1))
				{
					Transform child = node.Find(part);
					if (child == null)
						(child = new GameObject(part).transform).parent = node;
					node = child;
				}
				foreach (string component in words.Skip(1))
					node.gameObject.AddComponent(ComponentType(component));
			}
			return asset;
		}

		static Type ComponentType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		public void Unload(bool unloadAllLoadedObjects) { lines = new string[0]; }
	}

	/// <summary>Kept in a file under Application.persistentDataPath, so that a later run reads them.</summary>
	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> ReadAll()
		{
			return !File.Exists(FilePath) ? new Dictionary<string, int>()
				: File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return ReadAll().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> all = ReadAll();
			all[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, all.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
