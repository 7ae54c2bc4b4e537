namespace PROTOCOL
{
	public class GS_NEWGUILD_SUGGESTION_INFO_ACK
	{
		// the guild suggested to the player in no guild (guild id 0: none)
		public Protocol.Plugin.Define.NEWGUILD_SUGGESTION_INFO SuggestionInfo = new Protocol.Plugin.Define.NEWGUILD_SUGGESTION_INFO();
	}
}
