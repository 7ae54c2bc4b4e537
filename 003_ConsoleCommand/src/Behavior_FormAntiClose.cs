/*
 * Sets or clears the force-anti-close flag on a form that is already open, found by the enum name
 * in m_FormID. Excute does the parse and the lookup itself, so Init has nothing to do. InitExcute
 * drops the cached form, so a rerun looks it up again.
 */
using System;
using UnityEngine;
using UnityForms;

public class Behavior_FormAntiClose : EventTriggerItem_Behavior
{
	public string m_FormID = string.Empty;
	public bool m_AntiClose = true;
	protected G_ID _FormID;
	protected EzForm _OpenedForm = null;

	public Behavior_FormAntiClose() : base()
	{
	}

	public override void InitExcute()
	{
		m_Excute = false;
		_OpenedForm = null;
	}

	public override void Init()
	{

	}

	public override bool Excute()
	{
		m_Excute = true;

		// Enum.Parse throws if m_FormID is not a G_ID member name; IsVaildValue only checks that
		// it is non-empty.
		_FormID = (G_ID)System.Enum.Parse(typeof(G_ID), m_FormID);
		_OpenedForm = NrTSingleton<FormsManager>.Instance.GetForm(_FormID);
		// A form that is not open is left alone, because no form is loaded here.
		if (_OpenedForm == null)
		{
			return false;
		}

		_OpenedForm.forceAntiClose = m_AntiClose;

		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return "열려있는 " + m_FormID + "창을 강제로 닫을 수 없다 - " + m_AntiClose;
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
