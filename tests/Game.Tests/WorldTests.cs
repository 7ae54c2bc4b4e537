using System;
using System.Collections.Generic;
using FastAStar;
using NewAStar;
using Protocol.Plugin.Define;
using Xunit;

namespace Game.Tests
{
    /// <summary>A map section's walkable cells, row by row from y = 0 ('#' blocked), as its attribute file gives them.</summary>
    class CellMap : IMapAttr
    {
        readonly string[] rows;
        SimpleAStar aStar = new SimpleAStar();
        PathFinderFast finder;
        ICharacter astarChar;

        public CellMap(params string[] rows)
        {
            this.rows = rows;
            // The search settings MapAttr_Move gives its finder.
            finder = new PathFinderFast(this) { Diagonals = true, SearchLimit = 3000, TieBreaker = true, HeuristicEstimate = 5 };
        }

        public int GetDunID() { return 1; }
        public int GetSecID() { return 1; }
        public short GetSizeX() { return (short)rows[0].Length; }
        public short GetSizeY() { return (short)rows.Length; }
        public bool isPassable(short x, short y) { return x >= 0 && y >= 0 && x < GetSizeX() && y < GetSizeY() && rows[y][x] != '#'; }
        public bool IsPassible(float x, float y) { return isPassable((short)x, (short)y); }
        public bool isMoveable(short x, short y) { return isPassable(x, y); }
        public bool isMoveable(float x, float y) { return isPassable((short)x, (short)y); }
        public ushort GetPosAttr(int x, int y) { return (ushort)(isPassable((short)x, (short)y) ? 0 : 1); }
        public ushort GetPosAttr(float x, float y) { return GetPosAttr((int)x, (int)y); }
        public POS2D FindMoveablePos(short x, short y, short range) { return isPassable(x, y) ? new POS2D { x = x, y = y } : null; }
        public ICharacter GetCharAStar() { return astarChar; }
        public void SetCharAStar(ICharacter pChar) { astarChar = pChar; }
        public int CellSize { get; set; } = 1;
        public SimpleAStar GetAStar() { return aStar; }
        public PathFinderFast GetPathFinderFast() { return finder; }
    }

    [Collection("Game")]
    public class WorldTests
    {
        static readonly CellMap WalledMap = new CellMap(
            "...#...",
            "...#...",
            "...#...",
            "...#...",
            ".......");

        /// <summary>
        /// A character's walk as NrCharMove plans it: the fast finder gives the cells, and the simple A*'s line check keeps
        /// the turning points; the walk goes round the wall through its one gap.
        /// </summary>
        [Fact]
        public void WalkGoesRoundTheWallThroughItsGap()
        {
            IMapAttr map = WalledMap;
            var cells = new List<Node>();
            Assert.Equal(0, map.GetPathFinderFast().FindPath(0, 0, 6, 0, ref cells));

            Assert.Equal((0, 0), (cells[0].X, cells[0].Y));
            Assert.Equal((6, 0), (cells[cells.Count - 1].X, cells[cells.Count - 1].Y));
            for (int i = 1; i < cells.Count; i++)
            {
                Assert.True(map.isMoveable(cells[i].X, cells[i].Y));
                Assert.True(Math.Abs(cells[i].X - cells[i - 1].X) <= 1 && Math.Abs(cells[i].Y - cells[i - 1].Y) <= 1);
            }
            Assert.Contains(cells, n => n.X == 3 && n.Y == 4);

            var turns = new List<Node>();
            map.GetAStar().LinePassCheck(map, cells, ref turns);
            Assert.NotEmpty(turns);
            Assert.All(turns, n => Assert.True(map.isMoveable(n.X, n.Y)));
            Assert.True(turns.Count < cells.Count - 2);
        }

        [Fact]
        public void WalledOffTargetIsNotReached()
        {
            IMapAttr map = new CellMap(
                "..#..",
                "..#..",
                "..#..");
            var cells = new List<Node>();
            Assert.Equal(-101, map.GetPathFinderFast().FindPath(0, 0, 4, 0, ref cells));
            Assert.Empty(cells);
            Assert.Equal(-3, map.GetPathFinderFast().FindPath(0, 0, 2, 1, ref cells));
        }

        /// <summary>
        /// The kind table's attribute text sets the bits the callers test by name: "NPC" the NPC
        /// bit, and a battery kind is not taken for one that asks to follow.
        /// </summary>
        [Fact]
        public void KindAttributeTextSetsTheNamedBits()
        {
            NkATB_Manager atb = NrTSingleton<NkATB_Manager>.Instance;
            Assert.Equal((long)DefineGlobal.CHARACTER_ATB.NPC, atb.ParseCharATB("NPC"));
            long battery = atb.ParseCharATB("ACTIVE_ATTACK_BATTERY");
            Assert.Equal(CharKindBit.ACTIVE_ATTACK_BATTERY, battery);
            Assert.Equal(0L, battery & (long)eCHARKIND_ATB.CA_RequestFollow);
        }
    }
}
