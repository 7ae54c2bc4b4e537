// Stand-in for the game's servers: the user dungeons. An avatar keeps one dungeon open a warp
// mode (occupy, infinity tower), by its unique: opening one of a mode with none open keeps it and
// tells the client its unique (GS_USER_DUNGEON_UNIQUE_NFY) before the answer; a second of the same
// mode is refused. Closing a dungeon (the client names it by its unique) drops it and tells the
// client its mode has none (unique 0). Opening one warps the avatar into the dungeon's section
// (GS_WARP_ACK, a user dungeon's map type), closing an open one warps it back to its territory
// (the main map). A warp asked for (GS_WARP_REQ: a quest's way to its place) into a section the
// tower's table names is a user dungeon: the floor is kept open as the open request keeps it
// (refused while another floor is open) and the avatar warped in, its own character made there
// (GS_MAKE_CHAR_NFY); a section no table names is refused.
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The open answer reads 0 as done.
        const int DUNGEON_OK = 0, DUNGEON_OPEN_ALREADY = 1;

        void OnDungeon()
        {
            On<GS_USER_DUNGEON_OPEN_REQ>(ePACKET_ID.GS_USER_DUNGEON_OPEN_REQ, (link, s, req) =>
            {
                GS_USER_DUNGEON_OPEN_ACK ack = new GS_USER_DUNGEON_OPEN_ACK { m_nResult = DUNGEON_OPEN_ALREADY, m_nType = req.m_nType };
                if (s.Avatar != null && !s.Avatar.Dungeons.ContainsKey(req.m_nType))
                {
                    s.Avatar.Dungeons[req.m_nType] = req.m_lUnique;
                    State.Save();
                    ack.m_nResult = DUNGEON_OK;
                    link.Send(ePACKET_ID.GS_USER_DUNGEON_UNIQUE_NFY, new GS_USER_DUNGEON_UNIQUE_NFY { m_nType = req.m_nType, m_lUnique = req.m_lUnique });
                    Log("{0} opened dungeon {1} ({2}, section {3})", s.Avatar.Name, req.m_lUnique, req.m_shDungeonID, req.m_bySectionID);
                }
                else if (s.Avatar != null)
                    Log("{0} asked to open dungeon {1}: one of its kind is open already", s.Avatar.Name, req.m_lUnique);
                link.Send(ePACKET_ID.GS_USER_DUNGEON_OPEN_ACK, ack);
                if (ack.m_nResult == DUNGEON_OK)
                    Warp(link, s, CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_DUNGEON, req.m_shDungeonID, req.m_bySectionID);
            });
            On<GS_USER_DUNGEON_CLOSE_REQ>(ePACKET_ID.GS_USER_DUNGEON_CLOSE_REQ, (link, s, req) =>
            {
                if (s.Avatar == null)
                    return;
                foreach (int type in s.Avatar.Dungeons.Where(d => d.Value == req.m_lUnique).Select(d => d.Key).ToList())
                {
                    s.Avatar.Dungeons.Remove(type);
                    link.Send(ePACKET_ID.GS_USER_DUNGEON_UNIQUE_NFY, new GS_USER_DUNGEON_UNIQUE_NFY { m_nType = type, m_lUnique = 0 });
                    Log("{0} closed dungeon {1}", s.Avatar.Name, req.m_lUnique);
                    Warp(link, s, CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_MAINMAP, 0, 0);
                }
                State.Save();
            });
            On<GS_WARP_REQ>(ePACKET_ID.GS_WARP_REQ, (link, s, req) =>
            {
                if (s.Avatar == null)
                    return;
                const int TOWER = (int)eWARP_MODE.INFINITY_TOWER;
                Infinity_Tower floor = Table("dungeon_toi", row => { Infinity_Tower t = new Infinity_Tower(); t.SetData(row); return t; })
                    .FirstOrDefault(t => t.m_shDungeonID == req.m_shCastleID && t.m_bySectionID == req.m_bySectionID);
                if (floor == null || (s.Avatar.Dungeons.TryGetValue(TOWER, out long open) && open != floor.m_lUnique))
                {
                    link.Send(ePACKET_ID.GS_WARP_ACK, new GS_WARP_ACK { m_byResult = 1 });
                    Log("{0} asked to warp to {1}, section {2}: refused", s.Avatar.Name, req.m_shCastleID, req.m_bySectionID);
                    return;
                }
                s.Avatar.Dungeons[TOWER] = floor.m_lUnique;
                State.Save();
                link.Send(ePACKET_ID.GS_USER_DUNGEON_UNIQUE_NFY, new GS_USER_DUNGEON_UNIQUE_NFY { m_nType = TOWER, m_lUnique = floor.m_lUnique });
                Log("{0} opened dungeon {1} ({2}, section {3}) by a warp of kind {4}", s.Avatar.Name, floor.m_lUnique, req.m_shCastleID, req.m_bySectionID, req.Mode);
                Warp(link, s, CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_DUNGEON, req.m_shCastleID, req.m_bySectionID);
            });
        }

        void Warp(GameLink link, Session s, CharDefine.CHAR_MAPTYPE type, short map, byte section)
        {
            link.Send(ePACKET_ID.GS_WARP_ACK, new GS_WARP_ACK { MapType = (byte)type, MapIdx = map, SecIdx = section });
            Log("{0} warped to map {1} ({2}, section {3})", s.Avatar.Name, type, map, section);
            if (type != CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_DUNGEON)
                return;
            // The avatar's own character, made in the dungeon's map (the one character there).
            GS_MAKE_CHAR_NFY make = new GS_MAKE_CHAR_NFY();
            make.MakeCharInfo.CharUnique = 1;
            make.MakeCharInfo.CID = s.Avatar.CID;
            make.MakeCharInfo.CharKind = s.Avatar.CharKind;
            TKString.StringChar(s.Avatar.Name, ref make.MakeCharInfo.CharName);
            make.MakeCharInfo.Level[0] = s.Avatar.Level;
            make.MakeCharInfo.Direction.z = 1f;
            link.Send(ePACKET_ID.GS_MAKE_CHAR_NFY, make);
        }
    }
}
