using UnityEngine;
using GameDefine;
using GameMessage;

//스트럭쳐를 이런식으로 사용하지 마세요.
//스트럭쳐는 Value Type입니다.
//함수에서 인자로 넘기면 복사해서 넘어가요. (by value. C++의 call by value와 같습니다.)

public struct USER_INFO
{
    public short m_shSectionID;
    public string m_strName;
    public sbyte m_sbStatus;
    public float m_fX, m_fY;
}

/// <summary>
/// Being a struct, it is copied on assignment and when passed by value.
/// </summary>
public struct MONSTER_GROUP_INFO
{
    public short m_shMonsterInstanceIndex;
    public short m_shMonsterIndex;
    public sbyte m_sbStatus;
    public float m_fX;
    public float m_fZ;

    /// <summary>
    /// The target position is stored apart from the current position.
    /// </summary>
    public float m_TargetfX;
    public float m_TargetfZ;
}
