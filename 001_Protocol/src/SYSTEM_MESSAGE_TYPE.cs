	public enum SYSTEM_MESSAGE_TYPE : byte
	{
		NORMAL_MESSAGE = 0x00, //일반 메시지
		NEGATIVE_MESSAGE,//부정적인 메시지
		CAUTION_MESSAGE,//주의 메시지
		CAUTION_MESSAGE_RED,//주의 메시지
		IMPORTANT_MESSAGE,//중요 메시지
		NORMAL_SYSTEM_MESSAGE,//일반 메시지
		ADMIN_SYSTEM_MESSAGE,//관리자메시지
		QUEST_COMLPETE, // 퀘스트 완료 메세지
		BATTLE_SHOWTEXT_MODE4,

		/// <summary>
		/// Set apart at 0xFF. The others run 0x00 to 0x08.
		/// </summary>
		DEBUG_MESSAGE = 0xFF, //디버깅용 메시지
	}
