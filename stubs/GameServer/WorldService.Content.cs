// Stand-in for the game's servers: the content limits. When the avatar's territory is entered
// (GAME_GS_ENTER_TERRITORY_NFY, its first frame) the game server tells which contents it limits
// (GS_CONTENTLIMIT_INFO_NFY, a CONTENTLIMIT_INFO record a content), from the config's
// [standin_contentlimit] rows; a content with no row is open.
using System.Linq;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

namespace GameServer
{
    public sealed partial class WorldService
    {
        void OnContent()
        {
            m_Handlers[(int)ePACKET_ID.GAME_GS_ENTER_TERRITORY_NFY] = (link, s, packet) =>
            {
                object[] limits = m_Server.Config.ContentLimits.Select(limit =>
                {
                    CONTENTLIMIT_INFO info = new CONTENTLIMIT_INFO { unique = limit.Key };
                    for (int i = 0; i < limit.Value.Length && i < info.param.Length; i++)
                        info.param[i] = limit.Value[i];
                    return (object)info;
                }).ToArray();
                link.Send(ePACKET_ID.GS_CONTENTLIMIT_INFO_NFY, null, limits);
            };
        }
    }
}
