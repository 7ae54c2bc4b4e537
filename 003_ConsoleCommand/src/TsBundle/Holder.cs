using System;
using System.Collections.Generic;

namespace TsBundle
{
	/// <summary>
	/// Keeps the items by path, each in the group (stack) it was first asked for. A group's
	/// items are unloaded together, e.g. the current stage's when the stage changes.
	/// </summary>
	public static class Holder
	{
		private static Dictionary<string, List<WWWItem>> s_Groups = new Dictionary<string, List<WWWItem>>();
		private static Dictionary<string, WWWItem> s_Items = new Dictionary<string, WWWItem>(StringComparer.OrdinalIgnoreCase);

		public static void PushBundleGroup(string stackName)
		{
			if (!s_Groups.ContainsKey(stackName))
				s_Groups.Add(stackName, new List<WWWItem>());
		}

		/// <summary>The item of the path, made in the given group (the current stage's when null) if it is new.</summary>
		public static WWWItem TryGetOrCreateBundle(string assetPath, string stackName = null)
		{
			WWWItem item;
			if (s_Items.TryGetValue(assetPath, out item))
				return item;

			if (string.IsNullOrEmpty(stackName))
				stackName = Option.defaultStackName;
			PushBundleGroup(stackName);

			item = new WWWItem(assetPath);
			s_Items.Add(assetPath, item);
			s_Groups[stackName].Add(item);
			return item;
		}

		/// <summary>The item of the path, or null while none has been asked for.</summary>
		internal static WWWItem Find(string assetPath)
		{
			WWWItem item;
			return s_Items.TryGetValue(assetPath, out item) ? item : null;
		}

		internal static List<WWWItem> GetGroup(string stackName)
		{
			List<WWWItem> items;
			return s_Groups.TryGetValue(stackName, out items) ? items : new List<WWWItem>();
		}

		/// <summary>Unloads and forgets every item of the group.</summary>
		public static void UnloadBundleGroup(string stackName)
		{
			List<WWWItem> items;
			if (!s_Groups.TryGetValue(stackName, out items))
				return;

			foreach (WWWItem item in items)
			{
				item.Unload();
				s_Items.Remove(item.assetPath);
			}
			items.Clear();
		}
	}
}
