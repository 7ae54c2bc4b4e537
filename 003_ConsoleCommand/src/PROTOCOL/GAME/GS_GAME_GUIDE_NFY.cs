/*
 * Notice wrapping one Plugin_Common.Game_Guide, allocated when the notice is built.
 */
namespace PROTOCOL.GAME
{
	public class GS_GAME_GUIDE_NFY
	{
		public Plugin_Common.Game_Guide m_cGameGuide = new Plugin_Common.Game_Guide();
	}
}
