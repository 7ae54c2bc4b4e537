/*
 * Turns each row of the event table into an EventScheduleInfo filled from that row and hands it to
 * the EventManager singleton's Set_DataValue.
 */
using ValtaNix;

/// <summary>
/// Loads the event schedule into EventManager.
/// </summary>
public class NrTable_EventDetail : NrTableBase
{
	public NrTable_EventDetail(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	public override void ParseRowData(NDataReader.Row row)
	{
		EventScheduleInfo data = new EventScheduleInfo();
		data.SetData(row);
		NrTSingleton<EventManager>.Instance.Set_DataValue(data);
	}
}
