/*
 * Opens a form and hands it a data string. Init resolves m_FormID and asks FormsManager to load
 * the form; Excute then fetches it and sets its Data to m_data.
 */
using System;
using UnityEngine;
using UnityForms;

public class Behavior_FormOpen : EventTriggerItem_Behavior
{
	public string m_FormID = string.Empty;
	public string m_data = string.Empty;
	protected G_ID _FormID;
	protected EzForm _OpenForm = null;

	public Behavior_FormOpen() : base()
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

		_OpenForm = NrTSingleton<FormsManager>.Instance.LoadForm(_FormID);
	}

	public override bool Excute()
	{
		m_Excute = true;

		// Looked up again instead of reusing the LoadForm result. Returns false when the form is
		// not found and true otherwise, and Data is set again on every call that finds it.
		_OpenForm = NrTSingleton<FormsManager>.Instance.GetForm(_FormID);
		if (_OpenForm == null)
		{
			return false;
		}

		_OpenForm.Data = m_data;

		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return m_FormID.ToString() + "창을 연다.";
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
