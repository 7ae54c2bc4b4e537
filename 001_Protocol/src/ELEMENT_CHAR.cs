public class ELEMENT_CHAR
{
    //케릭터 코드와 대표 레어를 들고 있는다, 그리고 케릭터 코드를 통해 해당 케릭터를 본다.
    public string Element_CharCode = string.Empty;
    public byte Element_Rank;
    int Element_CharKind;

    public ELEMENT_CHAR()
    {

    }

    public void InitData()
    {
        Element_CharCode = string.Empty;
        Element_Rank = 0;
        Element_CharKind = 0;
    }

    /// <summary>
    /// Call this after Element_CharCode is set and after character kinds are loaded.
    /// GetCharCharKind only returns the value stored here.
    /// </summary>
    public void SetChar()
    {
        Element_CharKind = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindByCode(Element_CharCode);
    }

    public int GetCharCharKind()
    {
        return Element_CharKind;
    }

    public byte GetCharCharRank()
    {
        return Element_Rank;
    }
}
