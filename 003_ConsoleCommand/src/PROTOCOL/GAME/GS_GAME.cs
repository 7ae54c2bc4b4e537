/*
 * Plain data classes made of public fields, with every array, name buffer and nested object
 * allocated where it is declared, so a fresh instance never holds a null member. Two classes carry
 * logic. BATTLE_CAST_MILITARY_INFO keeps five unit slots and offers lookups and totals over them.
 * MAIL_BOX_MILITARY_BATTLERESULT_INFO keeps ten attacking and ten defending RESULT_MILITARYINFO
 * entries and offers leader, membership and sum queries over them. RESULT_MILITARYINFO turns its
 * raw char buffer and leader kind into a display name through singleton table, text and parser
 * services.
 */
using System;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using static Common_Make;
using PROTOCOL;

namespace PROTOCOL.GAME
{
	public class GS_MAKE_CHAR_NFY
	{
		/// <summary>
		/// Allocated at construction, so readers of MakeCharInfo can use it before anything is
		/// assigned.
		/// </summary>
		public NEW_MAKECHAR_INFO			MakeCharInfo				= new NEW_MAKECHAR_INFO();
	}
	

	public class GS_DISASSEMBLEITEM_ACK
	{
		public int							Result												;

		public Byte							BigSuccess											;

		public long							SrcItemUnique										;
		public int							SrcItemRank											;

		public long							DstItemUnique										;
		public int							DstItemNum											;
		public int							DstItemAddNum										;

		public long							AddMakeSkillExp										;
		/// <summary>
		/// Created eagerly like the other nested objects in this file, so it is usable without a
		/// null check.
		/// </summary>
		public Make_Skill					m_cMakeSkill										= new Make_Skill();
	}


	/// <summary>
	/// 유닛 배치 정보 
	/// </summary>
	public class BATTLE_CAST_MILITARY_INFO
	{
		public long			user_cid								;
		/// <summary>
		/// A fixed 21-element buffer, the same width as the other character-name arrays in this
		/// file.
		/// </summary>
		public char[]		user_name								= new char[21];
		public int			military_power							;
		/// <summary>
		/// Starts at -1 rather than the default 0.
		/// </summary>
		public short 		military_index							= -1;
		public int			leader_charkind							;
		/// <summary>
		/// The array itself holds five nulls until the constructor fills every slot. Every helper
		/// below loops over exactly 5 indices and so depends on this length.
		/// </summary>
		public BATTLE_CAST_UNIT_INFO[]		unit_info				= new BATTLE_CAST_UNIT_INFO[5];

