using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TsBundle;

namespace Teldetec.Memory
{
	/// <summary>
	/// Assets kept once loaded: those of Resources by their Resources path, and those read from
	/// the data folder by their file path (letter case ignored). While UseRemoveStack is on, the
	/// files cached are noted, and turning it off drops them again (a window's pictures go with
	/// the window).
	/// </summary>
	public static class ResourceCache
	{
		private static Dictionary<string, UnityEngine.Object> s_Resources = new Dictionary<string, UnityEngine.Object>(StringComparer.OrdinalIgnoreCase);
		private static Dictionary<string, UnityEngine.Object> s_Cache = new Dictionary<string, UnityEngine.Object>(StringComparer.OrdinalIgnoreCase);
		private static List<string> s_RemoveStack = new List<string>();
		private static bool s_bUseRemoveStack = false;

		public static bool UseRemoveStack
		{
			get { return s_bUseRemoveStack; }
			set
			{
				if (s_bUseRemoveStack && !value)
				{
					foreach (string key in s_RemoveStack)
						s_Cache.Remove(key);
					s_RemoveStack.Clear();
				}
				s_bUseRemoveStack = value;
			}
		}

		public static UnityEngine.Object LoadFromResources(string path)
		{
			UnityEngine.Object asset;
			if (s_Resources.TryGetValue(path, out asset) && asset != null)
				return asset;

			asset = Resources.Load(path);
			if (asset == null)
			{
				TsLog.LogWarning("ResourceCache: Resources/{0} not found", path);
				return null;
			}
			s_Resources[path] = asset;
			return asset;
		}

		public static UnityEngine.Object LoadFromResourcesByClone(string path)
		{
			UnityEngine.Object original = LoadFromResources(path);
			return (original != null) ? UnityEngine.Object.Instantiate(original) : null;
		}

		/// <summary>A copy of the Resources prefab, put under the parent when one is given.</summary>
		public static GameObject LoadFromResourcesWithClone(string path, GameObject parent)
		{
			GameObject clone = LoadFromResourcesByClone(path) as GameObject;
			if (clone != null && parent != null)
				clone.transform.parent = parent.transform;
			return clone;
		}

		public static UnityEngine.Object GetResource(string path)
		{
			UnityEngine.Object asset;
			return s_Cache.TryGetValue(path, out asset) ? asset : null;
		}

		public static void AddCache(string path, UnityEngine.Object asset)
		{
			if (asset == null)
				return;
			s_Cache[path] = asset;
			if (s_bUseRemoveStack)
				s_RemoveStack.Add(path);
		}

		public static void RemoveCache(string path)
		{
			s_Cache.Remove(path);
		}

		/// <summary>Reads the file of the data folder, caches its main asset under the path and hands the item on.</summary>
		public static void LoadAsyncFromWWW(string path, PostProcPerItem callback, object obj, string stackName, ItemType itemType = ItemType.ASSETBUNDLE)
		{
			WWWItem item = Holder.TryGetOrCreateBundle(path, stackName);
			item.SetItemType(itemType);
			item.SetCallback(delegate (IDownloadedItem wItem, object param)
			{
				if (wItem.isSuccess)
					AddCache(path, wItem.mainAsset);
				if (callback != null)
					callback(wItem, param);
			}, obj);
			TsImmortal.bundleService.RequestDownloadCoroutine(item, DownGroup.RUNTIME);
		}

		public static string GetDebugString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, UnityEngine.Object> entry in s_Cache)
				sb.AppendFormat("{0} : {1}\n", entry.Key, (entry.Value != null) ? entry.Value.GetType().Name : "null");
			sb.AppendFormat("{0} file asset(s), {1} Resources asset(s)", s_Cache.Count, s_Resources.Count);
			return sb.ToString();
		}
	}
}
