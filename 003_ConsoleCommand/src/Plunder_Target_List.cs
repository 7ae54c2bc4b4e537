/*
 * Keeps a fixed set of three plunder targets, created in the constructor so get_list never returns
 * null for indices 0 to 2 and returns null outside that range. clear re-initializes every slot in
 * place.
 */
using Protocol.Plugin.Define;

public class Plunder_Target_List
{
	public const int SEARCH_PLUNDER_TARGET_NUM_MAX = 3;

	private Plunder_Target[] m_plunder_target_list = new Plunder_Target[3];

	public Plunder_Target_List()
	{
		for (int i = 0; i < 3; i++)
		{
			this.m_plunder_target_list[i] = new Plunder_Target();
		}
	}

	public Plunder_Target get_list(int index)
	{
		if (index >= 0 && index < 3)
		{
			return this.m_plunder_target_list[index];
		}
		return null;
	}

	public void clear()
	{
		for (int i = 0; i < 3; i++)
		{
			this.m_plunder_target_list[i].init();
		}
	}

	/// <summary>
	/// Fills the first free slot and returns its index, e.g. 2 when slots 0 and 1 hold targets, or
	/// -1 when all three are taken.
	/// </summary>
	public int add_data(PLUNDER_TARGET_TERRITORY_INFO _info)
	{
		for (int i = 0; i < 3; i++)
		{
			if (this.m_plunder_target_list[i].is_empty())
			{
				this.m_plunder_target_list[i].set(_info);
				return i;
			}
		}
		return -1;
	}
}
