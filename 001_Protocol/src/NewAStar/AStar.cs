/*
 * Finds eight-way paths on grids of up to 512 by 512 cells, then thins them to straight-line
 * waypoints. SimpleAStar.FindPath stores the map and target in fields its helpers read, rewinds a
 * pool of 5000 reusable nodes and clears a visited-cell array before each search. It ranks nodes
 * by summed step cost G plus squared target distance H. Result lists hold pooled nodes, so the
 * next FindPath on the same instance overwrites them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode;


using UnityEngine;



namespace NewAStar
{
	public class Node
	{
		public int H;
		public int G;
		
		public short X;
		public short Y;
		public Node PrevNode;
		/// <summary>
		/// Index into SimpleAStar's neighbour table of the step that reached this node; the start
		/// node uses -1.
		/// </summary>
		public short suridx;
	
		public Node(short x,short y)
		{
			Init();
			X = x;
			Y = y;
		}
		
		public void Init()
		{
			H = 0;
			G = 0;
			X = 0;
			Y = 0;
			PrevNode = null;
			suridx = 0;
		}
		
		public void SetXY(short x,short y)
		{
			X = x;
			Y = y;
		}
		
		public static int CalcH(short x,short y,short tx,short ty )
		{
			int h = 0;
		
			// No square root is taken: from (0,0) to target (3,4), H is 9 + 16 = 25.
			h = (tx - x)*(tx - x)+(ty - y)*(ty - y);
			return h;
		}
		
		public bool IsSamePosition(Node n)
		{
			if( n.X != X )
				return false;
				
			if( n.Y != Y )
				return false;
				
			return true;
		}
		
		public int Compare(Node n)
		{
			// Orders by G + H and breaks ties by smaller H. G 3, H 5 against G 4, H 4 ties at 8
			// and returns 1, so the second node sorts first.
			if( (G + H) == (n.G + n.H) )
			    return H - n.H;
			    
			return (G + H) - (n.G + n.H);
		}
	}
	
	
	public class NodeCompare : IComparer<Node>
	{
		public NodeCompare()
		{
		}
		
		public int Compare(Node x,Node y)
		{
			if( (x.G + x.H) == (y.G+y.H) )
			    return x.H - y.H;
			    
			return (x.G + x.H) - (y.G+y.H);
		}
		
	}
	
	public class NodePoll
	{
		private Node[] nodepoll;
		private int pollsize;
		private int cur;
		
		public NodePoll(int size)
		{
			pollsize = size;
			nodepoll = new Node[pollsize];
			
			for( int i = 0; i < pollsize; i++ )
			{
				nodepoll[i] = new Node(0,0);
			}
			
			cur = 0;
		}
		
		public void Retore()
		{
			cur = 0;
		}
		
		/// <summary>
		/// Hands out nodes in array order and returns null once all are used, until Retore rewinds
		/// the cursor. Init clears data left from the previous search.
		/// </summary>
		public Node GetNode(short x,short y)
		{
			if( cur >= pollsize )
				return null;
				
			Node n = nodepoll[cur++];
		
			n.Init();
			n.SetXY(x,y);
			return n;
		}

		public bool ExistAvailableNode()
		{
			if( cur >= pollsize )
				return false;
				
			return true;	
		}
		
		public int UseCount()
		{
			return cur;
		}
	}
	
	public class SimpleAStar
	{
		public List<Node>  openList;
		public List<Node>  closeList;
		private NodePoll nodepoll;
		private short targetX;
		private short targetY;
		
		private IMapAttr mapAttr = null;
		private SurroundPoint[] surround;
		
		/// <summary>
		/// Holds one flag per cell at y * width + x, set when a cell first gets a node. Its fixed
		/// 512 * 512 size is why FindPath rejects larger maps.
		/// </summary>
		bool[] inarray;
		
		
		public SimpleAStar()
		{
			nodepoll = new NodePoll(5000);
			openList = new List<Node>();
			closeList = new List<Node>();
			
			inarray = new bool[512*512];
			
		// Offsets run round the neighbours starting from (-1,-1); diagonals cost 2 and straight
		// steps cost 1. The index is stored in Node.suridx, so this order drives turn detection.
		surround = new SurroundPoint[8];
		surround[0].x = -1;
		surround[0].y = -1;
		surround[0].g = 2;
		surround[1].x = 0;
		surround[1].y = -1;
		surround[1].g = 1;
		surround[2].x = 1;
		surround[2].y = -1;
		surround[2].g = 2;
		surround[3].x = 1;
		surround[3].y = 0;
		surround[3].g = 1;
		surround[4].x = 1;
		surround[4].y = 1;
		surround[4].g = 2;
		surround[5].x = 0;
		surround[5].y = 1;
		surround[5].g = 1;
		surround[6].x = -1;
		surround[6].y = 1;
		surround[6].g = 2;
		surround[7].x = -1;
		surround[7].y = 0;
		surround[7].g = 1;
			mapAttr = null;
		}
		
		private Node _popFromOpenNode()
		{
			if( openList.Count <= 0 )
				return null;
			
			int minValue = 10000000;
			Node n = null;
			Node result = null;
			int nIndex = -1;
			
			for( int i = 0; i < openList.Count; i++ )
			{
				Node nq = openList[i];
				if( nq.G + nq.H <= minValue )
				{
					minValue = nq.G + nq.H;
					n = nq;
					nIndex = i;
				}
			}
			
			result = n;

			if( nIndex >= 0 )
				openList.RemoveAt(nIndex);

			
			
			return result;
		}
		
		private void _addToOpenList(Node n)
		{
			openList.Add(n);
		}
		
		private Node _findNode(short x,short y,List<Node> list)
		{
			foreach( Node n in list )
			{
				if( n.X == x && n.Y == y )
					return n;
			}
			
			return null;
		}

		private bool _InList(short x, short y)
		{
			if (y < 0 || y >= mapAttr.GetSizeY())
				return false;
			if (x < 0 || x >= mapAttr.GetSizeX())
				return false;

			return inarray[y * mapAttr.GetSizeX() + x];
		}

		private void AddInList(short x,short y){
			if (y < 0 || y >= mapAttr.GetSizeY())
				return;
			if (x < 0 || x >= mapAttr.GetSizeX())
				return;

			inarray[y * mapAttr.GetSizeX() + x] = true;
		}

		private bool isPassable(short x,short y,SurroundPoint spt)
		{
			if( mapAttr == null )
				return true;
				
			// A diagonal step needs the target cell plus at least one of the two cells beside the
			// corner. From (5,5) by (1,1), that means (6,6) plus either (6,5) or (5,6).
			if (spt.x != 0 && spt.y != 0)
			{
				if( !mapAttr.isPassable((short)(x+spt.x),(short)(y+spt.y)) )
					return false;
					
				if( mapAttr.isPassable((short)(x+spt.x),(short)(y)) ||
					mapAttr.isPassable((short)(x),(short)(y+spt.y)) )
					return true;

			}
			else 
				return mapAttr.isPassable((short)(x+spt.x),(short)(y+spt.y));
			
			return false;
		}
		
		private void _spread(short x,short y,int newG,Node prevN,short suridx)
		{
			// A cell that already got a node is never re-scored, so the first arrival keeps its G.
			// A drained pool drops the neighbour silently.
			if(_InList(x,y))
				return;

			Node n = nodepoll.GetNode(x,y);
			
			if( n == null )
				return;
				
			n.H = Node.CalcH(n.X,n.Y,targetX,targetY);
			n.G = prevN.G + newG;
			n.PrevNode = prevN;
			n.suridx = suridx;
			
			//이전 노드의 방향이 다를경우에 H 를 증가시킨다(최단아닌것은 후위에 있도록)
			if( prevN.suridx != -1 && prevN.suridx != suridx )
			    n.H++;
			    
			_addToOpenList(n);
			
			AddInList(n.X,n.Y);
		}
		
		/// <summary>
		/// Returns 0 on success, with start == target giving an empty result. Returns -2 or -3 when
		/// the start or target cell is blocked, -101 for oversized maps or no path, and -102 when
		/// the pool runs out.
		/// </summary>
		public int FindPath(IMapAttr attr,short sx,short sy,short tx,short ty,ref List<Node> result)
		{
			// MaxSize 초과하면 return -101
			if (attr.GetSizeX() > 512 || attr.GetSizeY() > 512)
			{
				TsLog.LogError("Max MapSize is Over... Please Change SimpleAStar Map Size : bool[] inarray");
				return -101;
			}
			int errorvalue = 0;
			
			if( sx == tx && sy == ty )
			{
				result.Clear();
				return 0;
			}
				
			if( !attr.isPassable(sx,sy) )
				return -2;
				
			if( !attr.isPassable(tx,ty) )
				return -3;
				
			mapAttr = attr;
			targetX = tx;
			targetY = ty;
			
			nodepoll.Retore();
			
			openList.Clear();
			closeList.Clear();

			// Flags left from the previous search would otherwise block cells; all 262144 are
			// cleared whatever the map size.
			for (int i=0; i<512*512; i++)
			{
				inarray[i] = false;
			}
			
			// >> 시작점
			Node start = nodepoll.GetNode(sx,sy);
			if( start == null )
				return -102;		// 너무 길찾기 복잡해서 실패함
				
			start.H = Node.CalcH(start.X,start.Y,targetX,targetY);
			start.G = 0;
			start.suridx = -1;
			
			_addToOpenList(start);
			AddInList(start.X,start.Y);
			Node last = null;
			
			while(true)
			{
				if( !nodepoll.ExistAvailableNode() )
				{
					result.Clear();
					errorvalue = -102;	// 너무 길찾기 복잡해서 실패함
					break;
				}
				
				last = _popFromOpenNode();
				
				if( last == null )		// 찾기 실패한 경우
				{
					result.Clear();
					errorvalue = -101;	// 목적지 도달 불가능
					break;
				}
				
				closeList.Add(last);
				AddInList(start.X,start.Y);
				
				if( last.X == tx && last.Y == ty )
					break;				
				
				for( short i = 0; i < surround.Length; i++ )
				{
					SurroundPoint point = surround[i];
					
					if( !isPassable(last.X,last.Y,point) )
						continue;
					
					_spread((short)(last.X + point.x),(short)(last.Y + point.y),point.g,last,i);
				}
			}
			
			if( nodepoll.UseCount() > 500 && errorvalue != 0)
				return errorvalue;
			
			// Follows PrevNode links back from the last closed node, then reverses, so result[0]
			// is the start.
			last = closeList[closeList.Count-1];
			result.Clear();
			
			while( last != null )
			{
				result.Add(last);
				last = last.PrevNode;
			}
			
			result.Reverse();
			
			return errorvalue;
		}
		
		/// <summary>
		/// Appends without clearing. With path A, B, C where A to B is clear and A to C is blocked,
		/// B is added and becomes the anchor for later checks.
		/// </summary>
		public void LinePassCheck(IMapAttr attr,List<Node> path,ref List<Node> result)
		{
			if( path.Count <= 0 )
				return;
				
			Node start = path[0];
			Node self = start;
			
			for( int i = 1; i < path.Count; i++ )
			{
				Node n = path[i];
			
				if( CollisionLine(attr, start.X, start.Y, n.X, n.Y) == true )
				{
					result.Add(self);
					start = self;	
				}
				
				self = n;
			}
		}
		
		
		
		/// <summary>
		/// Steps along the longer axis from cell centres and truncates to cells. From (0,0) to
		/// (4,2) it takes 4 steps of (1, 0.5) and tests cells (0,0), (1,1), (2,1), (3,2) and (4,2)
		/// with isMoveable rather than isPassable.
		/// </summary>
		private bool CollisionLine(IMapAttr attr, int x1,int y1,int x2,int y2)
		{
			// 직선으로 갈수 없을경우 true
	 		
	 		int deltax = 0;
	 		int i;

			float SX, SY;
			float stepX, stepY;
			
            i = Math.Abs(x2 - x1);
            if (Math.Abs(y2 - y1) > i)
                i = Math.Abs(y2 - y1);

            stepX = ((float)(x2 - x1) / (float)i);
            stepY = ((float)(y2 - y1) / (float)i);
			
			SX = (float)x1 + 0.500000f;	// Half Corrention
			SY = (float)y1 + 0.500000f;	// Half Corrention

			for(deltax=0;deltax<=i;deltax++)
			{
				short tx = ((short)(SX));
			    short ty = ((short)(SY));
				
				if( !attr.isMoveable((short)(tx),(short)(ty)) )						
		    		return true;
				  
				SX += stepX;
				SY += stepY;
			}
	
			return false;
		}
	}
}
