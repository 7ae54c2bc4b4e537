/// <summary>
/// The kind of a crafting skill row (MAKING_SKILL.m_bySkillType). Quest skills are listed after
/// the others and answer NrTable_Making_Skill_Manager.Is_Quest_Skill.
/// </summary>
public enum eSKILL_TYPE_TOOLTIP_KIND : byte
{
	TOOLTIP_KIND_QUEST = 1,
}
