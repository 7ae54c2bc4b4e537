/*
 * Makes characters matching one or more ATB values visible. Init splits m_ObjectATB on '+', parses
 * each token through the ATB manager, and calls ShowHide with true and the resulting array. Excute
 * marks itself executed and returns false at once.
 */
using System;
using UnityEngine;

public class Behavior_ObjectShow : EventTriggerItem_Behavior
{
	public string	m_ObjectATB = string.Empty;

	#region OverrideMethod
	public override void InitExcute()
	{
		m_Excute = false;
	}

	public override void Init()
	{
		string[] token = m_ObjectATB.Split( '+' );
		long[] nkam = new long[ token.Length ];
		for ( int i = 0; i < token.Length; ++i )
		{
			nkam[i] = NrTSingleton<NkATB_Manager>.Instance.ParseCharATB( token[i] );
		}

		NrTSingleton<NrCharacterManager>.Instance.ShowHide( true, nkam );
	}

	public override bool Excute()
	{
		m_Excute = true;
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{	
		return string.Format( "ATB가 {0}인 오브젝트를 보여준다.", m_ObjectATB );
	}

	public override float ExcuteTiemSecond()
	{	
		return 0.0f;
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		// An empty value is rejected here; Split on an empty string would still yield one empty
		// token.
		if ( string.IsNullOrEmpty( m_ObjectATB ) )
			return false;

		return true;
	}
	#endregion OverrideMethod
}
