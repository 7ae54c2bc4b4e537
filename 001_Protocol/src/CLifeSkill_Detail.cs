/// <summary>
/// Level and experience the player holds in one life skill, stored per skill type by
/// NrLifeSkillInfo_Manager.
/// </summary>
public class CLifeSkill_Detail
{
    public int m_i32SkillType;                          // 스킬 타입
    public int m_i32SkillLevel;                         // 스킬레벨
    public long m_i64SkillExp;                          // 스킬경험치
}
