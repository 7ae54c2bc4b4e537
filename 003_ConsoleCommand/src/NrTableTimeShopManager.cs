using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The time shop's table: its generals by index (from the table or as the server sends them) and
/// what each refresh of the offer costs, by refresh count.
/// </summary>
public class NrTableTimeShopManager : NrTSingleton<NrTableTimeShopManager>
{
	private Dictionary<long, TIMESHOP_DATA> m_TimeShopData = new Dictionary<long, TIMESHOP_DATA>();
	private Dictionary<short, TIMESHOP_REFRESHDATA> m_RefreshData = new Dictionary<short, TIMESHOP_REFRESHDATA>();

	private NrTableTimeShopManager()
	{
	}

	public void Clear_DataValue()
	{
		m_TimeShopData.Clear();
	}

	public void Set_DataValue(TIMESHOP_DATA data)
	{
		m_TimeShopData[data.m_IDX] = data;
	}

	/// <summary>
	/// A general of the shop as the server sends it, kept like a table row.
	/// </summary>
	public void Load_ServerValue(TIMESHOP_INFODATA info)
	{
		TIMESHOP_DATA data = new TIMESHOP_DATA();
		data.m_IDX = info.i64IDX;
		data.m_CharKind = info.CharKind;
		data.m_Grade = info.Grade;
		data.m_Rate = info.Rate;
		data.m_Price_Cash = info.Price_Cash;
		data.m_view_cash = (byte)info.view_cash;
		data.m_special = info.special;
		Set_DataValue(data);
	}

	public TIMESHOP_DATA Get_TimeShopData(long i64IDX)
	{
		TIMESHOP_DATA data;
		m_TimeShopData.TryGetValue(i64IDX, out data);
		return data;
	}

	public void Set_RefreshDataValue(TIMESHOP_REFRESHDATA data)
	{
		m_RefreshData[data.m_i16RefreshCount] = data;
	}

	/// <summary>
	/// What the refresh after this many refreshes costs; null past the table.
	/// </summary>
	public TIMESHOP_REFRESHDATA Get_TimeShopRefreshData(short i16RefreshCount)
	{
		TIMESHOP_REFRESHDATA data;
		m_RefreshData.TryGetValue(i16RefreshCount, out data);
		return data;
	}

	/// <summary>
	/// The player's next refresh is owed to them: it costs nothing.
	/// </summary>
	public bool Is_GetRefreshReward()
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo == null)
		{
			return false;
		}
		TIMESHOP_REFRESHDATA data = Get_TimeShopRefreshData(myCharInfo.RefreshCount);
		return data != null && data.m_i64ItemNum <= 0L;
	}
}
