/*
 * Holds one plunder target copied field by field from a PLUNDER_TARGET_TERRITORY_INFO record, with
 * the owner name converted by TKString.NEWString. init sets every field to zero and the name to an
 * empty string.
 */
using Protocol.Plugin.Define;

public class Plunder_Target
{
	public int try_num
	{
		get;
		set;
	}

	public long tid
	{
		get;
		set;
	}

	public int castle_unique
	{
		get;
		set;
	}

	public long owner_cid
	{
		get;
		set;
	}

	public string owner_name
	{
		get;
		set;
	}

	public int owner_level
	{
		get;
		set;
	}

	public short owner_world_id
	{
		get;
		set;
	}

	public byte is_already_attack
	{
		get;
		set;
	}

	public Plunder_Target()
	{
		this.init();
	}

	public void set(PLUNDER_TARGET_TERRITORY_INFO _info)
	{
		this.try_num = (int)_info.try_num;
		this.tid = _info.tid;
		this.castle_unique = _info.castle_unique;
		this.owner_cid = _info.owner_cid;
		this.owner_name = TKString.NEWString(_info.owner_name);
		this.owner_level = (int)_info.owner_level;
		this.owner_world_id = _info.owner_world_id;
		this.is_already_attack = _info.is_already_attack;
	}

	public void init()
	{
		this.try_num = 0;
		this.tid = 0L;
		this.castle_unique = 0;
		this.owner_cid = 0L;
		this.owner_name = string.Empty;
		this.owner_level = 0;
		this.owner_world_id = 0;
		this.is_already_attack = 0;
	}

	/// <summary>
	/// A tid of zero or below marks the slot as free; Plunder_Target_List relies on this to find
	/// room.
	/// </summary>
	public bool is_empty()
	{
		return this.tid <= 0L;
	}
}
