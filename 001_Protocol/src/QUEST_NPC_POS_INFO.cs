/*
 * Holds a quest NPC position record made of a unique string and five character codes, all set to
 * empty by Init.
 */
using ValtaNix;

public class QUEST_NPC_POS_INFO : NrTableData
{
	public string strUnique = string.Empty;

	public string[] CHAR_CODE = new string[5];

	public QUEST_NPC_POS_INFO()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_QUEST_NPC_POS_INFO);
		this.Init();
	}

	public void Init()
	{
		this.strUnique = string.Empty;
		for (int i = 0; i < 5; i++)
		{
			this.CHAR_CODE[i] = string.Empty;
		}
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
	}
}
