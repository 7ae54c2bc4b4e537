/*
 * Closes the form named by m_FormID through UIMgr during Init; Excute only marks the behavior as
 * run.
 */
using System;
using UnityEngine;
using UnityForms;

public class Behavior_FormClose : EventTriggerItem_Behavior
{
	public string m_FormID = string.Empty;
	/// <summary>
	/// Filled from m_FormID in Init by Enum.Parse, which throws on a name that is not a G_ID
	/// member.
	/// </summary>
	protected G_ID _FormID;

	public Behavior_FormClose() : base()
	{
	}

	public override void InitExcute()
	{
		m_Excute = false;
	}

	public override void Init()
	{
		// 창 닫기
		_FormID = (G_ID)System.Enum.Parse(typeof(G_ID), m_FormID);

		UIMgr.Instance.Close(_FormID);
	}

	public override bool Excute()
	{
		m_Excute = true;

		// IsPopNext is always true, so this always returns false.
		return IsPopNext() == false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return m_FormID.ToString() + "창을 닫는다.";
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		if (string.IsNullOrEmpty(m_FormID) == true)
		{
			return false;
		}
		return true;
	}
}
