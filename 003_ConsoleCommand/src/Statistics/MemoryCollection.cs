using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Statistics
{
	/// <summary>
	/// Lists the objects loaded in memory (the console's mem.all, mem.leak, mem.growup): all of
	/// them, those that were loaded already at the previous collection (still held), or those
	/// loaded since then. Each print is a new collection that the next one compares with.
	/// </summary>
	public static class MemoryCollection
	{
		public enum Mode
		{
			LoadedAll,
			AllLeaks,
			NewlyLeakOnly,
		}

		private static HashSet<int> s_PreviousIDs = new HashSet<int>();

		public static void Print(Mode mode)
		{
			Teldetec.Console.Print(Collect(mode));
		}

		/// <summary>The list of the mode, one object a line, after a line with its count.</summary>
		public static string Collect(Mode mode)
		{
			Object[] loaded = Object.FindObjectsOfType(typeof(Object));
			HashSet<int> currentIDs = new HashSet<int>();
			StringBuilder lines = new StringBuilder();
			int count = 0;

			foreach (Object obj in loaded)
			{
				int id = obj.GetInstanceID();
				currentIDs.Add(id);

				bool wasLoaded = s_PreviousIDs.Contains(id);
				if (mode == Mode.AllLeaks && !wasLoaded)
					continue;
				if (mode == Mode.NewlyLeakOnly && wasLoaded)
					continue;

				lines.AppendFormat("{0} ({1})\n", obj.name, obj.GetType().Name);
				++count;
			}

			s_PreviousIDs = currentIDs;
			return string.Format("[{0}] {1} objects\n{2}", mode, count, lines);
		}
	}
}
