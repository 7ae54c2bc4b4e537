using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The hideouts that appeared for the player on the world map (CS2C_WORLD_HIDEOUT_INFO_NFY), each
/// kept with its table exposure time and name until the hideout is destroyed or its raid ends.
/// </summary>
public class MyHideoutManager
{
	public class Entry
	{
		public MY_HIDEOUT Info;
		public long ExposureTime;
		public string Name;
	}

	private static MyHideoutManager s_Instance = new MyHideoutManager();

	public static MyHideoutManager I
	{
		get { return s_Instance; }
	}

	private Dictionary<long, Entry> m_Hideouts = new Dictionary<long, Entry>();

	/// <summary>
	/// Keeps the hideout under its id; a second Add for the same id replaces the first.
	/// </summary>
	public void Add(MY_HIDEOUT info, long exposureTime, string name)
	{
		if (info == null)
			return;

		Entry entry = new Entry();
		entry.Info = info;
		entry.ExposureTime = exposureTime;
		entry.Name = name;
		m_Hideouts[info.HIdeoutId] = entry;
	}

	/// <summary>
	/// Drops the hideout; an id not kept changes nothing.
	/// </summary>
	public void Remove(long hideoutId)
	{
		m_Hideouts.Remove(hideoutId);
	}
}
