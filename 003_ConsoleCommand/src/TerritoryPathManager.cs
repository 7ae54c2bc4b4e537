using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// 영지 Map 길찾기 다익스트라 class
/// </summary>
class DijkstraPathFinder
{
    // pathID,  linked pathID, add distance
    private Dictionary<int, Dictionary<int, float>> vertices = new Dictionary<int, Dictionary<int, float>>();

    /// <summary>
    /// 경로 Node와 연결 거리를 추가한다.
    /// </summary>
    /// <param name="pathId"></param>
    /// <param name="edges"></param>
    public void add_vertex(int pathId, Dictionary<int, float> edges)
    {
        // Nodes with no edges are left out of the graph, so they can be neither start nor finish
        // of a path.
        if (edges == null || edges.Count <= 0)
            return;

        // Keeps the caller's dictionary by reference; Init later clears it, and that is the node's
        // own distance table.
        vertices[pathId] = edges;
    }

    /// <summary>
    /// 시작(start) 지점부터 종료(finish)지점의 길을 알려준다.
    /// </summary>
    /// <param name="start"></param>
    /// <param name="finish"></param>
    /// <returns></returns>
    public Stack<int> shortest_path(int start, int finish)
    {
        Dictionary<int, int> previous = new Dictionary<int, int>();
        Dictionary<int, int> distances = new Dictionary<int, int>();
        List<int> nodes = new List<int>();
        Stack<int> path = null;
        
        foreach(KeyValuePair<int, Dictionary<int, float>> vertex in vertices)
        {
            if (vertex.Key == start)
            {
                distances[vertex.Key] = 0;
            }
            else
            {
                // int.MaxValue stands for "not reached yet".
                distances[vertex.Key] = int.MaxValue;
            }

            nodes.Add(vertex.Key);
        }

        while (nodes.Count != 0)
        {
            // Every pass fully re-sorts the open list, so the search is O(V^2 log V); fine for a
            // small waypoint graph.
            nodes.Sort(delegate(int x, int y)
            {
                // The subtraction stays in range because distances are non-negative and at most
                // int.MaxValue.
                return distances[x] - distances[y];
            });

            int smallest = nodes[0];
            nodes.Remove(smallest);

            if (smallest == finish && distances[smallest] != int.MaxValue)
            {
                path = new Stack<int>();
                // start has no previous entry, so the walk stops there and start is pushed
                // separately; when start equals finish the path is just [start].
                while (previous.ContainsKey(smallest))
                {
                    path.Push(smallest);
                    smallest = previous[smallest];
                }

                path.Push(start);

                break;
            }

            // All remaining nodes are unreachable from start, so finish cannot be reached and the
            // result stays null.
            if (distances[smallest] == int.MaxValue)
            {
                break;
            }

            foreach (KeyValuePair<int, float> neighbor in vertices[smallest])
            {
                // Adding a weight to int.MaxValue in float is never smaller, so unreached nodes
                // cannot relax neighbors.
                float alt = distances[smallest] + neighbor.Value;
                // Throws KeyNotFoundException if a neighbor has no vertex of its own; links are
                // symmetric after CalcNodeDistances, so every neighbor is itself a vertex.
                if (alt < distances[neighbor.Key])
                {
                    // Truncated to int, so squared distances such as 12.7 count as 12; ties can
                    // pick a different but equally short route.
                    distances[neighbor.Key] = (int)alt;
                    previous[neighbor.Key] = smallest;
                }
            }
        }

        return path;
    }

    public void Init()
    {
        foreach (KeyValuePair<int, Dictionary<int, float>> vertex in vertices)
        {
            // Clears the dictionaries owned by each TerritoryPathNode, so their distance tables
            // are empty until CalcLinkDistances runs again.
            vertex.Value.Clear();
        }
        vertices.Clear();
    }
}

/// <summary>
/// 영지 Map 목표지점 찾기 class
/// </summary>
public class TerritoryPathManager : NrTSingleton<TerritoryPathManager>
{
    // node tab파일 인덱스
    public enum eColumType
    {
        NODE_ID = 0,
        LOCAL_POS_X,
        LOCAL_POS_Y,
        LOCAL_POS_Z,
        /// <summary>
        /// Links take every column from here to the end of the line; the parser does not enforce
        /// the limit of four.
        /// </summary>
        LINKED_NODES,   // Max 4
    }

