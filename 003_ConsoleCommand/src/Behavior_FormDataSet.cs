/*
 * Pushes a localized text and an image into an open form that implements IUIData. Init resolves
 * m_FormID to a G_ID, fetches the form and applies both values. Excute only fetches the form
 * again, returning true while it is open and false once it is gone.
 */
using System;
using UnityEngine;
using UnityForms;

public class Behavior_FormDataSet : EventTriggerItem_Behavior
{
	public string m_FormID = string.Empty;
	public string m_TextKey = string.Empty;
	public string m_ImageKey = string.Empty;

	protected G_ID _FormID;
	protected EzForm _OpenForm = null;

	public Behavior_FormDataSet() : base()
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
		_OpenForm = NrTSingleton<FormsManager>.Instance.GetForm(_FormID);
		// A null form fails the is test, so nothing is applied when the form is not open.
		if (_OpenForm is IUIData)
		{
			IUIData form = _OpenForm as IUIData;
			string strText = NrTSingleton<EventTriggerMiniDirection>.Instance.GetText(m_TextKey);
			// An empty lookup result leaves the form's current text in place; IsVaildValue does
			// not require m_TextKey or m_ImageKey.
			if (string.IsNullOrEmpty(strText) == false)
			{
				form.SetText(strText);
			}

			UIBaseInfoLoder prefab = null;
			// prefab stays null when the key is not found, and then SetTexture is skipped.
			NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(m_ImageKey, ref prefab);
			if (prefab != null)
			{
				form.SetTexture(prefab);
			}

		}
	}

	public override bool Excute()
	{
		m_Excute = true;

		_OpenForm = NrTSingleton<FormsManager>.Instance.GetForm(_FormID);
		if (_OpenForm == null)
		{
			return false;
		}

		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return m_FormID.ToString() + "창에 " + m_TextKey + "텍스트를 출력하고 " + m_ImageKey + " 이미지를 보여준다.";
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
