using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

/// <summary>
/// 영지 Map 길찾기 Node class
/// </summary>
public class TerritoryPathNode
{
    public int nodeId;                      // pahtNode 번호
    public List<int> linkedNodes = new List<int>();     // 연결 될 Node 集
    public Vector3 localPosition;           // 현재 Node의 위치
    public GameObject sphere;               // NodeId를 표시하는 Sphere Object
    private Dictionary<int, float> distances = new Dictionary<int, float>();    // 목적지 Node까지의 거리
    private Dictionary<int, GameObject> lines = new Dictionary<int, GameObject>();      //Node와 Node를 연결하는 Line
    private Label LB_id;

    public TerritoryPathNode()
    {
    }

    #region PUBLIC_METHOD

    /// <summary>
    /// Node 번호와 위치값을 설정
    /// </summary>
    /// <param name="_nodeId"></param>
    /// <param name="_localPosition"></param>
    public void Init(int _nodeId, Vector3 _localPosition)
    {
        nodeId = _nodeId;
        localPosition = _localPosition;
    }

    /// <summary>
    /// Node의 경로Node를 추가
    /// </summary>
    /// <param name="linkedNode"></param>
    public void AddLinkedNode(int linkedNode)
    {
        if (linkedNodes.Contains(linkedNode))
        {
            return;
        }

        linkedNodes.Add(linkedNode);

        ShowLink(linkedNode);
    }

    /// <summary>
    /// Node의 경로Node를 제거
    /// </summary>
    /// <param name="linkedNode"></param>
    public void RemoveLinkedNode(int linkedNode)
    {
        if (false == linkedNodes.Contains(linkedNode))
        {
            return;
        }

        linkedNodes.Remove(linkedNode);

        InvisibleLink(linkedNode);
    }

    /// <summary>
    /// Node의 정보를 Setting, PathNode txt파일이 생성될 인자
    /// </summary>
    /// <returns></returns>
    public string GetNodeInfo()
    {
        // One field per column plus one per link: 3 links give 4 + 3 = 7 fields, each followed by
        // a tab.
        int info_num = (int) TerritoryPathManager.eColumType.LINKED_NODES + linkedNodes.Count;
        string[] values = new string[info_num];
        values[(int)TerritoryPathManager.eColumType.NODE_ID] = nodeId.ToString();
        values[(int)TerritoryPathManager.eColumType.LOCAL_POS_X] = localPosition.x.ToString(System.Globalization.CultureInfo.InvariantCulture);
        values[(int)TerritoryPathManager.eColumType.LOCAL_POS_Y] = localPosition.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        values[(int)TerritoryPathManager.eColumType.LOCAL_POS_Z] = localPosition.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
        for (int i = 0; i < linkedNodes.Count; ++i)
        {
            values[(int)TerritoryPathManager.eColumType.LINKED_NODES + i] = linkedNodes[i].ToString();
        }

        string value = string.Empty;
        for (int i = 0; i < info_num; ++i)
        {
            // Each field ends with a tab, so the line ends with one too; the loader reads that as
            // an empty column and skips it.
            value = string.Format("{0}{1}\t", value, values[i]);
        }

        return value;
    }

    /// <summary>
    /// 두개의 Node간 거리 계산 
    /// </summary>
    public void CalcLinkDistances()
    {
        // Fills distances on both ends of each link, so a link listed by only one node still
        // becomes two-way in the path search.
        foreach (int linkedNodeId in linkedNodes)
        {
            if (distances.ContainsKey(linkedNodeId))//거리가 이미 존재한다면 건너뛴다.
                continue;

            TerritoryPathNode otherNode = TerritoryPathManager.Instance.GetPathNode(linkedNodeId);
            if(otherNode == null)
                continue;

            Vector3 posDiff = localPosition - otherNode.localPosition;
            // This is squared distance, so path costs add squared lengths: a route with two
            // 10-unit steps (200) beats one 20-unit step (400).
            float distance = Mathf.Abs(posDiff.sqrMagnitude);
            distances[linkedNodeId] = distance;
            // Mutual store so the other node's own loop skips this pair.
            otherNode.AddLinkDistance(nodeId, distance);        // 상대방 Node에서도 해당 Node에 대한 거리를 저장
        }
    }

    /// <summary>
    /// 상대 Node와의 거리 저장
    /// </summary>
    /// <param name="fromId"></param>
    /// <param name="distance"></param>
    private void AddLinkDistance(int fromId, float distance)
    {
        distances[fromId] = distance;
    }

    /// <summary>
    /// 거리 리스트 반환
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, float> GetLinkDistances()
    {
        return distances;
    }