    private static readonly string PATH_TERRITORY = "Resources/Path/path_territory.txt";

    public bool IsLoaded { get; set; }
    private DijkstraPathFinder pathFinder; // 다익스트라 길찾기 class
    private Dictionary<int, TerritoryPathNode> pathNodes = new Dictionary<int,TerritoryPathNode>(); // pathNods

    private TerritoryPathManager()
    {
    }

    #region PUBLIC_METHOD

    /// <summary>
    /// 다익스트라 길찾기 class 해제, pathNods 초기화
    /// </summary>
    public void Clear()
    {
        pathFinder = null;
        pathNodes.Clear();
    }

    /// <summary>
    /// 초기화, pathNods 데이터 설정
    /// </summary>
    public bool Initialize()
    {
        pathFinder = new DijkstraPathFinder();

        Load();

        return true;
    }

    /// <summary>
    /// pathNods 데이터 설정
    /// </summary>
    public void Load()
    {
        pathNodes.Clear();

        // path txt파일에서 pathNodes의 인자 설정
        try
        {
            // Resources.Load takes a path relative to a Resources folder without extension, here
            // "Path/path_territory".
            string fileName = PATH_TERRITORY.Replace("Resources/", string.Empty).Replace(".txt", string.Empty);
            TextAsset textAsset = Resources.Load( fileName ) as TextAsset;
            // A missing asset makes textAsset null; the NullReferenceException is caught, logged,
            // and Load returns before the link check.
            Stream stream = new MemoryStream(textAsset.bytes);
            using (StreamReader streamReader = new StreamReader(stream))
            {
                while (streamReader.EndOfStream == false)
                {
                    TerritoryPathNode node = GetNodeFromLine(streamReader.ReadLine());
                    if (node != null)
                    {
                        // A later line with the same id replaces an earlier one; unparsable lines
                        // are skipped.
                        pathNodes[node.nodeId] = node;
                    }
                }
            }
        }
        catch (Exception e)
        {
            TsLog.Log(e);
            return;
        }

        // Must run before CalcNodeDistances and InitPathFinder so links to absent nodes give no
        // distances and no edges to unknown vertices.
        ChekcValidLink();       // 경로 유효체크

        // Distances already in a node's table are kept, so after editing positions a node needs a
        // new instance to get new distances.
        CalcNodeDistances();    // 거리 계산

        InitPathFinder();       // 다익스트라 길찾기 class에 데이터 설정

        IsLoaded = true;
    }

    /// <summary>
    /// path txt파일에 pathNods의 인자 설정
    /// </summary>
    public void Save()
    {
        // Writes into the project's Assets folder, which only exists as a writable folder in the
        // editor.
        string path = string.Format("{0}/{1}", Application.dataPath, PATH_TERRITORY);
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        using (StreamWriter writer = new StreamWriter(path))
        {
            List<int> nodeIds = new List<int>(pathNodes.Keys);
            // Sorted so the saved file lists nodes in id order.
            nodeIds.Sort();
            foreach (int nodeId in nodeIds)
            {
                writer.WriteLine(pathNodes[nodeId].GetNodeInfo());
            }
        }
    }

    /// <summary>
    /// Node 번호로 pathNodes를 찾아 반환
    /// </summary>
    /// <param name="nodeId"></param>
    /// <returns></returns>
    public TerritoryPathNode GetPathNode(int nodeId)
    {
        if (false == pathNodes.ContainsKey(nodeId))
        {
            return null;
        }

        return pathNodes[nodeId];
    }

    /// <summary>
    /// 모든 pathNodes를 반환
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, TerritoryPathNode> GetPathNodes()
    {
        return pathNodes;
    }

