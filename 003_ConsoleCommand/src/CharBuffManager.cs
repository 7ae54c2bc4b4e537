/*
 * Keeps the client's list of character buffs, each keyed by general ID, BuffUnique, BuffFrom
 * source and Param1, and turns the active ones into numbers the game uses. Protocol buff info is
 * added, updated or removed through the lookup methods, and every other member reads the same
 * list. GetBuffValueSum and GetBuffValueMul reduce matching buffs to one value per BuffFrom slot.
 * GetBuffValueSum then adds the slots, and GetBuffValueMul combines them as stacked percentages.
 * The All variants repeat this for the account-wide ID 0 and for every listed general. Stat
 * bonuses, territory output and march speed are built on top of these two calculations.
 */
using UnityEngine;
using System.Collections.Generic;
public class CharBuffManager : NrTSingleton<CharBuffManager>
{
	/// <summary>
	/// The buff entries themselves. AddBufflInfo updates an entry that matches the four-part key
	/// instead of appending, so it adds no duplicate.
	/// </summary>
	List<CharBuffInfo>	m_CharBuffList;
	/// <summary>
	/// Scratch list used only inside Remove. It is cleared before and after each use, so nothing is
	/// held between calls.
	/// </summary>
	List<CharBuffInfo>	m_RemoveIndexList;
	private	CharBuffManager()
	{
		m_CharBuffList = new List<CharBuffInfo>();
		m_RemoveIndexList = new List<CharBuffInfo>();
	}

	/// <summary>
	/// Returns the live list, not a copy, so changes made by the caller change this manager's
	/// state.
	/// </summary>
	public List<CharBuffInfo> Get_CharBuffList()
	{
		return m_CharBuffList;
	}

	public void Clear()
	{
		m_RemoveIndexList.Clear();
		m_CharBuffList.Clear();
	}

	// remove 용
	public void Remove(int _bufffrom, long _gid = 0)
	{
		// Matches are collected first and removed afterwards, because removing inside the index
		// loop would shift later entries and skip some. Only GeneralID and BuffFrom are compared,
		// so with the default _gid of 0 every entry of that source held under ID 0 is cleared.
		m_RemoveIndexList.Clear();
		for(int i=0; i<m_CharBuffList.Count; i++)
		{
			if (m_CharBuffList [i].GeneralID == _gid && m_CharBuffList [i].BuffFrom == _bufffrom)
			{
				m_RemoveIndexList.Add (m_CharBuffList [i]);
			}
		}
		foreach (CharBuffInfo i in m_RemoveIndexList)
		{
			m_CharBuffList.Remove (i);
		}
		m_RemoveIndexList.Clear();
	}

	/// <summary>
	/// Upserts by the four-part key (GeneralID, BuffUnique, BuffFrom, Param1). A match is refreshed
	/// in place with Set; otherwise a new CharBuffInfo is appended.
	/// </summary>
	public void AddBufflInfo(Protocol.Plugin.Define.MY_BUFF_INFO mybuffinfo)
	{
		CharBuffInfo buffinfo = GetBuffInfo( mybuffinfo );
		if (buffinfo != null)
		{
			buffinfo.Set( mybuffinfo );
		}
		else
		{
			CharBuffInfo newbuffinfo = new CharBuffInfo(mybuffinfo);
			if (newbuffinfo != null)
			{
				m_CharBuffList.Add(newbuffinfo);
			}
		}
	}

	/// <summary>
	/// Removes at most one entry, the first that matches the same four-part key. Nothing happens
	/// when none matches.
	/// </summary>
	public void DelBuffInfo(Protocol.Plugin.Define.MY_BUFF_INFO mybuffinfo)
	{
		CharBuffInfo buffinfo = GetBuffInfo( mybuffinfo );
		if (buffinfo != null)
		{
			m_CharBuffList.Remove( buffinfo );
		}
	}

	public int GetBuffCount()
	{
		return Get_CharBuffList().Count;
	}
	    
