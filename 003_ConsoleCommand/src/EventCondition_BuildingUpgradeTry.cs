/*
 * Condition that sets Verify when an upgrade-attempt event names BuildingUnique and its level
 * passes a comparison against BuildingLevel chosen by LevelComparison. IsVerify does the check,
 * and GetComment describes the same choice in text. RegisterEvent and CleanEvent attach and detach
 * it from the shared handler.
 */
using UnityEngine;
using System;
using Protocol.Plugin.Define;

public class EventCondition_BuildingUpgradeTry : EventTriggerItem_EventCondition
{
	/// <summary>
	/// Stored as an int and cast to E_COMPARISON; values outside the handled cases behave as
	/// EQUALS.
	/// </summary>
	public	int 		LevelComparison;
	public	int 		BuildingUnique;
	public	int			BuildingLevel;

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.BuildingUpgradeTry.BuildingUpgradeTry += IsVerify;		
	}
	
	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.BuildingUpgradeTry.BuildingUpgradeTry -= IsVerify;		
	}
	
	public override bool IsVaildValue()
	{
		// A target level must be above 1.
		if(BuildingUnique<=0 || BuildingLevel<=1)
			return false;
		
		return true;		
	}
	
	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_BuildingUpgradeTry AreaMove = e as EventArgs_BuildingUpgradeTry ;		
		
		if(AreaMove==null)
			return ;	
		
		// Other buildings are ignored.
		if(BuildingUnique==AreaMove.m_BuildingUnique)
		{
			// The event level is the one compared: with BuildingLevel 3, an event level of 5
			// passes GREATER and GREATER_OR_EQUAL but fails EQUALS and LESS.
			switch((E_COMPARISON)LevelComparison)
			{
				case E_COMPARISON.EQUALS:
					
					if(BuildingLevel==AreaMove.m_BuildingLevel)
					{
						Verify = true;
					}
					break;				
				case E_COMPARISON.GREATER_OR_EQUAL:

					if(BuildingLevel<=AreaMove.m_BuildingLevel)
					{
						Verify = true;
					}
					break;
				case E_COMPARISON.LESS_OR_EQUAL:

					if(BuildingLevel>=AreaMove.m_BuildingLevel)
					{
						Verify = true;
					}
					break;
				case E_COMPARISON.GREATER:

					// Strictly above the target, so a target of 3 needs at least 4.
					if(BuildingLevel<AreaMove.m_BuildingLevel)
					{
						Verify = true;
					}
					break;
				case E_COMPARISON.LESS:

					if(BuildingLevel>AreaMove.m_BuildingLevel)
					{
						Verify = true;
					}
					break;
				default:
					if(BuildingLevel==AreaMove.m_BuildingLevel)
					{
						Verify = true;
					}
					break;
			}		
		}
	}

	public override string GetComment()
	{
		// The text mirrors the comparison IsVerify uses, with EQUALS as the fallback.
		switch((E_COMPARISON)LevelComparison)
		{
		case E_COMPARISON.EQUALS:
			return string.Format("Unique: {0} 건물이 {1} 레벨로 증축되면 만족합니다.",BuildingUnique,BuildingLevel);
		case E_COMPARISON.GREATER_OR_EQUAL:
			return string.Format("Unique: {0} 건물이 {1} 레벨이상으로 증축될 때마다 매회 만족합니다.",BuildingUnique,BuildingLevel);
		case E_COMPARISON.LESS_OR_EQUAL:
			return string.Format("Unique: {0} 건물이 {1} 레벨이하로 증축될 때마다 매회  만족합니다.",BuildingUnique,BuildingLevel);
		case E_COMPARISON.GREATER:
			return string.Format("Unique: {0} 건물이 {1} 레벨을 초과하여 증축될 때마다 매회 만족합니다.",BuildingUnique,BuildingLevel);
		case E_COMPARISON.LESS:
			return string.Format("Unique: {0} 건물이 {1} 레벨 미만으로 증축되는 매회에만 만족합니다.",BuildingUnique,BuildingLevel);
		default:
			return string.Format("Unique: {0} 건물이 {1} 레벨로 증축되면 만족합니다.",BuildingUnique,BuildingLevel);
		}
	}
}
