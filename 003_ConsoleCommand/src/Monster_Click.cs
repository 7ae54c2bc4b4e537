/*
 * Shows a character's name while the mouse is over its collider and hides it on exit. The
 * character is found through the NrCharInfoAdaptor on the same GameObject. The file also holds
 * per-monster server data. A lazily created manager rebuilds or updates a Hashtable of monster
 * group info, keyed by monster instance index, from list and update notifications.
 */
using UnityEngine;
using System.Collections;
using PROTOCOL.GAME;
using Protocol;
/// <summary>
/// 몬스터 클릭
/// </summary>
public class Monster_Click : MonoBehaviour 
{
    void OnMouseExit()
    {
        // Objects without the adaptor, or whose ID no longer maps to a character, are ignored.
        NrCharInfoAdaptor ChrInfo = this.gameObject.GetComponent<NrCharInfoAdaptor>();

        if (ChrInfo != null)
        {
            int CharID = ChrInfo.CharInfo.Get_Char_ID();
            NrCharBase ncb = NrTSingleton<NrCharacterManager>.Instance.GetChar(CharID);

            if(ncb!=null)
            {
                ncb.Action_Name(false);
            }
        }
    }

    void OnMouseEnter()
    {
        NrCharInfoAdaptor ChrInfo = this.gameObject.GetComponent<NrCharInfoAdaptor>();

        if (ChrInfo != null)
        {
            int CharID = ChrInfo.CharInfo.Get_Char_ID();
            NrCharBase ncb = NrTSingleton<NrCharacterManager>.Instance.GetChar(CharID);
         
            if(ncb!=null)
            {
                ncb.Action_Name(true);
            }
        }
    }
    void OnMouseOver()
    {
        // Button 1 is the right mouse button; the release is checked on frames while the cursor
        // stays over the collider.
        if (Input.GetMouseButtonUp(1))
        {
            MouseOverRightButtonClick();
        }
    }

    void Update()
    {
    }

	#region Monster_Click_Event
    void Monster_Click_Event()
    {
    }
	#endregion

    void User_Move()
    {
    }

    public static void GS_BATTLE_OPEN_ACK( PROTOCOL.GAME.GS_BATTLE_OPEN_ACK l_cBattleOpen )
    {
    }

    void MouseOverRightButtonClick()
    {
    }
}

public class CMONSTER_OBJECT_INFO
{
	/// <summary>
	/// 단일 몬스터 i32CID Instance ID
	/// </summary>
    public short i16InstanceIndex;
    /// <summary>
    /// 몬스터 그룹핑 
    /// </summary>
    public MONSTER_GROUP_INFO stMonGroupInfo = new MONSTER_GROUP_INFO();
	/// <summary>
	/// GS_MONSTER_LIST_NFY creates this with a null argument, while entries added by
	/// GS_MONSTER_UPDATE_NFY leave it null.
	/// </summary>
	public CMove	cMove;

    void STMONSTER_OBJECT_INFO()
    {
    }
}

public class Monster_Server_Manager
{
    private static Monster_Server_Manager m_cInstance = null;

    /// <summary>
    /// Lazily creates the shared instance on the first call and returns it afterwards.
    /// </summary>
    public static Monster_Server_Manager Get_Instance()
    {
        if (m_cInstance == null)
        {
            m_cInstance = new Monster_Server_Manager();
        }
        return m_cInstance;
    }

    public Monster_Server_Manager()
    {
        m_MonsterGroupInfoHashmap = new System.Collections.Hashtable();
    }

	//몬스터 서버 정보 현재 저장 공간
	// Key:  몬스터 Instance Index:short, - Value: CMONSTER_OBJECT_INFO
    private System.Collections.Hashtable m_MonsterGroupInfoHashmap;

    /// <summary>
    /// Returns the live table, not a copy, so callers see and can change the manager's state.
    /// </summary>
    public System.Collections.Hashtable Get_Collection()
    {
        return m_MonsterGroupInfoHashmap;
    }

    public int Get_Count()
    {
        return m_MonsterGroupInfoHashmap.Count;
    }

    /// <summary>
    /// 1. 몬스터 그룹핑 처리.
    /// </summary>
    public void GS_MONSTER_LIST_NFY(MONSTER_GROUP_INFO[] ar_cMonObjectInfo)
    {
		//몬스터가 생성 되었는데 다른 패킷이 들어오면 초기화 된다.. 
		m_MonsterGroupInfoHashmap.Clear();
		
        // After the clear, an empty array leaves the table empty.
        int Element_Count = ar_cMonObjectInfo.Length;
		for (int index = 0; index < Element_Count; index++)
        {
			CMONSTER_OBJECT_INFO mon_object_info = new CMONSTER_OBJECT_INFO();
			mon_object_info.stMonGroupInfo = ar_cMonObjectInfo[index];
			mon_object_info.i16InstanceIndex = mon_object_info.stMonGroupInfo.m_shMonsterInstanceIndex;

			mon_object_info.cMove = new CMove(null);
			
			// Keys are boxed shorts, so lookups must pass a short; a boxed int with the same value
			// does not match. Index assignment overwrites, so duplicate instance indices keep the
			// last entry.
			m_MonsterGroupInfoHashmap[mon_object_info.i16InstanceIndex] = mon_object_info;
        }
    }

    public void GS_MONSTER_UPDATE_NFY( MONSTER_GROUP_INFO[] ar_GroupInfos )
    {
        int element_Count = ar_GroupInfos.Length;
		
		for (int index = 0; index < element_Count; index++)
		{
			short i_s16MonsterIntanceIndex = ar_GroupInfos[index].m_shMonsterInstanceIndex;			
	
			// Known indices have their group info replaced in place and unknown ones are added, so
			// updates never remove monsters.
			if( m_MonsterGroupInfoHashmap.ContainsKey(i_s16MonsterIntanceIndex) == true)
			{
				CMONSTER_OBJECT_INFO mon_object_info = ((CMONSTER_OBJECT_INFO)m_MonsterGroupInfoHashmap[i_s16MonsterIntanceIndex]);
				mon_object_info.stMonGroupInfo = ar_GroupInfos[index];
			}
			else
			{
				//몬스터 생성 처리.
				CMONSTER_OBJECT_INFO mon_object_info = new CMONSTER_OBJECT_INFO();
				
				mon_object_info.i16InstanceIndex = i_s16MonsterIntanceIndex;
				mon_object_info.stMonGroupInfo = ar_GroupInfos[index];
				
				// Re-reads the index from the stored group info, so the key matches what
				// GS_MONSTER_LIST_NFY would use.
				mon_object_info.i16InstanceIndex = mon_object_info.stMonGroupInfo.m_shMonsterInstanceIndex;

				m_MonsterGroupInfoHashmap[mon_object_info.i16InstanceIndex] = mon_object_info;
			}
		}
    }
}