	public CharBuffInfo GetBuffInfo( Protocol.Plugin.Define.MY_BUFF_INFO _info)
	{
		// BuffFrom is widened to long so the four-argument overload is chosen. Because Param1 is
		// part of the key, two buffs that differ only in Param1 are kept as separate entries.
		return GetBuffInfo( _info.GeneralID , _info.BuffUnique , (long)_info.BuffFrom, _info.Param1 );
	}

	/// <summary>
	/// Ignores Param1 and returns the first entry in list order with the given ID, BuffUnique and
	/// source, or null.
	/// </summary>
	public CharBuffInfo GetBuffInfo( long _gid, long _buffunique, long _bufffrom )
	{
		for(int i=0; i<m_CharBuffList.Count; i++)
		{
			if (m_CharBuffList [i].GeneralID == _gid && m_CharBuffList [i].BuffUnique == _buffunique && m_CharBuffList [i].BuffFrom == _bufffrom) {
				return m_CharBuffList [i];
			}
		}
		return null;
	}

	public CharBuffInfo GetBuffInfoKind( long _gid, long _buffKind, long _bufffrom )
	{
		for(int i=0; i<m_CharBuffList.Count; i++)
		{
			// BuffUnique is rounded down to a multiple of 200 by integer division: 1234/200*200
			// gives 1200, so any unique from 1200 to 1399 matches a _buffKind of 1200.
			if (m_CharBuffList [i].GeneralID == _gid && (m_CharBuffList [i].BuffUnique/200L*200L) == _buffKind && m_CharBuffList [i].BuffFrom == _bufffrom) {
				return m_CharBuffList [i];
			}
		}
		return null;
	}

