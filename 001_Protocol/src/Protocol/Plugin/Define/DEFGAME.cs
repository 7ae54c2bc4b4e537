namespace Protocol.Plugin.Define
{
	/// <summary>
	/// 국가운영 게임내 필요한 기본 데이타 정의
	/// </summary>
	public static class DEFGAME
	{
		// 병원 대기시간
		public const int HOSPITAL_TIME = 300;
		/// <summary>
		/// Kept equal to HOSPITAL_TIME × 1000 (300 × 1000 = 300000), so change both together.
		/// </summary>
		public const int HOSPITAL_TICK = 300000;
		// 클라이언트 해상도 정의
		public const int UI_WIDTH = 1280;
		/// <summary>
		/// 1280 × 720 is a 16:9 ratio.
		/// </summary>
		public const int UI_HEIGHT = 720;
	}
}
