namespace Protocol.Plugin.Define
{
	/// <summary>
	/// 국가운영 게임 정의
	/// </summary>
	public static class cDefine
	{
		//! 배틀 스킬 정보 
		public const int MAX_BATTLESKILL_DETAIL = 71;	// 스킬 상세 타입 설정 갯수를 + 1 해줍니다.
		/// <summary>
		/// 10 parameters, indexed 0 to 9.
		/// </summary>
		public const int MAX_BATTLESKILL_DETAIL_PARAM = 10;


		public const int CONTENTSLIMIT_PARAM_MAX = 10;	// 필요한 매개변수는 이곳에서 맞게 사용

	}
}