	public CharBuffInfo GetBuffInfo( long _gid, long _buffunique, long _bufffrom, long _param1 )
	{
		for(int i=0; i<m_CharBuffList.Count; i++)
		{
			if (m_CharBuffList [i].GeneralID == _gid
				&& m_CharBuffList [i].BuffUnique == _buffunique
				&& m_CharBuffList [i].BuffFrom == _bufffrom
				&& m_CharBuffList [i].Param1 == _param1) {
				return m_CharBuffList [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Matches on Param1 as the group instead of on BuffUnique, and returns the first hit in list
	/// order or null.
	/// </summary>
	public CharBuffInfo GetBuffInfoByFromGroup(long generalID, long group, long from)
	{
		for (int i = 0; i < m_CharBuffList.Count; ++i )
		{
			if (m_CharBuffList[i].GeneralID == generalID 
				&& m_CharBuffList[i].BuffFrom == from 
				&& m_CharBuffList[i].Param1 == group)
			{
				return m_CharBuffList[i];
			}
		}
		return null;
	}

	public CharBuffInfo GetBuffInfo(int index)
	{
		// There is no bounds check here. An index outside 0 to GetBuffCount()-1 makes the List
		// indexer throw ArgumentOutOfRangeException.
		return m_CharBuffList [index];
	}

	public	bool	IsBuffActive( long generalID, long buffKind, long buffFrom, long _param1 )
	{
		// buffKind is compared exactly against BuffUnique, and a missing entry counts as inactive.
		CharBuffInfo buffInfo = GetBuffInfo( generalID, buffKind, buffFrom, _param1 );
		if ( buffInfo != null )
		{
			return buffInfo.IsActive();
		}
		return false;
	}

	public float GetBuffValueSum( long generalID, int buffFunc)
	{
		// One slot per BuffFrom source, indexed by the source value, with every slot starting at
		// 0.
		float[]	buffSum = new float[ (int)Protocol.Plugin.Define.eBUFF_FROM.MAX ];
		for ( int i = 0 ; i < m_CharBuffList.Count ; ++i )
		{
			CharBuffInfo buffInfo = m_CharBuffList[i];
			if ( buffInfo != null )
			{
				// The buff table row for buffFunc gives the inclusive BuffUnique range, startKind
				// to endKind, that this function covers. Entries outside that range, entries of
				// another general and inactive entries are skipped.
				BUFF_KIND buffKind = NrTSingleton<TableBuff_Manager>.Instance.GetBuffData( buffFunc );
				
				if ( buffKind == null || buffKind.Functions != buffFunc )
					continue;
				if ( buffInfo.GeneralID != generalID )
					continue;
				if ( buffKind.startKind > buffInfo.BuffUnique || buffKind.endKind < buffInfo.BuffUnique )
					continue;
				
				if ( !buffInfo.IsActive() )
					continue;
				
				// Sources at or below eTERRITORY and at or above MAX are skipped. The upper check
				// also keeps BuffFrom inside buffSum's bounds.
				if ( buffInfo.BuffFrom <= (int)Protocol.Plugin.Define.eBUFF_FROM.eTERRITORY ||
				   	buffInfo.BuffFrom >= (int)Protocol.Plugin.Define.eBUFF_FROM.MAX )
					continue;
				
				BUFF_DETAIL buffDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData( buffInfo.BuffUnique );
				if ( buffDetail != null )
				{
					// Within one source the strongest PARAM1 wins instead of adding up, so buffs
					// of 300 and 500 from the same source leave 500 in the slot. A slot still at 0
					// takes the first value.
					if ( buffSum[buffInfo.BuffFrom] == 0.0f )
						buffSum[buffInfo.BuffFrom] = buffDetail.PARAM1;
					else
					{
						if ( buffDetail.PARAM1 > buffSum[buffInfo.BuffFrom] )
							buffSum[buffInfo.BuffFrom] = buffDetail.PARAM1;
					}
					

					// For the passive source the slot is overwritten with this entry's PARAM1
					// scaled by the general's passive-level rate, so PARAM1 100 at rate 1.5 gives
					// 150. A rate of 0 or less is treated as 1.
					if ( buffInfo.BuffFrom == (int)Protocol.Plugin.Define.eBUFF_FROM.ePASSIVE )
					{
						NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral( generalID );
						if ( general != null )
						{
							int levelIDX = NrTSingleton<NrCharKindInfoManager>.Instance.Get_PassiveLevelIDX( general.GetCharKind() );
							float levelRate = NrTSingleton<MagicLevelInfoManager>.Instance.GetLevelRate( levelIDX, general.GetPassiveLevel() );
							if ( levelRate <= 0.0f )
								levelRate = 1.0f;
							buffSum[buffInfo.BuffFrom] = buffDetail.PARAM1 * levelRate;
						}
					}
					// Shield sources Lv1 to Lv4 scale PARAM1 by Param2 read as a percentage, so
					// Param2 150 gives a factor of 1.5. A Param2 of 0 or less leaves PARAM1
					// unscaled.
					if ( (int)Protocol.Plugin.Define.eBUFF_FROM.eSheildLv1 <= buffInfo.BuffFrom && buffInfo.BuffFrom <= (int)Protocol.Plugin.Define.eBUFF_FROM.eSheildLv4 )
					{
						float fRate = (float)buffInfo.Param2/100.0f;
						if ( fRate <= 0.0f )
							fRate = 1.0f;

						buffSum[buffInfo.BuffFrom] = buffDetail.PARAM1 * fRate;
					}
				}
			}
		}
		
		// Only the account-wide ID 0 gets the season value, which replaces whatever the eSEASON
		// slot held.
		if(generalID == 0)
		{			
			// 시즌성 버프 처리
			buffSum[(int)Protocol.Plugin.Define.eBUFF_FROM.eSEASON] = NrTSingleton<SeasonManager>.Instance.GetSeasonBuffByGunction(buffFunc);
		}
		
		float fRetValue = 0.0f;
		// Different sources stack by plain addition.
		for ( int i = 0 ; i < (int)Protocol.Plugin.Define.eBUFF_FROM.MAX ; ++i )
			fRetValue += buffSum[i];
		return fRetValue;
	}

    public float GetBuffValueSumAll(int buffFunc)
    {
        // Starts with the ID 0 total, then adds each general whose char kind is positive, skipping
        // nulls. A null general list leaves just the ID 0 part.
        float buffMulValue = GetBuffValueSum(0, buffFunc);

        NrGeneral[] valueList = NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue();
        if (valueList != null)
        {
            for (int i = 0, iMax = valueList.Length; i < iMax; ++i)
            {
                NrGeneral general = valueList[i];
                if (general == null) continue;
                if (general.GetCharKind() <= 0) continue;
                float buffValue = GetBuffValueSum(general.GetGeneralID(), buffFunc);
                buffMulValue += buffValue;
            }
            return buffMulValue;
        }
        return buffMulValue;
    }

	// 0-0.999999
	// 버프 곱합 구할때 (누적형으로 계산)
	// 1 * (1 - (x/10000))
	public	double GetBuffValueMul(double fPreValue, long generalID, int buffFunc )
	{
		// Slots are selected exactly as in GetBuffValueSum, but held as doubles; only the final
		// combination differs.
		double[] buffSum = new double[ (int)Protocol.Plugin.Define.eBUFF_FROM.MAX ];
		for ( int i = 0 ; i < m_CharBuffList.Count ; ++i )
		{
			CharBuffInfo buffInfo = m_CharBuffList[i];
			if ( buffInfo != null )
			{
				BUFF_KIND buffKind = NrTSingleton<TableBuff_Manager>.Instance.GetBuffData( buffFunc );
				
				if ( buffKind == null || buffKind.Functions != buffFunc )
					continue;
				if ( buffInfo.GeneralID != generalID )
					continue;
				if ( buffKind.startKind > buffInfo.BuffUnique || buffKind.endKind < buffInfo.BuffUnique )
					continue;
				
				if ( !buffInfo.IsActive() )
					continue;
				
				if ( buffInfo.BuffFrom <= (int)Protocol.Plugin.Define.eBUFF_FROM.eTERRITORY ||
				   	buffInfo.BuffFrom >= (int)Protocol.Plugin.Define.eBUFF_FROM.MAX )
					continue;
				
				BUFF_DETAIL buffDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData( buffInfo.BuffUnique );
				if ( buffDetail != null )
				{
					if ( buffSum[buffInfo.BuffFrom] == 0.0f )
						buffSum[buffInfo.BuffFrom] = buffDetail.PARAM1;
					else
					{
						if ( buffDetail.PARAM1 > buffSum[buffInfo.BuffFrom] )
							buffSum[buffInfo.BuffFrom] = buffDetail.PARAM1;
					}
					

					if ( buffInfo.BuffFrom == (int)Protocol.Plugin.Define.eBUFF_FROM.ePASSIVE )
					{
						NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral( generalID );
						if ( general != null )
						{
							int levelIDX = NrTSingleton<NrCharKindInfoManager>.Instance.Get_PassiveLevelIDX( general.GetCharKind() );
							float levelRate = NrTSingleton<MagicLevelInfoManager>.Instance.GetLevelRate( levelIDX, general.GetPassiveLevel() );
							if ( levelRate <= 0.0f )
								levelRate = 1.0f;
							buffSum[buffInfo.BuffFrom] = buffDetail.PARAM1 * levelRate;
						}
					}
					if ( (int)Protocol.Plugin.Define.eBUFF_FROM.eSheildLv1 <= buffInfo.BuffFrom && buffInfo.BuffFrom <= (int)Protocol.Plugin.Define.eBUFF_FROM.eSheildLv4 )
					{
						float fRate = (float)buffInfo.Param2/100.0f;
						if ( fRate <= 0.0f )
							fRate = 1.0f;

						buffSum[buffInfo.BuffFrom] = buffDetail.PARAM1 * fRate;
					}
				}
			}
		}
		
		if(generalID == 0)
		{			
			// 시즌성 버프 처리
			buffSum[(int)Protocol.Plugin.Define.eBUFF_FROM.eSEASON] = NrTSingleton<SeasonManager>.Instance.GetSeasonBuffByGunction(buffFunc);
		}
		
		// Slots combine as stacked percentages in units of 1/10000. Starting from 1 - fPreValue,
		// each positive slot multiplies in 1 - value/10000, and slots of 0 or less are left out.
		// For fPreValue 0.2 and slots 500 and 1000: 0.8 * 0.95 * 0.9 = 0.684, so 0.316 is
		// returned.
		double ret = 1.0f;
		ret *= (1.0f - fPreValue);
		for ( int i = 0 ; i < (int)Protocol.Plugin.Define.eBUFF_FROM.MAX ; ++i )
		{
			if ( buffSum[i] <= 0 )
				continue;
			double calc = 1.0f - (buffSum[i] * 0.0001);
			ret *= calc;
		}
		return 1.0f-ret;
	}

	public double GetBuffValueMulAll( int buffFunc )
	{
		double buffMulValue = 1.0;

		// Each call feeds the previous result in as fPreValue, folding ID 0 and every general with
		// a positive kind into one stacked rate. This call overwrites the 1.0 set above.
		buffMulValue = GetBuffValueMul( 0.0, 0, buffFunc );

		NrGeneral[] valueList = NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue();
		if ( valueList != null )
		{
			for ( int i = 0, iMax = valueList.Length; i < iMax; ++i )
			{
				NrGeneral general = valueList[i];
				if ( general == null ) continue;
				if ( general.GetCharKind() <= 0 ) continue;
				buffMulValue = GetBuffValueMul( buffMulValue, general.GetGeneralID(), buffFunc );
			}
			return buffMulValue;
		}
		return buffMulValue;
	}

	/// <summary>
	/// Adds the general's buff bonus into bonusStats and returns true only when that bonus totals
	/// above 0. It returns false, leaving bonusStats unchanged, when bonusStats or the general is
	/// null.
	/// </summary>
	public	bool	AddGeneralBuffBonusStats( ref NrGeneral.Stat bonusStats, NrGeneral newGeneral )
	{
		if ( bonusStats == null )
			return false;
		
		NrGeneral.Stat generalBonusStat = GetBonusStat( newGeneral );
		if ( generalBonusStat == null )
			return false;
		
		bonusStats.m_Int += generalBonusStat.m_Int;
		bonusStats.m_Cmd += generalBonusStat.m_Cmd;
		bonusStats.m_Str += generalBonusStat.m_Str;
		return ( generalBonusStat.GetTotal() > 0 );
	}
	
	/// <summary>
	/// Mirror of AddGeneralBuffBonusStats that subtracts the bonus as computed now. It cancels the
	/// earlier add only if the buffs have not changed in between.
	/// </summary>
	public	bool	RemoveGeneralBuffBonusStats( ref NrGeneral.Stat bonusStats, NrGeneral newGeneral )
	{
		if ( bonusStats == null )
			return false;
		
		NrGeneral.Stat generalBonusStat = GetBonusStat( newGeneral );
		if ( generalBonusStat == null )
			return false;
		
		bonusStats.m_Int -= generalBonusStat.m_Int;
		bonusStats.m_Cmd -= generalBonusStat.m_Cmd;
		bonusStats.m_Str -= generalBonusStat.m_Str;
		return ( generalBonusStat.GetTotal() > 0 );
	}
	
	/// <summary>
	/// Each stat gets its own up-buff sum plus the all-stats sum, so INT_UP 20 and ALL_STATS_UP 5
	/// give m_Int 25.
	/// </summary>
	NrGeneral.Stat	GetBonusStat( NrGeneral newGeneral )
	{
		if ( newGeneral == null )
			return null;
		
		NrGeneral.Stat bonusStat = new NrGeneral.Stat();
		bonusStat.m_Int = GetBuffValueSum( newGeneral.GetGeneralID(), (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_INT_UP );
		bonusStat.m_Cmd = GetBuffValueSum( newGeneral.GetGeneralID(), (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_CMD_UP );
		bonusStat.m_Str = GetBuffValueSum( newGeneral.GetGeneralID(), (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_STR_UP );
		
		float totalStat = GetBuffValueSum( newGeneral.GetGeneralID(), (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_ALL_STATS_UP );
		
		bonusStat.m_Int += totalStat;
		bonusStat.m_Cmd += totalStat;
		bonusStat.m_Str += totalStat;
		
		return bonusStat;
	}
	
	public	int		GetTerritoryItemNumByBuff( long generalID, int sourceItemNum, int buildingUnique )
	{
		float buffValue = 0.0f;
		
		int buildingFunctionType = Territory_Total_Manager.Get_Instance().Get_FunctionType( buildingUnique );
		// Resource buildings take the account-wide support buff, plus the resource-specific buff
		// for generalID and its account-wide _B variant. Tax and trade buildings take only their
		// account-wide income buff, and other types get no buff.
		if ( buildingFunctionType == (int)Protocol.Plugin.Define.eBUILDINGTYPE.PRODUCE_FOOD || buildingFunctionType == (int)Protocol.Plugin.Define.eBUILDINGTYPE.PRODUCE_WOOD || buildingFunctionType == (int)Protocol.Plugin.Define.eBUILDINGTYPE.PRODUCE_METAL || buildingFunctionType == (int)Protocol.Plugin.Define.eBUILDINGTYPE.PRODUCE_HORSE )
		{
			buffValue += GetBuffValueSum( 0, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_RESOURCE_SUPPORT_UP );
			
			switch ( (Protocol.Plugin.Define.eBUILDINGTYPE)buildingFunctionType )
			{
			case Protocol.Plugin.Define.eBUILDINGTYPE.PRODUCE_FOOD:
				buffValue += GetBuffValueSum( generalID, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_FOOD_PRODUCE_UP );
				buffValue += GetBuffValueSum( 0, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_FOOD_PRODUCE_UP_B );
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.PRODUCE_WOOD:
				buffValue += GetBuffValueSum( generalID, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_WOOD_PRODUCE_UP );
				buffValue += GetBuffValueSum( 0, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_WOOD_PRODUCE_UP_B );
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.PRODUCE_METAL:
				buffValue += GetBuffValueSum( generalID, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_METAL_PRODUCE_UP );
				buffValue += GetBuffValueSum( 0, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_METAL_PRODUCE_UP_B );
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.PRODUCE_HORSE:
				buffValue += GetBuffValueSum( generalID, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_HORSE_PRODUCE_UP );
				buffValue += GetBuffValueSum( 0, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_HORSE_PRODUCE_UP_B );
				break;
			default:
				break;
			}
		}
		else if ( buildingFunctionType == (int)Protocol.Plugin.Define.eBUILDINGTYPE.TAX )
		{
			buffValue += GetBuffValueSum( 0, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_TAX_INCOME_UP );
		}
		else if ( buildingFunctionType == (int)Protocol.Plugin.Define.eBUILDINGTYPE.TRADE )
		{
			buffValue += GetBuffValueSum( 0, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_TRADE_INCOME_UP );
		}
		
		// buffValue is in 1/10000 units and the bonus is truncated toward zero, so 1000 items with
		// 1500 give 1000 + 150 = 1150.
		int fTotalValue = sourceItemNum + (int)((double)sourceItemNum * (double)buffValue / 10000.0);
		
		return fTotalValue;
	}

	// 공격을 받는놈은 받는놈대로 뿌리는 놈은 뿌리는 놈대로 버프처리해야한다
	public	float Calc_War_Move_Speed( int solKind, int unit_Type, int allbattleType, long _gid)
	{
		// Returns 0 for a kind that is not positive or is missing from the soldier table.
		if ( solKind <= 0 ) return 0f;
		Base_Soldier DSolInfo = Base_Soldier_Manager.Get_Instance().Get_Value( solKind );
		if ( DSolInfo == null )	return 0.0f;

		float	ret = DSolInfo.Movespeed;
		// The weapon-type slowdown is the summed value over ID 0 and all generals, subtracted as a
		// multiple of base Movespeed.
		int		nFunctionId = GetFuntion_SolMoveSpeed_Rate( (Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE)DSolInfo.m_shWeapon_Type );
		float	rateSum = GetBuffValueSumAll( nFunctionId );
		ret -= (DSolInfo.Movespeed * rateSum);

		float buffRateMul = 1.0f;
		// Each slowdown below is applied twice, first account-wide (ID 0) and then for _gid. Every
		// step cuts the already reduced speed, so the cuts compound: two 10% cuts on 100 leave 81.
		if ( unit_Type == (int)Protocol.Plugin.Define.eINFLU_UNIT_TYPE.SOLDIER || allbattleType == (int)Protocol.Plugin.Define.eINFLU_ALLIANCE_TYPE.ENEMY_ALLIANCE )
		{
			buffRateMul = (float)GetBuffValueMul( 0.0, 0L, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_MY_ARMY_CRASH_OUT_SPEED_DOWN );
			ret -= (ret*buffRateMul);
			buffRateMul = (float)GetBuffValueMul( 0.0, _gid, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_MY_ARMY_CRASH_OUT_SPEED_DOWN );
			ret -= (ret*buffRateMul);
		}

		if ( unit_Type == (int)Protocol.Plugin.Define.eINFLU_UNIT_TYPE.ENTHRONENEMENT_SOLDIER ||
		    unit_Type == (int)Protocol.Plugin.Define.eINFLU_UNIT_TYPE.ENTHRONENEMENT_HORSE ||
		    unit_Type == (int)Protocol.Plugin.Define.eINFLU_UNIT_TYPE.ENTHRONENEMENT_WAGON ||
		    unit_Type == (int)Protocol.Plugin.Define.eINFLU_UNIT_TYPE.BASE || 
		    allbattleType == (int)Protocol.Plugin.Define.eINFLU_ALLIANCE_TYPE.MY_ALLIANCE )
		{
			buffRateMul = (float)GetBuffValueMul( 0.0, 0L, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_INSIDE_CASTLE_SPEED_DOWN );
			ret -= (ret*buffRateMul);
			buffRateMul = (float)GetBuffValueMul( 0.0, _gid, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_INSIDE_CASTLE_SPEED_DOWN );
			ret -= (ret*buffRateMul);
		}
		if ( unit_Type == (int)Protocol.Plugin.Define.eINFLU_UNIT_TYPE.MERCENARY )
		{
			buffRateMul = (float)GetBuffValueMul( 0.0, 0L, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_MERCENARY_MOVE_SPEED_DOWN );
			ret -= (ret*buffRateMul);
			buffRateMul = (float)GetBuffValueMul( 0.0, _gid, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_MERCENARY_MOVE_SPEED_DOWN );
			ret -= (ret*buffRateMul);
		}
		buffRateMul = (float)GetBuffValueMul( 0.0, 0L, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_ALL_SPEED_DOWN );
		ret -= (ret*buffRateMul);
		buffRateMul = (float)GetBuffValueMul( 0.0, _gid, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_ALL_SPEED_DOWN );
		ret -= (ret*buffRateMul);
		
		// 행군시간 증감 
		buffRateMul = (float)GetBuffValueMul( 0.0, 0L, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_MARCH_TIME_UP );
		ret += (DSolInfo.Movespeed * buffRateMul);
		buffRateMul = (float)GetBuffValueMul( 0.0, 0L, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_MARCH_TIME_DOWN );
		ret += (DSolInfo.Movespeed * buffRateMul);
		buffRateMul = (float)GetBuffValueMul( 0.0, 0L, (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_MARCH_TIME_UP_2 );
		ret += (DSolInfo.Movespeed * buffRateMul);

		return ret;
	}
	
	/// <summary>
	/// Maps the soldier weapon to its move-speed buff function. Any other weapon type yields -1.
	/// </summary>
	int		GetFuntion_SolMoveSpeed_Rate( Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE weapon )
	{
		switch ( weapon )
		{
		case Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE.Sword:		
			return (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_SWORD_MOVE_SPEED_DOWN;
		case Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE.Lancer:	
			return (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_LANCER_MOVE_SPEED_DOWN;
		case Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE.Archer:	
			return (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_BOW_MOVE_SPEED_DOWN;
		case Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE.Axe:		
			return (int)Protocol.Plugin.Define.eMY_BUFF_FUNC.eMY_BUFF_FUNC_SIEGE_MOVE_SPEED_DOWN;
		default:		
			return -1;
		}
	}

	// 버프중 아이템에 의한 수치변화만 고려한다. 
	public	void	SetBuff_By_Item( long _generalID, long _buffUnique, int _buffFrom, long _param1, long _param2 )
	{
		CharBuffInfo _charbuf = GetBuffInfo( _generalID, _buffUnique, (long)_buffFrom, _param1 );
		if (_charbuf != null)
		{
			_charbuf.Param2 = _param2;
		}
	}
}