    /// <summary>
    /// Node의 Sphere 생성, label 생성, Node와 Node간 Line 생성
    /// </summary>
    public void ShowNode()
    {
        DLG_TerritoryMain territory = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
        if (territory == null) return;

        Transform parent = territory.container.formUI.transform;
        // Node의 Sphere 생성
        sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        sphere.name = "BALL";
        sphere.transform.parent = parent;
        sphere.transform.localPosition = localPosition;
        sphere.transform.localScale = new Vector3(20, 20, 20);
        sphere.layer = LayerMask.NameToLayer("GUI");
        // The sphere component carries the node id so editor picking can find the node from the
        // hit object.
        sphere.AddComponent<TerritoryPathNodeSphere>().nodeId = nodeId;

        // Node에 label 생성
        ShowID();

        // Node와 Node간 Line 생성
        foreach (int targetId in linkedNodes)
        {
            // Each line is drawn only by the lower-id node, so a two-way link draws once.
            if (targetId <= nodeId)
                continue;

            CreateLink(targetId);
        }
    }

    /// <summary>
    /// Node의 Sphere, label, Node와 Node간의 Line 제거
    /// </summary>
    public void InvisibleNode()
    {
        if (sphere == null)
            return;

        // The sphere is the label's parent, so destroying it also removes the label, but LB_id is
        // not cleared and stays a destroyed reference.
        GameObject.DestroyImmediate(sphere);
        foreach (KeyValuePair<int, GameObject> line in lines)
        {
            GameObject.DestroyImmediate(line.Value);
        }
        lines.Clear();

        if (LB_id != null)
        {
            GameObject.DestroyImmediate(LB_id.gameObject);
        }
    }

    /// <summary>
    /// Node에 label 생성
    /// </summary>
    public void ShowID()
    {
        if (sphere == null)
            return;

        if (LB_id == null)
        {
            GameObject obj = new GameObject(nodeId.ToString());

            LB_id = obj.AddComponent<Label>();
            obj.gameObject.transform.parent = sphere.transform;
            obj.gameObject.transform.localPosition = new Vector3(-0.1f, 0.3f, -1);
            obj.gameObject.layer = LayerMask.NameToLayer("GUI");

            LB_id.anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER;
        }

        LB_id.SetText(nodeId.ToString());
    }

    #endregion

    #region PRIVATE_METHOD

    /// <summary>
    /// Node와 Node간의 Line 생성
    /// </summary>
    /// <param name="targetId"></param>
    private void ShowLink(int targetId)
    {
        // Matches ShowNode: only the lower id of a pair draws the line, and only while the node is
        // shown.
        if (sphere == null || targetId < nodeId)
            return;

        CreateLink(targetId);
    }

    /// <summary>
    /// Node와 Node간의 Line 제거
    /// </summary>
    /// <param name="targetId"></param>
    private void InvisibleLink(int targetId)
    {
        // Only the lower-id node holds the line, so on the other side this finds nothing.
        if (sphere == null)
            return;

        if (!lines.ContainsKey(targetId))
            return;

        GameObject.DestroyImmediate(lines[targetId]);
        lines.Remove(targetId);
    }

    /// <summary>
    /// Node와 Node간의 Line 생성
    /// </summary>
    /// <param name="targetId"></param>
    private void CreateLink(int targetId)
    {
        if (lines.ContainsKey(targetId))
            return;

        DLG_TerritoryMain territory = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
        if (territory == null) return;

        Transform parent = territory.container.formUI.transform;

        Vector3 targetPos = TerritoryPathManager.Instance.GetNodeLocalPosition(targetId);
        GameObject targetObject = new GameObject(string.Format("{0}_to_{1}", nodeId, targetId));
        targetObject.transform.parent = parent;
        // The line is placed at z -5 to sit in front of the map, while its end points use the
        // nodes' local positions.
        targetObject.transform.localPosition = new Vector3(0, 0, -5);
        targetObject.transform.localScale = Vector3.one;
        targetObject.layer = LayerMask.NameToLayer("GUI");

        LineRenderer lineRenderer = targetObject.AddComponent<LineRenderer>();
        lineRenderer.useWorldSpace = false;
        lineRenderer.SetPosition(0, localPosition);
        lineRenderer.SetPosition(1, targetPos);
        lineRenderer.SetWidth(3.5f, 3.5f);
        // Keyed by target id so InvisibleLink can find and destroy it.
        lines[targetId] = targetObject;
    }

    #endregion
}

/// <summary>
/// 영지 Map 길찾기 Sphere class
/// </summary>
public class TerritoryPathNodeSphere : MonoBehaviour
{
    public int nodeId = -1;
}
