// Stand-in for the game's servers: the avatar's tutorial step and the game dramas it has watched.
// The step the client saves (GS_TUTORIAL_STEP_NFY) is kept with the avatar; a drama it reports
// watched (GS_GAMEDRAMA_ACTIVE_REQ) sets the drama's bit (its flag in the game's gamedrama table,
// laid out as the client's GameDramaFlag reads it) in the avatar's drama flags, answered with the
// element changed. On each entering both are sent back: the step as the avatar's tutorial detail
// (GS_CHAR_DETAIL_INFO_NFY), the flags whole (GS_GAMEDRAMA_ACTIVE_FLAG_INFO_ACK).
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        void OnTriggers()
        {
            On<GS_TUTORIAL_STEP_NFY>(ePACKET_ID.GS_TUTORIAL_STEP_NFY, (link, s, nfy) =>
            {
                if (s.Avatar == null)
                    throw new UnansweredException("no avatar is connected");
                s.Avatar.TutorialStep = nfy.i16TutorialStep;
                State.Save();
                Log("avatar {0} is at tutorial step {1}", s.Avatar.CID, s.Avatar.TutorialStep);
            });

            On<GS_GAMEDRAMA_ACTIVE_REQ>(ePACKET_ID.GS_GAMEDRAMA_ACTIVE_REQ, (link, s, req) =>
            {
                string sequence = TKString.NEWString(req.SequenceName);
                GAME_DRAMA_INFO drama = Table("gamedrama", row => { GAME_DRAMA_INFO info = new GAME_DRAMA_INFO(); info.SetData(row); return info; })
                    .FirstOrDefault(d => d.m_Sequence == sequence);
                if (s.Avatar == null || drama == null)
                    throw new UnansweredException(s.Avatar == null ? "no avatar is connected" : "no game drama " + sequence);

                long[] flags = s.Avatar.GameDramaFlags.ToArray();
                short index;
                while ((index = drama.m_Flag.AddFlag(ref flags)) < 0)
                    Array.Resize(ref flags, flags.Length + 1);
                s.Avatar.GameDramaFlags = flags.ToList();
                State.Save();
                Log("avatar {0} watched game drama {1} (flag {2})", s.Avatar.CID, sequence, drama.m_Flag);
                link.Send(ePACKET_ID.GS_GAMEDRAMA_ACTIVE_ACK, new GS_GAMEDRAMA_ACTIVE_ACK { GameDramaFlagArrayIndex = index, GameDramaFlag = flags[index] });
            });
        }

        /// <summary>The avatar's tutorial step and watched dramas, as the client loads them on entering.</summary>
        void SendTriggers(GameLink link, Avatar avatar)
        {
            link.Send(ePACKET_ID.GS_CHAR_DETAIL_INFO_NFY, new GS_CHAR_DETAIL_INFO_NFY { server_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ui8Count = 1 },
                new CHAR_DETAIL_INFO { i32DetailType = (int)eCHAR_DETAIL_INFO.eCHAR_DETAIL_INFO_TUTORIAL, i64DetailValue = avatar.TutorialStep });

            List<object> flags = new List<object>();
            for (short i = 0; i < avatar.GameDramaFlags.Count; i++)
            {
                object flag = Packets.New("MY_GAMEDRAMA_FLAG");
                flag.GetType().GetField("m_DramaFlagArray").SetValue(flag, i);
                flag.GetType().GetField("m_DramaFlag").SetValue(flag, avatar.GameDramaFlags[i]);
                flags.Add(flag);
            }
            link.Send(ePACKET_ID.GS_GAMEDRAMA_ACTIVE_FLAG_INFO_ACK, new GS_GAMEDRAMA_ACTIVE_FLAG_INFO_ACK { FlagArrayCount = (byte)flags.Count }, flags.ToArray());
        }
    }
}
