using System.Collections.Generic;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
    /// <summary>
    /// The content managers' answers from the game server.
    /// </summary>
    internal partial class NrReceiveGame
    {
        /// <summary>
        /// The content limits: CONTENTLIMIT_INFO records, as many as the body holds.
        /// </summary>
        public static void GS_CONTENTLIMIT_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
            List<CONTENTLIMIT_INFO> infos = new List<CONTENTLIMIT_INFO>();
            while (kDeserializePacket.RemainSize > 0)
            {
                CONTENTLIMIT_INFO info = kDeserializePacket.GetPacket<CONTENTLIMIT_INFO>();
                if (info == null)
                {
                    break;
                }
                infos.Add(info);
            }
            NrTSingleton<ContentLimitManager>.Instance.SetContentLimit(infos);
        }
    }
}
