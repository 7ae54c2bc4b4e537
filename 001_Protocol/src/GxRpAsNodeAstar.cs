/*
 * Plain data types for search nodes: a node holds a short index, integer scores f, g and h, parent
 * and next links and a child list, and a stack cell links one node onward.
 */
using System.Collections.Generic;

class GxRPIndexList : List<short>
{
	public GxRPIndexList ()
	{
	}
}

public class GxRpAsNode	// RenderPlane AStar Node
{
	public short RPIdx;		// 배열에 저장되는 Index

	public short sMapIdx;

	public int f;			// startで経路を通った場合のスコア（以前の候補の始点からの経路スコアは考慮しない）
	public int g;			// (以前候補の)始点から現在のnodeまでの距離
	public int h;			// sticky;

	// 연결고리..
	public GxRpAsNode	parent;
	public GxRpAsNode	next;

	// 리스트
	public List<GxRpAsNode>	child = new List<GxRpAsNode>(4);
	
	public GxRpAsNode(short idx)
	{
		this.RPIdx = idx;
	}
};

public class GxRasStack
{
	public GxRpAsNode	data;
	public GxRasStack	next;
};
