/*
 * Checks whether the player is on a configured map and section near a scene object found by name.
 * Verify first finds the GameObject with GameObject.Find. It then adds up the local positions of
 * the object and all its ancestors into the TargetPos field, and only then compares map index and
 * section and calls IsRange. A missing object, or a summed position of exactly zero, returns false
 * before any map comparison.
 */
using UnityEngine;

public class StateCondition_MapIn_OBJPos : EventTriggerItem_StateCondition
{
    public int m_MapInCatleID = 0;
    public int m_MapInSectionID = 0;

    public string TargetName;
    private Vector3 TargetPos = Vector3.zero;

    public StateCondition_MapIn_OBJPos()
    {
    }

    public override bool IsVaildValue()
    {
        // Only TargetName is required; the map and section IDs may stay zero.
        if (string.IsNullOrEmpty(TargetName))
        {
            return false;
        }

        return true;
    }

    public override bool Verify()
    {
        NrMyCharInfo charInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        GameObject go = GameObject.Find(TargetName);

        if (go == null)
            return false;

        if (GetParentGameObjectPos(go, ref TargetPos) == false)
            return false;


        if (null != charInfo)
        {
            if (charInfo.m_kCharMapInfo.m_siMapIndex == (short)m_MapInCatleID &&
                charInfo.m_kCharMapInfo.m_siSectionID == (byte)m_MapInSectionID &&
                IsRange())
            {
                return true;
            }
        }
        return false;

    }

    public override string GetComment()
    {
        return "DugeonID : " + m_MapInCatleID.ToString() + "SectionID : " + m_MapInSectionID.ToString() +
            "Object :"+ TargetName + " 근처 위치해 있다면";
    }

    public bool IsRange()
    {
        NrCharBase pClickChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
        if (pClickChar == null)
            return false;

        return false;
    }

    public bool GetParentGameObjectPos( GameObject go,ref Vector3 _Pos )
    {
        if ( go == null )
        {
            return false;
        }

        // Raw localPosition values are summed up the parent chain with no parent rotation or scale
        // applied, so a child at (1,0,0) under a parent at (2,3,0) yields (3,3,0).
        _Pos = go.transform.localPosition;

        int iLayerMax = 0;
        while ( go.transform.parent != null )
        {
            go = go.transform.parent.gameObject;
            _Pos.x += go.transform.localPosition.x;
            _Pos.y += go.transform.localPosition.y;
            _Pos.z += go.transform.localPosition.z;

            iLayerMax++;
        }

        if ( _Pos == Vector3.zero )
        {
            return false;
        }

        return true;
    }
}
