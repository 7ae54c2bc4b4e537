using ValtaNix;

/// <summary>
/// One NPC the client places itself in a dungeon section: its code, how many, where and facing
/// (degrees), and the quest states between which it stands.
/// </summary>
public class EvraVexNpcInfo
{
	public int i32DungeonUnique;
	public short i16SectionUnique;
	public string strCharCode = string.Empty;
	public int i32Count;
	public float fFixPosX;
	public float fFixPosY;
	public short i16FixPosA;
	public NrNpcClientCondition kStartCon = new NrNpcClientCondition();
	public NrNpcClientCondition kEndCon = new NrNpcClientCondition();

	/// <summary>
	/// Columns: dungeon, section, char code, count, x, y, angle, start quest state, start quest,
	/// end quest state, end quest.
	/// </summary>
	public void SetData(NDataReader.Row tsRow)
	{
		int nStartCase;
		int nEndCase;
		tsRow.GetColumn(0, out i32DungeonUnique);
		tsRow.GetColumn(1, out i16SectionUnique);
		tsRow.GetColumn(2, out strCharCode);
		tsRow.GetColumn(3, out i32Count);
		tsRow.GetColumn(4, out fFixPosX);
		tsRow.GetColumn(5, out fFixPosY);
		tsRow.GetColumn(6, out i16FixPosA);
		tsRow.GetColumn(7, out nStartCase);
		tsRow.GetColumn(8, out kStartCon.strQuestUnique);
		tsRow.GetColumn(9, out nEndCase);
		tsRow.GetColumn(10, out kEndCon.strQuestUnique);
		kStartCon.eQuestCase = (QUEST_CONST.eQUESTSTATE)nStartCase;
		kEndCon.eQuestCase = (QUEST_CONST.eQUESTSTATE)nEndCase;
	}
}
