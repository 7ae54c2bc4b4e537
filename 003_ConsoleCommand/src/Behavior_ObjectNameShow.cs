/*
 * Shows or hides the head-up name displays of characters matching one or more ATB values. Init
 * splits m_ObjectATB on '+', parses each token to a long through the ATB manager, and passes the
 * whole array with m_Show to the character manager in one call. Excute returns false on its first
 * call.
 */
using System;
using UnityEngine;

public class Behavior_ObjectNameShow : EventTriggerItem_Behavior
{
	public string	m_ObjectATB = string.Empty;
	public bool		m_Show = true;

	#region OverrideMethod
	public override void InitExcute()
	{
		m_Excute = false;
	}

	public override void Init()
	{
		// "A+B" gives two tokens and a two-element array; a value without '+' gives one.
		string[] token = m_ObjectATB.Split( '+' );
		long[] nkam = new long[ token.Length ];
		for ( int i = 0; i < token.Length; ++i )
		{
			nkam[i] = NrTSingleton<NkATB_Manager>.Instance.ParseCharATB( token[i] );
		}

		NrTSingleton<NrCharacterManager>.Instance.ShowHideHeadUpEntitys( m_Show, nkam );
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
		return string.Format( "ATB가 {0}인 오브젝트 이름을 {1}", m_ObjectATB, m_Show ? "보여준다." : "감춘다." );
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
		if ( string.IsNullOrEmpty( m_ObjectATB ) )
			return false;

		return true;
	}
	#endregion OverrideMethod
}
