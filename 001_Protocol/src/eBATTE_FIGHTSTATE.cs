public enum eBATTE_FIGHTSTATE
{
	eBATTE_FIGHTSTATE_REQ,			// 시연 요청 상태
	eBATTE_FIGHTSTATE_ACCEPT,		// 시연 수락
	eBATTE_FIGHTSTATE_REFUSAL,		// 시연 거부

	eBATTE_FIGHTSTATE_WIN,			// 승리
	eBATTE_FIGHTSTATE_LOSE,			// 패배

	/// <summary>
	/// Equals 5. Request states 0 to 2 come before the outcomes 3 and 4.
	/// </summary>
	eBATTE_FIGHTSTATE_MAX
}
