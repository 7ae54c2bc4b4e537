/// <summary>
/// NewGuildGiveReward 테이블
/// </summary>
public class NrTable_NewGuildGiveReward : NrTableBase
{
	public NrTable_NewGuildGiveReward(string a_strFilePath)
			: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "guild/guild_give_reward";
	}

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		// A new object per row, because the manager keeps this reference.
		GUILDGIVEREWARD_INFO kInfo = new GUILDGIVEREWARD_INFO();
		kInfo.SetData(tsRow);

		// Rows are stored by id in the singleton manager, where a repeated id replaces the earlier
		// row.
		NrTSingleton<NewGuildGiveRewardManager>.Instance.Set_Value(kInfo);
	}
}
