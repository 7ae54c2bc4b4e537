using static ValtaNix.NDataReader;

/// <summary>
/// One row of the trigger table: the trigger's unique, the name of its object in the section's
/// trigger file, and the map section it belongs to. The unique also picks the trigger's bit in the
/// flags the server keeps of the triggers that have run. EventTrigger is the object once its
/// section has attached it.
/// </summary>
public class EventTriggerInfo : NrTableData
{
	public int Unique = 0;
	public string Name = string.Empty;
	public short DungeonID = 0;
	public byte SectionID = 0;

	public GameDramaFlag Flag = new GameDramaFlag(0);

	public EventTrigger_Game EventTrigger = null;

	public override void SetData(Row row)
	{
		int idx = 0;
		row.GetColumn(idx++, out Unique);
		row.GetColumn(idx++, out Name);
		row.GetColumn(idx++, out DungeonID);
		row.GetColumn(idx++, out SectionID);

		Flag = new GameDramaFlag(Unique);
	}
}
