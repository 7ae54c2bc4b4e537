namespace PROTOCOL
{
	/// <summary>
	/// 더미몬스터 메일 요청
	/// </summary>
	public class GS_TUTORIAL_MONSTER_MAIL_REQ
	{
		public int solNum;
		public int MonsterLv;
		public int posX;
		public int posY;
	}

	/// <summary>
	/// 더미몬스터 메일 응답
	/// </summary>
	public class GS_TUTORIAL_MONSTER_MAIL_ACK
	{
		public int result;
	}
}
