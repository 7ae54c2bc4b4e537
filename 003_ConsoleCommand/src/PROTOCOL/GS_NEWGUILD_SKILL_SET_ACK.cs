namespace PROTOCOL
{
	public class GS_NEWGUILD_SKILL_SET_ACK
	{
		// NewGuildDefine.eNEWGUILD_RESULT
		public int i32Result;
		// the skill researched, the guild's fund after it and the player's item given for it
		public Protocol.Plugin.Define.NEWGUILD_SKILL_DETAIL_INFO SkillInfo = new Protocol.Plugin.Define.NEWGUILD_SKILL_DETAIL_INFO();
		public long i64GuildFund;
		public Plugin_Item.GameItem Item = new Plugin_Item.GameItem();
	}
}
