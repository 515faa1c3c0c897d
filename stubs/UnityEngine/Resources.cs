// Stand-in for Unity's Resources: prefabs from the Engine's prefab list, TextAssets from files under
// Engine.ResourcesFolder, blank named placeholders for other assets (sprites...).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] sTextExtensions = { ".txt", ".xml", ".json", ".bytes" };
		static readonly Dictionary<string, Object> sPlaceholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			GameObject prefab = Engine.GetPrefab(path);
			if (type == typeof(TextAsset) || (type == typeof(Object) && prefab == null)) return LoadText(path);
			if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
			if (typeof(Component).IsAssignableFrom(type)) return prefab == null ? null : prefab.GetComponent(type);
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			// Any other concrete Object type gets a blank placeholder, cached per type and path,
			// even when no such asset exists, while Unity returns null for an asset it cannot
			// find.
			string key = type.FullName + ":" + path;
			if (!sPlaceholders.TryGetValue(key, out var asset) || asset == null)
			{
				asset = (Object)Activator.CreateInstance(type);
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
				sPlaceholders[key] = asset;
			}
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var all = LoadAll(path, typeof(T));
			var result = new T[all.Length];
			Array.Copy(all, result, all.Length);
			return result;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var list = new List<Object>();
			string dir = Engine.ResourcesFolder == null ? null : Path.Combine(Engine.ResourcesFolder, path);
			// Only TextAsset files are listed, and any other type gives an empty array, unlike
			// Unity, which returns every asset of that type in the folder.
			if (systemTypeInstance == typeof(TextAsset) && dir != null && Directory.Exists(dir))
			{
				var files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (var file in files)
					if (Array.IndexOf(sTextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
						list.Add(new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });
			}
			return list.ToArray();
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

		static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest { mAsset = Load(path, type), mDoneAfterFrame = Time.frameCount };
		}

		static TextAsset LoadText(string path)
		{
			if (Engine.ResourcesFolder == null) return null;
			foreach (var ext in sTextExtensions)
			{
				string file = Path.Combine(Engine.ResourcesFolder, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		internal static void Reset() { sPlaceholders.Clear(); }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object mAsset;
		public Object asset { get { return mAsset; } }
	}
}