    /// <summary>
    /// Node 번호로 localPosition를 찾아 반환
    /// </summary>
    /// <param name="nodeId"></param>
    /// <returns></returns>
    public Vector3 GetNodeLocalPosition(int nodeId)
    {
        // Linear scan, though pathNodes is keyed by id; gives Vector3.zero for an unknown id.
        foreach (KeyValuePair<int, TerritoryPathNode> node in pathNodes)
        {
            if (node.Value.nodeId == nodeId)
            {
                return node.Value.localPosition;
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// 새로운 pathNode를 추가
    /// </summary>
    /// <param name="localPosition"></param>
    /// <returns></returns>
    public TerritoryPathNode AddNode(Vector3 localPosition)
    {
        TerritoryPathNode node = new TerritoryPathNode();
        // Reuses the lowest free id from 1 upward, so a removed node's id is given to the next new
        // one.
        node.nodeId = GetNewNodeID();
        node.localPosition = localPosition;
        // Only the id and position are stored; links and distances come later.
        pathNodes[node.nodeId] = node;

        return node;
    }

    /// <summary>
    /// nodeId의 pathNode를 제거
    /// </summary>
    /// <param name="nodeId"></param>
    public void RemoveNode(int nodeId)
    {
        if (pathNodes.ContainsKey(nodeId))
        {
            pathNodes.Remove(nodeId);
        }

        foreach (KeyValuePair<int, TerritoryPathNode> node in pathNodes)
        {
            // Also removes every link to the deleted id, so no node still refers to it.
            node.Value.RemoveLinkedNode(nodeId);
        }
    }

    /// <summary>
    /// pathNode의 link를 추가
    /// </summary>
    /// <param name="fromId"></param>
    /// <param name="toId"></param>
    public void AddLink(int fromId, int toId)
    {
        // Links are two-way; negative ids are refused on either side, and an unknown id only stops
        // its own half.
        if (fromId == toId)
            return;

        if (pathNodes.ContainsKey(fromId) && toId >= 0)
        {
            pathNodes[fromId].AddLinkedNode(toId);
        }

        if (pathNodes.ContainsKey(toId) && fromId >= 0)
        {
            pathNodes[toId].AddLinkedNode(fromId);
        }
    }

    /// <summary>
    /// pathNode의 link를 제거
    /// </summary>
    /// <param name="fromId"></param>
    /// <param name="toId"></param>
    public void RemoveLink(int fromId, int toId)
    {
        if (fromId == toId)
            return;

        if (pathNodes.ContainsKey(fromId) && toId >= 0)
        {
            pathNodes[fromId].RemoveLinkedNode(toId);
        }

        if (pathNodes.ContainsKey(toId) && fromId >= 0)
        {
            pathNodes[toId].RemoveLinkedNode(fromId);
        }
    }

    #endregion

    #region PRIVATE_METHOD

    /// <summary>
    /// 새로운 pathNode ID 반환
    /// </summary>
    /// <returns></returns>
    private int GetNewNodeID()
    {
        // If ids 1..Count are all used, Count + 1 is free, because Count keys cannot cover
        // 1..Count and another id too.
        for (int i = 1; i <= pathNodes.Count; ++i)
        {
            if (false == pathNodes.ContainsKey(i))
            {
                return i;
            }
        }

        return pathNodes.Count + 1;
    }

    /// <summary>
    /// line의 파라미터를 파싱하여 pathNode 반환
    /// </summary>
    /// <param name="line"></param>
    /// <returns></returns>
    private TerritoryPathNode GetNodeFromLine(string line)
    {
        string[] values = line.Split(new char[] { '\t' });
        // Fewer than four columns means no full position, so the line is skipped.
        if (values.Length < 4)
        {
            return null;
        }

        // nodeId
        bool bParse = false;
        int nodeId = -1;
        float value = 0.0f;

        bParse = ParseValue(values[(int)eColumType.NODE_ID], ref nodeId);
        if (false == bParse)
        {
            return null;
        }

        // localPosition
        Vector3 localPosition;

        bParse = ParseValue(values[(int)eColumType.LOCAL_POS_X], ref value);
        if (false == bParse)
        {
            return null;
        }
        localPosition.x = value;
        
        bParse = ParseValue(values[(int)eColumType.LOCAL_POS_Y], ref value);
        if (false == bParse)
        {
            return null;
        }
        localPosition.y = value;

        bParse = ParseValue(values[(int)eColumType.LOCAL_POS_Z], ref value);
        if (false == bParse)
        {
            return null;
        }
        localPosition.z = value;

        // Node의 링크(4개까지 가능)
        List<int> linkedNodes = new List<int>();
        // Example: "7\t1.5\t2\t0\t3\t9\t" splits into 7 values with an empty last one, giving
        // maxLink 3 and links 3 and 9.
        int maxLink = values.Length - (int)eColumType.LINKED_NODES;
        for (int i = 0; i < maxLink; ++i)
        {
            int link = -1;
            string linkDataString = values[(int)eColumType.LINKED_NODES + i];
            // Empty fields, such as the trailing one GetNodeInfo writes, are skipped.
            if (string.IsNullOrEmpty(linkDataString))
            {
                continue;
            }
            bParse = ParseValue(linkDataString, ref link);
            if (false == bParse)
            {
                // One bad link drops the whole node, not just that link.
                return null;
            }
            linkedNodes.Add(link);
        }

        TerritoryPathNode node = new TerritoryPathNode();
        node.nodeId = nodeId;
        node.localPosition = localPosition;
        node.linkedNodes.AddRange(linkedNodes.ToArray());

        return node;
    }

    /// <summary>
    /// string 데이터를 int로 Parsing
    /// </summary>
    /// <param name="value"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    private bool ParseValue(string value, ref int result)
    {
        try
        {
            result = int.Parse(value);
        }
        catch (Exception e)
        {
            TsLog.LogError(e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// string 데이터를 float로 Parsing
    /// </summary>
    /// <param name="value"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    private bool ParseValue(string value, ref float result)
    {
        try
        {
            // float.Parse uses the invariant culture, as do the float ToString calls in GetNodeInfo,
            // so saved and loaded files agree under any culture setting.
            result = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            TsLog.LogError(e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 다익스트라 길찾기 class에 데이터 설정
    /// </summary>
    private void InitPathFinder()
    {
        // Drops the old graph and empties each node's distance table before the new edges are
        // added.
        pathFinder.Init();
        foreach (KeyValuePair<int, TerritoryPathNode> node in pathNodes)
        {
            TerritoryPathNode pathNode = node.Value;
            pathFinder.add_vertex(node.Key, pathNode.GetLinkDistances());
        }
    }

    /// <summary>
    /// pathNodes에 없는 nodeId로의 링크를 제거
    /// </summary>
    private void ChekcValidLink()
    {
        foreach (KeyValuePair<int, TerritoryPathNode> node in pathNodes)
        {
            TerritoryPathNode pathNode = node.Value;
            List<int> invalidNodes = new List<int>();
            foreach (int nodeId in pathNode.linkedNodes)
            {
                if (false == pathNodes.ContainsKey(nodeId))
                {
                    invalidNodes.Add(nodeId);
                }
            }

            // Removed after the loop because a List cannot change while it is being enumerated.
            foreach (int nodeId in invalidNodes)
            {
                pathNode.linkedNodes.Remove(nodeId);
            }
        }
    }

    /// <summary>
    /// 두노드간 거리 계산
    /// </summary>
    private void CalcNodeDistances()
    {
        foreach (KeyValuePair<int, TerritoryPathNode> node in pathNodes)
        {
            TerritoryPathNode pathNode = node.Value;
            pathNode.CalcLinkDistances();
        }
    }

    /// <summary>
    /// 시작(start) 지점부터 종료(finish)지점의 길을 알려준다.
    /// - story map에서 reSet할 경우 계속 Ini이 될수도 있기 때문에 방어로직 추가
    /// </summary>
    public Stack<int> GetPath(int from, int to)
    {
        // If Clear was called before, the path data is loaded again on demand.
        if (pathFinder == null)
        {
            Initialize();
        }

        return pathFinder.shortest_path(from, to);
    }

    /// <summary>
    /// Retruns the local position of the path with the given path index.
    /// pathId : path의 인덱스 번호
    /// </summary>
    public Vector3 GetPosition(int pathId)
    {
        if (pathFinder == null)
        {
            Initialize();
        }

        if (!pathNodes.ContainsKey(pathId))
        {
            return Vector3.zero;
        }

        TerritoryPathNode pathNode = pathNodes[pathId];
        if (pathNode == null)
        {
            return Vector3.zero;
        }

        return pathNode.localPosition;
    }

    #endregion
}
