/*
 * Parses each militaryhunt_reward row into a MILITARYHUNT_REWARD and passes it to
 * DUNGEON_SECTION_Manager.AddMilitaryHuntData. Nothing is added to NrBaseTableManager.
 */
using ValtaNix;

public class NrTableMilitaryhunt_Reward : NrTableBase
{
	public NrTableMilitaryhunt_Reward(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "militaryhunt_reward";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		MILITARYHUNT_REWARD reward = new MILITARYHUNT_REWARD();
		reward.SetData(tsRow);
		DUNGEON_SECTION_Manager.Get_Instance().AddMilitaryHuntData(reward);
	}
}
