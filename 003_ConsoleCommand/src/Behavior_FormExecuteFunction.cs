/*
 * Runs the trigger hook of an open form. Init resolves m_FormID to a G_ID. Each Excute call then
 * looks the form up and, if it is an EventTriggerFunctionForm, calls its ExecByTrigger.
 */
using System;
using UnityEngine;
using UnityForms;

public class Behavior_FormExecuteFunction : EventTriggerItem_Behavior
{
	public string m_FormID = string.Empty;

	protected G_ID _FormID;
	protected EzForm _OpenForm = null;

	public Behavior_FormExecuteFunction() : base()
	{
	}

	public override void InitExcute()
	{
		m_Excute = false;
		_OpenForm = null;
	}

	public override void Init()
	{
		_FormID = (G_ID)System.Enum.Parse(typeof(G_ID), m_FormID);
	}

	public override bool Excute()
	{
		m_Excute = true;

		_OpenForm = NrTSingleton<FormsManager>.Instance.GetForm(_FormID);
		if (_OpenForm == null)
		{
			return false;
		}

		// Any other form type is treated like a missing form and yields false.
		EventTriggerFunctionForm form = _OpenForm as EventTriggerFunctionForm;
		if (form == null)
		{
			return false;
		}

		// Returns true after the call, so each later call that still finds the form runs
		// ExecByTrigger again.
		form.ExecByTrigger();

		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return m_FormID.ToString() + "의 설정된 기능을 실행한다.";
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
