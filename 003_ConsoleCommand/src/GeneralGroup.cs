/*
 * Keeps three independent lists of int indices per long key, one each for attack, defense and
 * alliance-support groups. Add methods create a key's list on first use and refuse additions once
 * it holds MAX_GENERAL entries. Remove methods report whether the index was present. The getters
 * lazily yield a key's indices, or nothing for an unknown key. No state is shared between the
 * three group types.
 */
using System.Collections.Generic;

public class GeneralGroup
{	
	public const int MAX_GENERAL = 5;
	
	public enum GROUP_TYPE
	{
		ATTACK,
		DEFENSE,
		ALLIANCE_SUPPORT,
	}	
	
	Dictionary<long, List<int> > m_AttackGroup				= new Dictionary<long, List<int> >();
	Dictionary<long, List<int> > m_DefenseGroup				= new Dictionary<long, List<int> >();
	Dictionary<long, List<int> > m_AllianceSupportGroup		= new Dictionary<long, List<int> >();
	
	public GeneralGroup()
	{
	}
	
	public bool AddAttackGroup(long TID, int idx )
	{
		if ( !m_AttackGroup.ContainsKey( TID ) )
		{
			m_AttackGroup.Add( TID, new List<int>() );
		}
		
		// The cap is checked after the list is created, so a rejected add still leaves a list
		// behind for the key. Duplicates are not checked: the same idx can be added twice and
		// counts toward the cap of 5.
		if ( m_AttackGroup[ TID ].Count >= MAX_GENERAL )
		{
			return false;
		}
		
		m_AttackGroup[ TID ].Add( idx );
		return true;
	}
	
	public bool AddDefenseGroup(long TID, int idx )
	{
		if ( !m_DefenseGroup.ContainsKey( TID ) )
		{
			m_DefenseGroup.Add( TID, new List<int>() );
		}
		
		if ( m_DefenseGroup[ TID ].Count >= MAX_GENERAL )
		{
			return false;
		}
		
		m_DefenseGroup[ TID ].Add( idx );
		return true;
	}
	
	public bool AddAllianceSupportGroup(long TID, int idx )
	{
		if ( !m_AllianceSupportGroup.ContainsKey( TID ) )
		{
			m_AllianceSupportGroup.Add( TID, new List<int>() );
		}
		
		if ( m_AllianceSupportGroup[ TID ].Count >= MAX_GENERAL )
		{
			return false;
		}
		
		m_AllianceSupportGroup[ TID ].Add( idx );
		return true;
	}
	
	public bool RemoveAttackGroup(long TID, int idx )
	{
		if ( m_AttackGroup.ContainsKey( TID ) )
		{
			if ( m_AttackGroup[ TID ].Contains( idx ) )
			{
				// List.Remove drops only the first matching entry, so an idx added twice is still
				// present once after one removal.
				m_AttackGroup[ TID ].Remove( idx );
				return true;
			}
			else
				return false;
		}
		else
		{
			return false;
		}
	}
	
	public bool RemoveDefenseGroup(long TID, int idx )
	{
		if ( m_DefenseGroup.ContainsKey( TID ) )
		{
			if ( m_DefenseGroup[ TID ].Contains( idx ) )
			{
				m_DefenseGroup[ TID ].Remove( idx );
				return true;
			}
			else
				return false;
		}
		else
		{
			return false;
		}	
	}
	
	public bool RemovellianceSupportGruop(long TID, int idx )
	{
		if ( m_AllianceSupportGroup.ContainsKey( TID ) )
		{
			if ( m_AllianceSupportGroup[ TID ].Contains( idx ) )
			{
				m_AllianceSupportGroup[ TID ].Remove( idx );
				return true;
			}
			else
				return false;
		}
		else
		{
			return false;
		}
	}
	
	public System.Collections.IEnumerable GetAttackGroupValue(long TID)
	{
		if ( m_AttackGroup.ContainsKey( TID ) )
		{
			// Iteration is deferred: the list is read only as the caller enumerates, so changing
			// this group during that loop makes the list enumerator throw.
			foreach ( int value in m_AttackGroup[ TID ] )
			{
				yield return value;
			}
		}
		
		yield break;
	}
	
	public System.Collections.IEnumerable GetDefenceGroupValue(long TID)
	{
		if ( m_DefenseGroup.ContainsKey( TID ) )
		{
			foreach ( int value in m_DefenseGroup[ TID ] )
			{
				yield return value;
			}	
		}
		
		yield break;
	}
	
	public System.Collections.IEnumerable GetAllianceSupportGroupValue(long TID)
	{
		if ( m_AllianceSupportGroup.ContainsKey( TID ) )
		{
			foreach ( int value in m_AllianceSupportGroup[ TID ] )
			{
				yield return value;
			}
		}
		
		yield break;
	}
}
