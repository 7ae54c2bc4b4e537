using System;
using System.Collections.Generic;
using NewAStar;

namespace FastAStar
{
	/// <summary>
	/// A* search on a map's cells (IMapAttr.isPassable), answering like SimpleAStar: 0 with the
	/// cells from start to target, -2 when the start is blocked, -3 when the target is blocked,
	/// -101 when the target cannot be reached and -102 when SearchLimit cells were closed first.
	/// A straight step costs 10 and a diagonal one 14; the estimate is HeuristicEstimate times the
	/// Formula's distance, and with TieBreaker the estimate leans toward the straight line from
	/// start to target.
	/// </summary>
	public class PathFinderFast
	{
		private const int STRAIGHT_COST = 10;
		private const int DIAGONAL_COST = 14;

		private static readonly short[,] s_kStraight = { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 } };
		private static readonly short[,] s_kDiagonal = { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 }, { 1, -1 }, { 1, 1 }, { -1, 1 }, { -1, -1 } };

		private IMapAttr m_kMapAttr;

		public bool Diagonals = true;
		public bool TieBreaker;
		public int HeuristicEstimate = 2;
		public int SearchLimit = 2000;
		public HeuristicFormula Formula = HeuristicFormula.Manhattan;

		/// <summary>
		/// Called for each cell the search opens or closes, when set.
		/// </summary>
		public event PathFinderDebugHandler PathFinderDebug;

		public PathFinderFast(IMapAttr a_kMapAttr)
		{
			m_kMapAttr = a_kMapAttr;
		}

		private class SearchNode
		{
			public short X;
			public short Y;
			public int G;
			public int F;
			public SearchNode Parent;
			public bool Closed;
		}

		private int Heuristic(int x, int y, int sx, int sy, int tx, int ty)
		{
			int dx = Math.Abs(x - tx);
			int dy = Math.Abs(y - ty);
			int h;
			switch (Formula)
			{
				case HeuristicFormula.MaxDXDY:
					h = HeuristicEstimate * Math.Max(dx, dy);
					break;
				case HeuristicFormula.DiagonalShortCut:
					int diag = Math.Min(dx, dy);
					int straight = dx + dy;
					h = HeuristicEstimate * 2 * diag + HeuristicEstimate * (straight - 2 * diag);
					break;
				case HeuristicFormula.Euclidean:
					h = (int)(HeuristicEstimate * Math.Sqrt(dx * dx + dy * dy));
					break;
				case HeuristicFormula.EuclideanNoSQR:
					h = HeuristicEstimate * (dx * dx + dy * dy);
					break;
				case HeuristicFormula.Custom1:
					int d = Math.Abs(dx - dy);
					h = HeuristicEstimate * (d + Math.Min(dx, dy));
					break;
				default:
					h = HeuristicEstimate * (dx + dy);
					break;
			}
			if (TieBreaker)
			{
				// The cross product of (cell - target) and (start - target) grows as the cell
				// leaves the start-target line, so straighter paths win ties.
				int dx1 = x - tx;
				int dy1 = y - ty;
				int dx2 = sx - tx;
				int dy2 = sy - ty;
				h += Math.Abs(dx1 * dy2 - dx2 * dy1) / 1000;
			}
			return h;
		}

		private void Debug(int fromX, int fromY, int x, int y, PathFinderNodeType type, int total, int cost)
		{
			PathFinderDebugHandler handler = PathFinderDebug;
			if (handler != null)
				handler(fromX, fromY, x, y, type, total, cost);
		}

		public int FindPath(short sx, short sy, short tx, short ty, ref List<Node> result)
		{
			result.Clear();
			if (m_kMapAttr == null)
				return -101;
			if (sx == tx && sy == ty)
				return 0;
			if (!m_kMapAttr.isPassable(sx, sy))
				return -2;
			if (!m_kMapAttr.isPassable(tx, ty))
				return -3;

			int sizeX = m_kMapAttr.GetSizeX();
			int sizeY = m_kMapAttr.GetSizeY();
			Dictionary<int, SearchNode> nodes = new Dictionary<int, SearchNode>();
			List<SearchNode> open = new List<SearchNode>();
			short[,] dirs = Diagonals ? s_kDiagonal : s_kStraight;

			SearchNode start = new SearchNode { X = sx, Y = sy, G = 0 };
			start.F = Heuristic(sx, sy, sx, sy, tx, ty);
			nodes[sy * sizeX + sx] = start;
			PushOpen(open, start);
			Debug(sx, sy, sx, sy, PathFinderNodeType.Start, start.F, 0);

			int closedCount = 0;
			SearchNode found = null;
			while (open.Count > 0)
			{
				SearchNode cur = PopOpen(open);
				if (cur.Closed)
					continue;
				cur.Closed = true;
				Debug(cur.Parent != null ? cur.Parent.X : cur.X, cur.Parent != null ? cur.Parent.Y : cur.Y, cur.X, cur.Y, PathFinderNodeType.Close, cur.F, cur.G);
				if (cur.X == tx && cur.Y == ty)
				{
					found = cur;
					break;
				}
				if (++closedCount > SearchLimit)
					return -102;

				for (int i = 0; i < dirs.GetLength(0); i++)
				{
					int nx = cur.X + dirs[i, 0];
					int ny = cur.Y + dirs[i, 1];
					if (nx < 0 || ny < 0 || nx >= sizeX || ny >= sizeY)
						continue;
					if (!m_kMapAttr.isPassable((short)nx, (short)ny))
						continue;
					bool diagonal = dirs[i, 0] != 0 && dirs[i, 1] != 0;
					// A diagonal step may not cut the corner of a blocked cell.
					if (diagonal && (!m_kMapAttr.isPassable((short)nx, cur.Y) || !m_kMapAttr.isPassable(cur.X, (short)ny)))
						continue;
					int g = cur.G + (diagonal ? DIAGONAL_COST : STRAIGHT_COST);
					int key = ny * sizeX + nx;
					SearchNode next;
					if (nodes.TryGetValue(key, out next))
					{
						if (next.Closed || next.G <= g)
							continue;
					}
					else
					{
						next = new SearchNode { X = (short)nx, Y = (short)ny };
						nodes[key] = next;
					}
					next.G = g;
					next.F = g + Heuristic(nx, ny, sx, sy, tx, ty);
					next.Parent = cur;
					PushOpen(open, next);
					Debug(cur.X, cur.Y, nx, ny, PathFinderNodeType.Open, next.F, next.G);
				}
			}

			if (found == null)
				return -101;

			for (SearchNode n = found; n != null; n = n.Parent)
			{
				Node node = new Node(n.X, n.Y);
				node.G = n.G;
				node.H = n.F - n.G;
				result.Add(node);
			}
			result.Reverse();
			for (int i = 1; i < result.Count; i++)
				result[i].PrevNode = result[i - 1];
			Debug(tx, ty, tx, ty, PathFinderNodeType.Path, found.F, found.G);
			return 0;
		}

		/// <summary>
		/// Binary heap on F (then G, larger first, so deeper nodes win ties).
		/// </summary>
		private static bool Less(SearchNode a, SearchNode b)
		{
			if (a.F != b.F)
				return a.F < b.F;
			return a.G > b.G;
		}

		private static void PushOpen(List<SearchNode> heap, SearchNode node)
		{
			heap.Add(node);
			int i = heap.Count - 1;
			while (i > 0)
			{
				int parent = (i - 1) / 2;
				if (!Less(heap[i], heap[parent]))
					break;
				SearchNode t = heap[i]; heap[i] = heap[parent]; heap[parent] = t;
				i = parent;
			}
		}

		private static SearchNode PopOpen(List<SearchNode> heap)
		{
			SearchNode top = heap[0];
			int last = heap.Count - 1;
			heap[0] = heap[last];
			heap.RemoveAt(last);
			int i = 0;
			while (true)
			{
				int l = i * 2 + 1;
				int r = l + 1;
				int m = i;
				if (l < heap.Count && Less(heap[l], heap[m]))
					m = l;
				if (r < heap.Count && Less(heap[r], heap[m]))
					m = r;
				if (m == i)
					break;
				SearchNode t = heap[i]; heap[i] = heap[m]; heap[m] = t;
				i = m;
			}
			return top;
		}
	}
}