		public BATTLE_CAST_MILITARY_INFO()
		{
			// The bound of 5 is written out and not taken from unit_info.Length, so changing the
			// array size means changing every loop in this class.
			for(int i=0; i<5; i++)
			{
				unit_info[i] = new BATTLE_CAST_UNIT_INFO();
			}

		}
		//전투가능 유닛 수
		public int GetUnitAliveCount()
		{
			// A slot counts only if it is non-null, its buid is not -1 and its state is neither 2
			// nor 3. Example: buids {3,7,-1,9,-1} with states {0,2,0,3,0} give 1, because slot 1
			// has state 2, slot 3 has state 3 and slots 2 and 4 are empty.
			int nCount = 0;
			for(int i=0; i<5; i++)
			{
				if(unit_info[i] == null)
					continue;
				
				// In the counting methods, a buid of -1 marks a slot with no unit in it.
				if(unit_info[i].buid == -1)
					continue;
				
				if(unit_info[i].state!=3 && unit_info[i].state!=2)
					nCount++;
			}
			
			return nCount;
		}
		//사용유닛 수
		public int GetUnitCount()
		{
			// Uses the same filter as GetUnitAliveCount but without the state test, so the result
			// is never lower than the alive count.
			int nCount = 0;
			for(int i=0; i<5; i++)
			{
				if(unit_info[i] == null)
					continue;
				
				if(unit_info[i].buid == -1)
					continue;
				nCount++;
			}
			
			return nCount;
		}
		//해당BUID의 슬롯인덱스
		public int FindSlotIndexUnit( short buid )
		{
			// Returns the first matching index from 0 to 4. Slots whose buid is -1 are not
			// skipped, so passing -1 finds the first empty slot.
			for(int i=0; i<5; i++)
			{
				if(unit_info[i] == null)
					continue;
				
				if(unit_info[i].buid==buid)
				{
					return i;
				}
			}
			return -1;
		}
		//병사합
		public int GetSumSolCurrent()
		{
			// Unlike the count methods, this sum does not skip slots whose buid is -1, so their
			// sol_good values are added too.
			int total = 0;
			for(int i=0; i<5; i++)
			{
				if(unit_info[i]==null)
					continue;
				
				total += unit_info[i].sol_good;
			}
			
			return total;
		}
		//병사당한계합
		public int GetSumSolMax()
		{
			// Uses the same slot rule as GetSumSolCurrent, but adds sol_max.
			int total = 0;
			for(int i=0; i<5; i++)
			{
				if(unit_info[i]==null)
					continue;
				
				total += unit_info[i].sol_max;
			}
			
			return total;
		}
		//BUID로 info
		public BATTLE_CAST_UNIT_INFO GetGeneralUnit_BUID(int buid)
		{
			// Takes an int, and the comparison widens buid to match. Returns the first matching
			// slot object itself, or null if none matches.
			for(int i=0; i<5; i++)
			{
				if(unit_info[i]==null)
					continue;
				
				if(unit_info[i].buid==buid)
				{
					return unit_info[i];
				}
			}
			
			return null;
		}
		//배치idx로 info
		public BATTLE_CAST_UNIT_INFO GetGeneralUnit_Index( int Idx )
		{
			// Any index outside 0 to 4 returns null instead of throwing.
			if(Idx < 0 || Idx >= 5)
				return null;
			
			return unit_info[Idx];
		}

	};

	public class GS_BATTLE_CAST_CHANGE_MILITARY_NFY
	{
		public long							battle_unique;

		/// 현재 전투턴
		public short						turn_num;			// 현재 전투턴

		/// ⑤ 돌림 시간 => 현재 전투 시간
		public int							battle_time;			// 현재 전투 시작 시간

		/// ⑥ 현재 진행 시간
		public int							run_time;			// 전투 턴 시작 시간

		/// I) 떠나는 분대의 전투 배치 Index
		public short						leave_index;

		/// J) 교체되는 분대의 전투 배치 Index
		public short						enter_index;

		/// K) 교체되는 분대 정보
		public BATTLE_CAST_MILITARY_INFO	reserve_military		= new  BATTLE_CAST_MILITARY_INFO();

	};


	public class RESULT_MILITARYINFO
	{
		public long							i64CID;							// CID
		public char[]						szUserName					= new char[21]; // 캐릭명
		public byte							i8MilitaryUniq;
		public int							i32LeaderKind;					// 기본무장
		public long							i64MilitaryPow;					// 분대 파워
		public int							i32BadSolCount;					// 부상병 수
		public int							i32DeadSolCount;				// 사망병 수

