/// <summary>
/// Passes when the character's map index and section equal the configured castle and section IDs
/// and IsRange also returns true. IsVaildValue requires all four fields, including X and Y, to be
/// nonzero.
/// </summary>
public class StateCondition_MapIn : EventTriggerItem_StateCondition
{
    public int m_MapInCatleID = 0;
    public int m_MapInSectionID = 0;
    public int m_MapInX = 0;
    public int m_MapInY = 0;

    public StateCondition_MapIn()
    {
    }

    public override bool IsVaildValue()
    {
        if (0 == m_MapInCatleID || 0 == m_MapInSectionID || 0 == m_MapInX || 0 == m_MapInY)
        {
            return false;
        }

        return true;
    }

    public override bool Verify()
    {
        NrMyCharInfo charInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (null != charInfo)
        {
            // The int fields are cast to short and byte before comparing, so out-of-range values
            // wrap; for example, a section ID of 257 compares as 1.
            if (charInfo.m_kCharMapInfo.m_siMapIndex == (short)m_MapInCatleID &&
                charInfo.m_kCharMapInfo.m_siSectionID == (byte)m_MapInSectionID &&
                IsRange())
            {
                return true;
            }
        }
        return false;

    }

    public bool IsRange()
    {
        NrCharBase pClickChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
        if (pClickChar == null)
            return false;

        return false;
    }

    public override string GetComment()
    {
        return "DungeonID : " + m_MapInCatleID.ToString() + "SectionID : " + m_MapInSectionID.ToString() +
            "X : " + m_MapInX.ToString() + "Y : "+ m_MapInY.ToString() + " 위치에 있으면";
    }
}