		public string GetMilitaryName()
		{
			// An unknown leader kind returns null before any name text is built.
			CHARKIND_INFO kInfo	= NrTSingleton< NrCharKindInfoManager >.Instance.GetCHARKIND_INFO( i32LeaderKind );
			if( kInfo == null )	return	null;

			string		charName		= TKString.NEWString( szUserName );
			// A stored name equal to the exact literal "hau" is replaced by an interface text
			// looked up by key before formatting.
			if( charName == "hau" )
			{
				charName = NrTSingleton<TableText>.Instance.GetTextByInterface("919");
			}

			string		name			= string.Empty;
			// Fetches a format text, then ReplaceParam writes into name through ref, filling the
			// "charname" and "genname" parameters with the user name and the leader's character
			// name.
			string		format			= NrTSingleton<TableText>.Instance.GetText("Interface" , "1731");
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref name , format
				, "charname"	, charName
				, "genname"		, kInfo.CHARNAME
				);
			return	name;
		}
	}

	public class MAIL_BOX_MILITARY_BATTLERESULT_INFO
	{
		public byte							i8MilitaryType;					// 분대종류( 정찰 : 1, 공성 : 2 )
		public char[]						szTargetName					= new char[21]; // 대상명
		public int							i32TargetUniq;					// 대상 시리얼

		public byte							bResult;						// 전투결과 CEV_BATTLE_RESULT( 0x1:칸패,0x2:탈환패,0x4:승리 )
		public long							PlunderID;						
		public long							i64BattleUnique;				// 전투 유니크

		/// <summary>
		/// Both ten-entry arrays are filled by the constructor, so index 0 and every loop below can
		/// read fields without null checks.
		/// </summary>
		public RESULT_MILITARYINFO[]		AttackMilitaryInfo	= new RESULT_MILITARYINFO[10];
		public RESULT_MILITARYINFO[]		DefenseMilitaryInfo	= new RESULT_MILITARYINFO[10];

		public char[]						szAttackGuildName				= new char[21];
		public char[]						szDefenseGuildName				= new char[21];

		public int							i32GuildExpResult;
		public long							i64GetGuildExp;

		public MAIL_BOX_MILITARY_BATTLERESULT_INFO()
		{
			for( int i = 0; i < 10; i++ )
			{
				AttackMilitaryInfo[i]	= new RESULT_MILITARYINFO();
				DefenseMilitaryInfo[i]	= new RESULT_MILITARYINFO();
			}
		}

		// 리더 여부 체크
		public bool	IsAttackLeader( long cid )
		{
			// Checks slot 0 only. GetAttackLeaderInfo returns the first slot with a CID above 0,
			// so the two can differ: with CIDs {0,55,…}, IsAttackLeader(55) is false while
			// GetAttackLeaderInfo returns slot 1.
			return	(AttackMilitaryInfo[0].i64CID == cid);
		}
		// 리더 여부 체크
		public bool	IsDefenceLeader( long cid )
		{
			return	(DefenseMilitaryInfo[0].i64CID == cid);
		}
		public bool IsMyTerritory( string strCharName )
		{
			// Compares the converted target name with an exact, case-sensitive string equality.
			string defenceCharName = TKString.NEWString(szTargetName);

			if( defenceCharName == strCharName )
				return true;

			return false;
		}

		// 리더얻기
		public RESULT_MILITARYINFO	GetAttackLeaderInfo()
		{
			//리더는 0번
			for( int i = 0; i < 10; i++ )
			{
				//첫슬롯이 유효한 슬롯
				if( AttackMilitaryInfo[i].i64CID > 0 )
				{
					// Returns the stored entry object itself. If no slot has a positive CID, the
					// method falls through to null.
					return AttackMilitaryInfo[i];
				}
			}
			return null;
		}
		// 리더얻기
		public RESULT_MILITARYINFO	GetDefenseLeaderInfo()
		{
			for( int i = 0; i < 10; i++ )
			{
				// Uses the same rule as the attack side: the first entry with a CID above 0, or
				// null.
				if( DefenseMilitaryInfo[i].i64CID > 0 )
				{
					return DefenseMilitaryInfo[i];
				}
			}
			return null;
		}
		// 전투력 합
		public long	GetTotalPow_A_Military()
		{
			// Adds all ten entries into a long. Unfilled entries keep their zero default and add
			// nothing.
			long	i64TotalMilitaryPow		= 0;
			for( int i = 0; i < 10; i++ )
			{
				i64TotalMilitaryPow	+= AttackMilitaryInfo[i].i64MilitaryPow;
			}

			return	i64TotalMilitaryPow;
		}
		//해당 cid가 포함되었는지?
		public bool	IsAttackMember( long cid )
		{
			for( int i = 0; i < 10; i++ )
			{
				if( AttackMilitaryInfo[i].i64CID == cid )
				{
					return	true;
				}
			}
			return	false;
		}
		public bool IsAttackMember( string charname )
		{
			for( int i = 0; i < 10; i++ )
			{
				// Converts each of the ten name buffers to a string and compares it exactly,
				// including entries that were never filled.
				string strCharname = TKString.NEWString(AttackMilitaryInfo[i].szUserName);

				if( strCharname == charname )
				{
					return true;
				}
			}
			return false;
		}
		//해당cid의 RESULT_MILITARYINFO
		public RESULT_MILITARYINFO	GetMilitaryInfo( long cid )
		{
			// The attack side is searched before the defense side, so a CID present on both sides
			// returns the attack entry.
			for( int i = 0; i < 10; i++ )
			{
				if( AttackMilitaryInfo[i].i64CID == cid )
				{
					return	AttackMilitaryInfo[i];
				}
			}
			for( int i = 0; i < 10; i++ )
			{
				if( DefenseMilitaryInfo[i].i64CID == cid )
				{
					return	DefenseMilitaryInfo[i];
				}
			}
			return	null;
		}
		// 전투력 합
		public long	GetTotalPow_D_Military()
		{
			long	i64TotalMilitaryPow		= 0;
			for( int i = 0; i < 10; i++ )
			{
				i64TotalMilitaryPow	+= DefenseMilitaryInfo[i].i64MilitaryPow;
			}

			return	i64TotalMilitaryPow;
		}
		// 부상병 합
		public int	GetTotalBadSolCount_A_Military()
		{
			// The totals of wounded and dead soldiers use int accumulators over all ten entries,
			// while the power totals use long.
			int	i32TotalBadSolCount		= 0;
			for( int i = 0; i < 10; i++ )
			{
				i32TotalBadSolCount	+= AttackMilitaryInfo[i].i32BadSolCount;
			}

			return	i32TotalBadSolCount;
		}
		public int	GetTotalBadSolCount_D_Military()
		{
			int	i32TotalBadSolCount		= 0;
			for( int i = 0; i < 10; i++ )
			{
				i32TotalBadSolCount	+= DefenseMilitaryInfo[i].i32BadSolCount;
			}

			return	i32TotalBadSolCount;
		}
		// 사망병 합
		public int	GetTotalDeadSolCount_A_Military()
		{
			int	i32TotalDeadSolCount	= 0;
			for( int i = 0; i < 10; i++ )
			{
				i32TotalDeadSolCount	+= AttackMilitaryInfo[i].i32DeadSolCount;
			}

			return	i32TotalDeadSolCount;
		}
		public int	GetTotalDeadSolCount_D_Military()
		{
			int	i32TotalDeadSolCount	= 0;
			for( int i = 0; i < 10; i++ )
			{
				i32TotalDeadSolCount	+= DefenseMilitaryInfo[i].i32DeadSolCount;
			}

			return	i32TotalDeadSolCount;
		}
	}

	public class GS_MILITARY_ORGANIZATION_SET_REQ
	{
		public long							i64PacketKey;					// 1 ~ i64격납격장군수
		/// <summary>
		/// GIdx and GPos are parallel five-element arrays, so the same index in each describes the
		/// same assignment.
		/// </summary>
		public long[]						GIdx				= new long[5];		// 편성 GIdx
		public short[]						GPos				= new short[5];		// 배치(삭제시에는 선두장군을 넣어준다)
	}

	public class GS_MILITARY_ORGANIZATION_SET_ACK
	{
		public long							i64PacketKey;					// 1 ~ i64격납격장군수
		public int							Result;							// 결과값
		public byte							MilitaryUniq;					// 편성 uniq
		public long[]						GIdx				= new long[5];		// 3 편성 GIdx
		public short[]						GPos				= new short[5];		// 4 배치(삭제시에는 선두장군을 넣어준다)
	}

	public class GS_MILITARY_ORGANIZATION_UNSET_REQ
	{
		public long							i64PacketKey;					// 1 ~ i64격납격장군수
		public byte							MilitaryUniq;					// 편성 uniq
	}

	public class GS_MILITARY_ORGANIZATION_UNSET_ACK
	{
		public long							i64PacketKey;					// 1 ~ i64격납격장군수
		public int							Result;							// 결과값
		public byte							MilitaryUniq;					// 편성 uniq
		public long[]						GIdx				= new long[5];		// 3 편성 GIdx
	}



	#region GAMEDRAMA

	public class GS_GAMEDRAMA_ACTIVE_REQ
	{
		/// <summary>
		/// A fixed 20-element buffer, one shorter than the 21-wide name buffers elsewhere in this
		/// file.
		/// </summary>
		public char[] SequenceName			= new char[20];
	}

	#endregion

	#region EventTrigger
	public class GS_EVENTTRIGGER_ACTION_REQ
	{
		public int EventTriggerUnique;
		/// <summary>
		/// The trigger name buffer is 127 elements wide here and in the two classes below.
		/// </summary>
		public char[] EventTriggerName = new char[127];
	}

	public class GS_EVENTTRIGGER_CURRENT_REQ
	{
		public int EventTriggerUnique;
		public char[] EventTriggerName = new char[127];
		/// <summary>
		/// Defaults to true, so a new instance requests the action unless the field is cleared.
		/// </summary>
		public bool Action = true;
	}

	public class GS_EVENTTRIGGER_CURRENTACTION_REQ
	{
		public long EventTriggerUnique;
		public char[] EventTriggerName = new char[127];
	}
	#endregion


	//=====================================================================================
	//! @fn		: 전투배치 교환
	//! @desc	: 배치 목록 /  GS_BATTLE_CHANGE_POS
	//! @para	: nCount = 목록 
	//=====================================================================================
	// 전투 배치 변경 리스트 NFY
	public class GS_BATTLE_CHANGE_POS_LIST_NFY
	{
		public int	nCount = 0;
	}

	//=====================================================================================
	//! @fn		: 전투배치 교환
	//! @desc	: 배치 할 장군/위치 /  GS_BATTLE_CHANGE_POS
	//! @para	: nBUID = 장군 루이드ID , nGridPos = 위치 (0~5) 
	//=====================================================================================
	// 전투 배치 결과
	public class GS_BATTLE_CHANGE_POS
	{
		/// <summary>
		/// Both fields start at -1 rather than 0.
		/// </summary>
		public short nBUID = -1;
		public short nGridPos = -1;
	}

	public class GS_TIMESHOP_ACK
	{
		public short i16Count;
		public byte	i8Reload;
	}

	public class GS_TIMESHOP_ITEMLIST_INFO_REQ
	{

	}
	public class GS_TIMESHOP_ITEMLIST_INFO_ACK
	{
		public int i32Result;
		public int i32ItemListCount;
		public short i16RefreshCount;
		public long i64NextRefreshTime;
		public bool bDoNotRefresh;			// 리프래쉬 하지 않을것임을 결정하는 변수
	};


	public class GS_TIMESHOP_ITEMLIST_REFRESH_REQ
	{
		public bool bIsCompul;
	};

	public class GS_TIMESHOP_ITEMLIST_REFRESH_ACK
	{
		public int i32Result;
	};

	public class GS_TIMESHOP_ITEM_BUY_REQ
	{
		public byte slot_idx;
		/// <summary>
		/// Allocated eagerly so select_item can be filled in place.
		/// </summary>
		public TIMESHOP_INFODATA select_item = new TIMESHOP_INFODATA();
	};

	public class GS_TIMESHOP_ITEM_BUY_ACK
	{
		public int i32Result;

		public long i64IDX;          //체크 타입

		public sbyte i8Buy;            //구매시 -1 추첨권시 1

		public long  ComposeGID;

		/// <summary>
		/// The nested general record is created at construction, like the other nested members.
		/// </summary>
		public NrGeneral.DB_General recruit_general = new NrGeneral.DB_General();
	};


	#region 내정에서 이름변경관련 패킷설정
	public class GS_CHARNAME_CHANGE_REQ
	{
		public char[] user_name = new char[21];
	}

	public class GS_CHARNAME_CHANGE_ACK //패킷 설정
	{
		public int result;
		public char[] user_name = new char[21];
	}
	#endregion

	#region 캐시아이템
	public class GS_CHARNAME_CHANGE_USEITEM_REQ
	{
		public long itemKind;
		public char[] user_name = new char[21];
	}

	public class GS_CHARNAME_CHANGE_USEITEM_ACK
	{
		public int result; 

		public char[] user_name = new char[21];
	}  

	#endregion

	public class GS_TERRITORY_POS_SET_REQ
	{
		public int			pos_x;
		
		public int			pos_y;
	}

	public class GS_TERRITORY_POS_SET_ACK
	{
		public	int			result;
		
		public 	int			posType;
		
		public	int			pos_x;
		
		public	int			pos_y;

		public	long		castleMoveTime;
	}

	#region 원정
	/// <summary>
	/// 보유 원정 리스트
	/// </summary>
	public class GS_EXPEDITION_LIST_NFY
	{
		public int count;
	}   

	/// <summary>
	/// 새롭게 생성된 원정정보
	/// </summary>
	public class GS_EXPEDITION_ADD_NFY
	{
		public USER_EXPEDITION		add_info = new USER_EXPEDITION();
	}   


	/// <summary>
	/// 원정 시작
	/// </summary>
	public class GS_EXPEDITION_START_REQ
	{
		public int		expedition_unique;

		/// <summary>
		/// Three GIDs, the same count as the gid arrays in the start and cancel results below.
		/// </summary>
		public long[]	gid		= new long[3];			//편성된 장군들 gid
	}   

	public class GS_EXPEDITION_START_ACK
	{
		public	int		result;

		public int		expedition_unqiue;

		public long		complete_time;

		public	long[]	gid		= new long[3];		
	}  

	/// <summary>
	/// 원정 유효기간 시간 갱신
	/// </summary>
	public class GS_EXPEDITION_EXPIRE_REQ
	{
		public int		expedition_unique;
	}   

	/// <summary>
	/// 원정 유효시간 갱신
	/// </summary>
	public class GS_EXPEDITION_EXPIRE_ACK
	{
		public	int		result;

		public int		expedition_unique;

		public long		server_remain_expire_time;
	}  

	/// <summary>
	/// 원정 완료 요청
	/// </summary>
	public class GS_EXPEDITION_COMPLETE_REQ
	{
		public int		expedition_unique;
	}   

	/// <summary>
	/// 원정 완료
	/// </summary>
	public class GS_EXPEDITION_COMPLETE_ACK
	{
		public	int					result;

		public int					expedition_unique;

		public long					server_remain_complete_time;
		
		public EXPEDITION_RESULT	battle_result = new EXPEDITION_RESULT();
	}  

	/// <summary>
	/// 원정 목록 갱신
	/// </summary>
	public class GS_EXPEDITION_LIST_REFRESH_REQ
	{   
	}  

	/// <summary>
	/// 원정 스킵
	/// </summary>
	public class GS_EXPEDITION_COMPLETE_SKIP_REQ
	{
		/// <summary>
		/// A fixed six-element array of uniques.
		/// </summary>
		public  int[]		expedition_unique		= new int[6];
	};

	public class GS_EXPEDITION_COMPLETE_SKIP_ACK
	{
		public int			count;             // GSEXPEDITIONCOMPLETERES 개수
	};

	/// <summary>
	/// 원정 취소
	/// </summary>
	public class GS_EXPEDITION_CANCEL_REQ
	{
		public int		expedition_unique;
	}

	public class GS_EXPEDITION_CANCEL_ACK
	{
		public	int		result;

		public	int		expedition_unqiue;

		public	long	complete_time;

		public	long[]	gid		= new long[3];
	}
	#endregion
	#region WORLDMAP

	public class	GS_WORLDMAP_UNITLIST_REQ
	{
		public eWORLDMAP_DRAW_TYPE	  	drawType			;
		 
		/// <summary>
		/// CELL_POS is allocated at construction, here and in the other world-map classes, so pos
		/// can be set field by field.
		/// </summary>
		public CELL_POS	pos		= new CELL_POS();	
	}
	public class	GS_WORLDMAP_UNITLIST_ACK
	{
		public int                     result;
		public int                     drawType;
		public int                     count;
		public byte                   start;
		public byte                   end;
		public CELL_POS    center              	= new CELL_POS();

		
	}

	public class	GS_WORLDMAP_UNIT_REQ
	{
		public eWORLDMAP_DRAW_TYPE	  	drawType			;
		 
		public CELL_POS	pos		= new CELL_POS();
	}
	public class	GS_WORLDMAP_UNIT_ACK
	{
		public int                     result;
		public int                     drawType;

	}
	public class	GS_WORLDMAP_TARGET_RESOURCE_INFO_REQ
	{
		public long		                    resource_id					;
		
		public CELL_POS      		                                resource_pos					= new CELL_POS();
	}   

	public class	GS_WORLDMAP_TARGET_RESOURCE_INFO_ACK
	{                      
		public bool							coming_user_exist;
		public WORLDMAP_UNIT_INFO		target_info			= new WORLDMAP_UNIT_INFO();
	}
    #endregion
	#region WAR
	/// 분대장 전투 시작
	public class GS_WAR_START_REQ
	{
		public long						param1;
		public byte						forceMove;
		/// <summary>
		/// battle_info is created at construction in every class of this group.
		/// </summary>
		public	BATTLE_INFO				battle_info		= new BATTLE_INFO();
	}

	public class GS_WAR_START_ACK
	{
		public int						result;
		public	BATTLE_INFO				battle_info		= new BATTLE_INFO();
	}

	/// 전투 리스트 Nfy
	public class GS_WAR_LIST_NFY
	{
		public int						count;
	}

	/// 정찰 분대장 전투 시작
	public class GS_WAR_SCOUT_START_REQ
	{
		public	BATTLE_INFO				battle_info		= new BATTLE_INFO();
	}

	public class GS_WAR_SCOUT_START_ACK
	{
		public int						result;
		public	BATTLE_INFO				battle_info		= new BATTLE_INFO();
	}

	public class GS_WAR_OTHERS_LIST_NFY
	{
		/// <summary>
		/// send_count is the number sent in this message, and count is the overall total.
		/// </summary>
		public	int						send_count;			//이번에 보내는 카운트
		public	int						count;				//총카운트
	}

	public class GS_WAR_GUILD_LIST_NFY
	{
		public	int						send_count;			//이번에 보내는 카운트
		public	int						count;				//총카운트						
	}

	public class GS_WAR_OTHERS_WAR_SET_NFY
	{
		public WAR_OTHERS_INFO			war_info = new WAR_OTHERS_INFO();
	};

	public class GS_WAR_OTHERS_WAR_DEL_NFY
	{
		public WAR_OTHERS_INFO			war_info				= new WAR_OTHERS_INFO();
	};
	

	public class GS_WAR_GUILD_WAR_SET_NFY
	{
		public	WAR_GUILD_INFO			war_info				= new WAR_GUILD_INFO();
	};

	
	public class GS_WAR_GUILD_WAR_DEL_NFY
	{
		public	WAR_GUILD_INFO			war_info				= new WAR_GUILD_INFO();
	};
	#endregion
}
