/*
 * Keeps the client-side state for two kinds of instanced dungeon, the occupy mode and the infinity
 * tower, with eWARP_MODE cast to int as the index into every per-mode array. Static arrays hold
 * each mode's current unique, timer, result byte and remaining monster count, and the string
 * builders lower down read that state back alongside values from the two table managers. Open
 * checks level, daily count and money before it sends the open request. Update and Show_UI reopen
 * the dungeon dialog once a result or an ended timer puts the player into the waiting state. Clear
 * must run before any daily-count call, because it allocates the per-mode tower records that those
 * calls dereference, and channel notices queued by Set_ChannelID are only shown when
 * Show_UI(false) drains them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Teldetec.Framework.Stage;
using UnityForms;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;

//유저 던전 공통 파일
public static class Common_User_Dungeon
{
    /// <summary>
    /// Stored as one byte per mode in s_byWin. Any value other than NONE counts as waiting in
    /// Is_Wait; Is_Win accepts WIN, COMPLETE_WIN and COMPLETE_WIN_CARD, and Is_Complete accepts the
    /// three COMPLETE_ values.
    /// </summary>
    public enum E_WIN
    {
        NONE,	        //승패 아직 정해지지 않음
        WIN,	        //승리
        LOSE,	        //패배
        COMPLETE_WIN,	//끝난 승리(던전 끝까지 완료)
        COMPLETE_LOSE,	//끝난 패배(던전 끝까지 완료)
        COMPLETE_WIN_CARD , //달콤카드를 이용한 효과   
        MAX
    };

    
    /// <summary>
    /// One pending channel notice: the mode picks the message texts, and the channel id becomes the
    /// payload of the message box.
    /// </summary>
    class Channel_Dungeon
    {
        public int m_nChannelID;
        public int m_nType;

        public Channel_Dungeon(int a_nType, int a_nChannelID)
        {        
            m_nType = a_nType;
            m_nChannelID = a_nChannelID;
        }
    }

    /// <summary>
    /// Daily counts and first flags for tower floors, indexed directly by the floor unique, so
    /// usable uniques run from 0 to 100. A first flag of 0 makes Is_Infinity_Tower_First return
    /// true.
    /// </summary>
    class Infinity_Tower
    {
        public long[] m_laToday = new long[N_INFINITY_TOWER_TODAY_MAX];
        public byte[] m_byaFirst = new byte[N_INFINITY_TOWER_TODAY_MAX];
    }

    /// <summary>
    /// Added to the stored timer before it is converted back to seconds in Get_Time_Second, so it
    /// is in the same unit as the values in s_lTimeTick.
    /// </summary>
    private const long L_WAIT_TIME = 3000000000;
    private const int N_USER_DUNGEON_NUM_MAX = 100;
    /// <summary>
    /// Array length rather than a count limit, because tower uniques are used directly as array
    /// positions.
    /// </summary>
    private const int N_INFINITY_TOWER_TODAY_MAX = 101;

    /// <summary>
    /// Occupy daily counts indexed by dungeon unique. Reads pass through a clamp check, but writes
    /// index directly.
    /// </summary>
    private static long[] s_laUserDungeonToday = new long[N_USER_DUNGEON_NUM_MAX];
    /// <summary>
    /// The elements start null and are only allocated in Clear. Count reads and writes in the shown
    /// code use only the INFINITY_TOWER slot.
    /// </summary>
    private static Infinity_Tower[] s_saInfinityTowerToday = new Infinity_Tower[(int)eWARP_MODE.MAX];
    /// <summary>
    /// Unique of the dungeon in progress for each mode. A value of 0 or less means none, which
    /// makes Is_First return true and turns on Open's entry checks.
    /// </summary>
    private static long[] s_lUnique = new long[(int)eWARP_MODE.MAX];
	/// <summary>
	/// Converted timer for each mode. 0 means no timer, and Is_Time_Over then returns false.
	/// </summary>
	private static long[] s_lTimeTick = new long[(int)eWARP_MODE.MAX];
    private static byte[] s_byWin = new byte[(int)eWARP_MODE.MAX];
    /// <summary>
    /// Remaining monsters for each mode. Clear sets it to -1, which Get_Monster displays as 0.
    /// </summary>
    private static int[] s_nMonsterCount = new int[(int)eWARP_MODE.MAX];
    /// <summary>
    /// First-in, first-out notices. Duplicates are kept, and each entry turns into its own message
    /// box when the queue is drained.
    /// </summary>
    private static Queue<Channel_Dungeon> s_queChannelID = new Queue<Channel_Dungeon>();

    /// <summary>
    /// On each call while the character is on a dungeon map, reopens the dungeon dialog if the
    /// occupy timer has ended and the dialog is not currently shown, so a closed dialog comes back
    /// on a later call.
    /// </summary>
    public static void Update()
    {
        if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapType == (byte)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_DUNGEON)
        {
            if(Is_Time_Over(((int)eWARP_MODE.OCCUPY)) == true &&
                NrTSingleton<FormsManager>.Instance.IsShow(G_ID.USER_DUNGEON_DLG) == false)
            {
                // Show_Dungeon_UI still returns without doing anything unless the current scene is
                // the dungeon scene.
                Show_Dungeon_UI();
            }
        }
    }

    /// <summary>
    /// True only when a timer is set (non-zero) and the Is_End_Time extension reports that it has
    /// ended. A zero timer never counts as over.
    /// </summary>
    private static bool Is_Time_Over(int a_nType)
    {
        if(Get_Time(a_nType) != 0)
            return Get_Time(a_nType).Is_End_Time();

        return false;
    }
        
    /// <summary>
    /// Resets every mode to no unique, no timer, NONE and monster count -1. It then gives each mode
    /// a fresh tower record, which also resets the first flags, and finally zeroes the daily
    /// counts.
    /// </summary>
    public static void Clear()
    {
        for(int i = 0; i < s_lUnique.Length; ++i)
        {
            s_lUnique[i] = 0;
            s_lTimeTick[i] = 0;
            s_byWin[i] = (byte)E_WIN.NONE;
            s_nMonsterCount[i] = -1;
        }

        for(int i=0; i< (int)eWARP_MODE.MAX;++i)
        {
            for(int j=0; j < Common_User_Dungeon.N_INFINITY_TOWER_TODAY_MAX; ++j)
            {
                s_saInfinityTowerToday[i] = new Infinity_Tower();
            }
        }

        // Must run after the records are created, because it writes into each mode's record.
        Clear_User_Dungeon_Today();
    }

    public static long Get_Unique(int a_nType)
    {
        return s_lUnique[a_nType];
    }

    /// <summary>
    /// Changing the unique also changes Is_First, and it changes which unique Get_Monster and
    /// Get_Time_String treat as the one in progress.
    /// </summary>
    public static void Set_Unique(int a_nType, long a_lUnique)
    {
        s_lUnique[a_nType] = a_lUnique;
    }

    public static int Get_Monster_Count(int a_nType)
    {
        return s_nMonsterCount[a_nType];
    }

    /// <summary>
    /// Besides storing the count, reinitialises the dungeon dialog for both modes so that it picks
    /// up the new value. When GetForm finds no form, only the stored count changes.
    /// </summary>
    public static void Set_Monster_Count(int a_nType, int a_nCount)
    {
        s_nMonsterCount[a_nType] = a_nCount;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
            case eWARP_MODE.INFINITY_TOWER:
                {
                    EzForm cBase = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.USER_DUNGEON_DLG);
                    if (cBase != null)
                    {
                        cBase.InitData();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// On a dungeon map, any value other than NONE puts the mode into waiting, which Show_UI uses
    /// to reopen the dialog.
    /// </summary>
    public static void Set_Win(int a_nType, byte a_byWin)
    {
        s_byWin[a_nType] = a_byWin;
    }

    public static byte Get_Win(int a_nType)
    {
        return s_byWin[a_nType];
    }

    public static bool Is_Win(int a_nType)
    {
        if(Get_Win(a_nType) == (byte)E_WIN.WIN || Get_Win(a_nType) == (byte)E_WIN.COMPLETE_WIN || Get_Win(a_nType) == (byte)E_WIN.COMPLETE_WIN_CARD)
        {
            return true;
        }

        return false;
    }

    public static bool Is_Complete(int a_nType)
    {
        if(Get_Win(a_nType) == (byte)E_WIN.COMPLETE_WIN || Get_Win(a_nType) == (byte)E_WIN.COMPLETE_LOSE || Get_Win(a_nType) == (byte)E_WIN.COMPLETE_WIN_CARD)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Zero is stored unchanged so that it keeps meaning no timer. Any other value goes through
    /// LossSecond_To_Ticks before it is stored.
    /// </summary>
    public static void Set_Time(int a_nType, long a_lTime)
    {
		s_lTimeTick[a_nType]=(a_lTime==0)? a_lTime: a_lTime.LossSecond_To_Ticks();
    }

    public static long Get_Time(int a_nType)
    {
        return s_lTimeTick[a_nType];
    }

    /// <summary>
    /// Converts the stored timer back to seconds. For occupy, L_WAIT_TIME is added when the mode is
    /// waiting or its timer has ended; the tower always uses the raw timer. Any other mode converts
    /// 0.
    /// </summary>
    public static long Get_Time_Second(int a_nType)
    {
        long lSecond = 0;
		if(Is_Wait(a_nType))
		{
            switch ((eWARP_MODE)a_nType)
            {
            case eWARP_MODE.OCCUPY:
                lSecond = Get_Time(a_nType) + L_WAIT_TIME;
                break;
            case eWARP_MODE.INFINITY_TOWER:
                lSecond = Get_Time(a_nType);
                break;
            }
        }
        else
        {
            // On a dungeon map, Is_Wait already returns true for an ended timer, so the time-over
            // case in this branch is only reached when the character is off the dungeon map.
            switch ((eWARP_MODE)a_nType)
            {
            case eWARP_MODE.OCCUPY:
                lSecond = Is_Time_Over(a_nType) ? (Get_Time(a_nType) + L_WAIT_TIME) : Get_Time(a_nType);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                lSecond = Get_Time(a_nType);
                break;
            }                
		}
		return lSecond.Ticks_To_LossSecond();
    }

    /// <summary>
    /// Stores a daily count for one unique. Modes other than occupy and tower are ignored. For the
    /// tower, a_byFirst equal to byte.MaxValue updates the count but leaves the first flag
    /// unchanged.
    /// </summary>
    public static void Set_User_Dungeon_Today(int a_nType, long a_lUnique, long a_lValue, byte a_byFirst)
    {
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                {
                    // The unique is used as the index with no check, so values outside 0 to 99
                    // throw IndexOutOfRangeException.
                    s_laUserDungeonToday[a_lUnique] = a_lValue;
                }
                break;
            case eWARP_MODE.INFINITY_TOWER:
                {
                    // Written into the INFINITY_TOWER record, which exists only after Clear. The
                    // unique must lie between 0 and 100.
                    s_saInfinityTowerToday[a_nType].m_laToday[a_lUnique] = a_lValue;
                    if (a_byFirst < byte.MaxValue)
                    {
                        s_saInfinityTowerToday[a_nType].m_byaFirst[a_lUnique] = a_byFirst;
                    }
                }
                break;
        }        
    }

    /// <summary>
    /// Returns -1 for an unknown mode, or for an occupy unique that Array_Clamp changes. Open
    /// treats -1 as the daily limit already reached, and Get_Today displays it as is.
    /// </summary>
    public static long Get_User_Dungeon_Today(int a_nType, long a_lUnique)
    {
        long lTodayCount = -1;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                {
                    // Example: if the clamp hands back 42 for unique 42, the equality holds and
                    // the stored count is read. Any unique the clamp alters fails the comparison
                    // and keeps -1.
                    int nUnique = ((int)a_lUnique).Array_Clamp(N_USER_DUNGEON_NUM_MAX);
                    if (nUnique == a_lUnique)
                    {
                        lTodayCount = s_laUserDungeonToday[nUnique];
                    }
                }
                break;
            case eWARP_MODE.INFINITY_TOWER:
                {
                    // No clamp is applied here; the unique indexes the tower record directly.
                    lTodayCount = s_saInfinityTowerToday[a_nType].m_laToday[a_lUnique];
                }
                break;
        }

		return lTodayCount;
    }

    /// <summary>
    /// Depends on Clear having allocated the INFINITY_TOWER record.
    /// </summary>
    static byte Get_Infinity_Tower_First(long a_lUnique)
    {       
       return s_saInfinityTowerToday[((int)eWARP_MODE.INFINITY_TOWER)].m_byaFirst[a_lUnique];
    }

    /// <summary>
    /// Only a stored flag of 0 counts as first. Any other value written through
    /// Set_User_Dungeon_Today makes this return false.
    /// </summary>
    public static bool Is_Infinity_Tower_First(long a_lUnique)
    {
        byte byFirst = Get_Infinity_Tower_First(a_lUnique);
        if(byFirst == 0)
        {
            return true;
        }
        return false;
    }
     
    /// <summary>
    /// Zeroes the occupy counts and the counts in every mode's tower record, but leaves the first
    /// flags as they are. Every record must be non-null, so Clear has to run first.
    /// </summary>
    public static void Clear_User_Dungeon_Today()
    {
        for(int i = 0 ; i < N_USER_DUNGEON_NUM_MAX ; ++i)
        {
            s_laUserDungeonToday[i] = 0;
        }

        for(int j = 0; j < (int)eWARP_MODE.MAX; ++j )
        {
            for(int i = 0 ; i < N_INFINITY_TOWER_TODAY_MAX ; ++i)
            {
                s_saInfinityTowerToday[j].m_laToday[i] = 0;
            }
        }
    }

	/// <summary>
	/// Only queues the notice. Nothing appears until Show_UI(false) drains the queue.
	/// </summary>
	public static void Set_ChannelID(int a_nType, int a_nChannelID)
	{
        s_queChannelID.Enqueue(new Channel_Dungeon(a_nType, a_nChannelID));
	}

    /// <summary>
    /// The entry checks run only when no dungeon of this mode is in progress (Is_First). When a
    /// unique is already stored, the request is sent straight away. Each failed check posts a
    /// system notice and returns without sending anything.
    /// </summary>
    public static void Open(int a_nType, long a_lUnique)
    {
        long lItemUnique = Get_Item_Unique(a_nType, a_lUnique);
        int nItemNum = Get_Item_Num(a_nType, a_lUnique);
        long lMoney = Get_Money(a_nType, a_lUnique);

        if(Is_First(a_nType) == true)
        {
            if(Is_Level(a_nType, a_lUnique) == false)
            {
                switch ((eWARP_MODE)a_nType)
                {
                    case eWARP_MODE.OCCUPY:
				        string strNotifyText1 = NrTSingleton<TableText>.Instance.GetText("Notify","2369");
				        Main_UI_SystemMessage.ADDMessage(strNotifyText1, SYSTEM_MESSAGE_TYPE.QUEST_1);
                        break;
                    case eWARP_MODE.INFINITY_TOWER:
                        string strNotifyText5 = NrTSingleton<TableText>.Instance.GetText("Notify", "2369");
                        Main_UI_SystemMessage.ADDMessage(strNotifyText5, SYSTEM_MESSAGE_TYPE.QUEST_1);
                        break;
                }                
                return;
            }

            // A maximum of 0 or less turns the daily check off. Example: with maximum 3, a count
            // of 3 fails because 3 >= 3, a count of 2 passes, and an unreadable count of -1 also
            // fails.
            int nToday = Get_Today_Count_Max(a_nType, a_lUnique);
            if(nToday > 0)
            {
                long lToday = Get_User_Dungeon_Today(a_nType, a_lUnique);
                if(lToday < 0 || lToday >= nToday)
                {
                    switch ((eWARP_MODE)a_nType)
                    {
                        case eWARP_MODE.OCCUPY:
				            string strNotifyText1 = NrTSingleton<TableText>.Instance.GetText("Notify","2372");
				            Main_UI_SystemMessage.ADDMessage(strNotifyText1, SYSTEM_MESSAGE_TYPE.QUEST_1);
                            break;
                        case eWARP_MODE.INFINITY_TOWER:
                            string strNotifyText2 = NrTSingleton<TableText>.Instance.GetText("Notify", "2398");
                            Main_UI_SystemMessage.ADDMessage(strNotifyText2, SYSTEM_MESSAGE_TYPE.QUEST_1);
                            break;
                    }                                       
                    return;
                }
            }

            // Money is checked only when the table asks for a positive amount.
            if(lMoney > 0 && NrTSingleton<NrCharacterManager>.Instance.Is_Money(lMoney) == false)
            {
                switch ((eWARP_MODE)a_nType)
                {
                    case eWARP_MODE.OCCUPY:
                            string strNotifyText1 = NrTSingleton<TableText>.Instance.GetText("Notify","2370");
                            Main_UI_SystemMessage.ADDMessage(strNotifyText1, SYSTEM_MESSAGE_TYPE.QUEST_1);
                        break;
                    case eWARP_MODE.INFINITY_TOWER:
                        string strNotifyText2 = NrTSingleton<TableText>.Instance.GetText("Notify", "2400");
                        Main_UI_SystemMessage.ADDMessage(strNotifyText2, SYSTEM_MESSAGE_TYPE.QUEST_1);
                        break;
                }                    
                return;
            }
        }

        // Item, money and location come from the table lookups at the top of the method, so an
        // unknown mode sends zeros for all of them.
        GS_USER_DUNGEON_OPEN_REQ kPacket = new GS_USER_DUNGEON_OPEN_REQ();
        kPacket.m_lUnique = a_lUnique;
        kPacket.m_nType = a_nType;
        kPacket.m_lItemUnique = lItemUnique;
        kPacket.m_nItemNum = nItemNum;
        kPacket.m_lMoney = lMoney;
        kPacket.m_shDungeonID = Get_DungeonID(a_nType, a_lUnique);
        kPacket.m_bySectionID = Get_SectionID(a_nType, a_lUnique);
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_DUNGEON_OPEN_REQ, kPacket);

        // Logs each field, but only when the network-log debug level is authorised.
        if (NrDebugInspector.IsAuthLevel((ushort)DebugMenuEnum.E_DebugMenuEnum_Network_Log))
        {
            Debug.Log("--- Common_User_Dungeon.cs -- GS_USER_DUNGEON_OPEN_REQ -- l_cREQ.m_nType -- " + kPacket.m_nType + " -- " + System.Environment.TickCount);
            Debug.Log("--- Common_User_Dungeon.cs -- GS_USER_DUNGEON_OPEN_REQ -- l_cREQ.m_lUnique -- " + kPacket.m_lUnique + " -- " + System.Environment.TickCount);
            Debug.Log("--- Common_User_Dungeon.cs -- GS_USER_DUNGEON_OPEN_REQ -- l_cREQ.m_lItemUnique -- " + kPacket.m_lItemUnique + " -- " + System.Environment.TickCount);
            Debug.Log("--- Common_User_Dungeon.cs -- GS_USER_DUNGEON_OPEN_REQ -- l_cREQ.m_nItemNum -- " + kPacket.m_nItemNum + " -- " + System.Environment.TickCount);
            Debug.Log("--- Common_User_Dungeon.cs -- GS_USER_DUNGEON_OPEN_REQ -- l_cREQ.m_lMoney -- " + kPacket.m_lMoney + " -- " + System.Environment.TickCount);
            Debug.Log("--- Common_User_Dungeon.cs -- GS_USER_DUNGEON_OPEN_REQ -- l_cREQ.m_shDungeonID -- " + kPacket.m_shDungeonID + " -- " + System.Environment.TickCount);
            Debug.Log("--- Common_User_Dungeon.cs -- GS_USER_DUNGEON_OPEN_REQ -- l_cREQ.m_bySectionID -- " + kPacket.m_bySectionID + " -- " + System.Environment.TickCount);
        }
    }
    
    public static bool Is_User_Dungeon(int a_nMapType)
    {
        if(a_nMapType == (int)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_DUNGEON)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Applies the map-type check to the player's current map.
    /// </summary>
    public static bool Is_User_Dungeon()
    {
        return Is_User_Dungeon(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapType);
    }

    /// <summary>
    /// Resolves the table location for the unique, then asks the section manager for its name. An
    /// unknown mode looks up dungeon 0, section 0.
    /// </summary>
    public static string Get_Dungeon_Name(int a_nType, long a_lUnique)
    {
        short shDungeonID = Get_DungeonID(a_nType, a_lUnique);
        byte bySectionID = Get_SectionID(a_nType, a_lUnique);

        return DUNGEON_SECTION_Manager.Get_Instance().GetSectionName(shDungeonID, bySectionID);
    }

    /// <summary>
    /// Waiting means being on a dungeon map with either a decided result or an ended timer. Off the
    /// dungeon map this is always false.
    /// </summary>
    public static bool Is_Wait(int a_nType)
    {
        if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapType == (int)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_DUNGEON)
        {
            if(Get_Win(a_nType) != (byte)E_WIN.NONE)
            {
                return true;
            }

            if(Is_Time_Over(a_nType) == true)
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Takes the mode from the current map index and section rather than from a parameter. A
    /// location found in neither table yields DEFAULT as the index.
    /// </summary>
    public static bool Is_Wait()
    {
        if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapType == (int)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_DUNGEON)
        {
            short shDungeonID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapIndex;
            byte bySectionID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siSectionID;
            int nType = (int)Get_Dungeon_Type(shDungeonID, bySectionID);

            return Is_Wait(nType);
        }

        return false;
    }

    /// <summary>
    /// A unique of 0 or less means no dungeon of this mode is in progress.
    /// </summary>
    public static bool Is_First(int a_nType)
    {
        if(Get_Unique(a_nType) <= 0)
        {
            return true;
        }
        return false;
    }

    private static eWARP_MODE Get_Dungeon_Type(short a_shDungeonID, byte a_bySectionID)
    {
        long lUnique = 0;
        return Get_Dungeon_Type(a_shDungeonID, a_bySectionID, ref lUnique);
    }

    /// <summary>
    /// The occupy table is checked first, so a location listed in both tables resolves to OCCUPY.
    /// a_lrUnique is written only on a match; otherwise it keeps the caller's value.
    /// </summary>
    private static eWARP_MODE Get_Dungeon_Type(short a_shDungeonID, byte a_bySectionID, ref long a_lrUnique)
    {
        long lUser = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Unique(a_shDungeonID, a_bySectionID);
        if(lUser > 0)
        {
            a_lrUnique = lUser;
            return eWARP_MODE.OCCUPY;
        }

        lUser = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Unique(a_shDungeonID, a_bySectionID);
        if(lUser > 0)
        {
            a_lrUnique = lUser;
            return eWARP_MODE.INFINITY_TOWER;
        }
        
        return eWARP_MODE.DEFAULT;
    }

    /// <summary>
    /// Acts only when a_bIsShow is false. It reopens the dungeon dialog if the player is waiting,
    /// then empties the whole notice queue in a single pass.
    /// </summary>
    public static void Show_UI(bool a_bIsShow)
    {       
        if(a_bIsShow == false)
        {
            if(Is_Wait() == true)
            {                
                Show_Dungeon_UI();
            }

			if (s_queChannelID.Count > 0)
			{
				while (s_queChannelID.Count > 0)
				{
					Channel_Dungeon cChnnl = s_queChannelID.Dequeue();

					// A notice for the channel the client is already on is dequeued and dropped
					// without showing a box.
					if (Global.Client.m_MyCH == cChnnl.m_nChannelID)
						continue;

					string strMsgText = string.Empty;
					string strNoticeText = string.Empty;
					// An unknown mode leaves both texts empty but still creates a box.
					switch ((eWARP_MODE)cChnnl.m_nType)
					{
						case eWARP_MODE.OCCUPY:
							strMsgText = NrTSingleton<TableText>.Instance.GetText("MessageBox", "589");
							strNoticeText = NrTSingleton<TableText>.Instance.GetText("MessageBox", "588");
							break;
						case eWARP_MODE.INFINITY_TOWER:
							strMsgText = NrTSingleton<TableText>.Instance.GetText("Interface" ,"3463");
							strNoticeText = NrTSingleton<TableText>.Instance.GetText("Interface", "3464");
							break;
					}

					string strButtonText = NrTSingleton<TableText>.Instance.GetText("Interface","3344");		
					// The channel id is passed as the box payload, and On_Channel_Move reads it
					// back from there.
					MsgBoxUI cMsgBoxUI = (MsgBoxUI)MsgBoxUI.CreateOnce(On_Channel_Move, cChnnl.m_nChannelID, strMsgText, strNoticeText, eMsgType.MB_OK_CANCEL);
					cMsgBoxUI.SetButtonOKText(strButtonText);
				}
			}
        }
    }

    public static void Show_Dungeon_UI()
    {
        // The dialog is only opened in the dungeon scene.
        if(Scene.IsCurScene(Scene.Type.DUNGEON) == false)
            return;

        // A dialog is built only for locations found in one of the two tables. It receives the
        // unique and mode that Get_Dungeon_Type resolved.
        if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapType == (int)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_DUNGEON)
        {
            short shDungeonID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapIndex;
            byte bySectionID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siSectionID;
            long lUnique = 0;
            eWARP_MODE eType = Get_Dungeon_Type(shDungeonID, bySectionID, ref lUnique);
            switch (eType)
            {
                case eWARP_MODE.OCCUPY:
                case eWARP_MODE.INFINITY_TOWER:
                    {
                        User_Dungeon_Dlg cDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.USER_DUNGEON_DLG) as User_Dungeon_Dlg;
                        cDlg.Set_Unique(lUnique, (int)eType);
						cDlg.SetScreenCenter();
						cDlg.Show();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The type field is always sent as DEFAULT, whatever mode the unique belongs to.
    /// </summary>
    public static void Send_Close(long a_lUnique)
    {
        GS_USER_DUNGEON_CLOSE_REQ kPacket = new GS_USER_DUNGEON_CLOSE_REQ();
        kPacket.m_lUnique = a_lUnique;
        kPacket.m_nType = (int)eWARP_MODE.DEFAULT;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_DUNGEON_CLOSE_REQ, kPacket);

        if (NrDebugInspector.IsAuthLevel((ushort)DebugMenuEnum.E_DebugMenuEnum_Network_Log))
        {
            Debug.Log("--- Common_User_Dungeon.cs -- GS_USER_DUNGEON_CLOSE_REQ -- l_cREQ.m_lUnique -- " + kPacket.m_lUnique + " -- " + System.Environment.TickCount);
            Debug.Log("--- Common_User_Dungeon.cs -- GS_USER_DUNGEON_CLOSE_REQ -- l_cREQ.m_nType -- " + kPacket.m_nType + " -- " + System.Environment.TickCount);
        }
    }

    /// <summary>
    /// Sends the move request only when the payload is a boxed int. Any other payload does nothing.
    /// </summary>
    static void On_Channel_Move(MsgBoxUI a_cthis, object a_oObject)
	{
	    GS_ACCOUNT_CHANNEL_MOVE_REQ kPacket = new GS_ACCOUNT_CHANNEL_MOVE_REQ();
        if ( a_oObject is int )
        {
            kPacket.i32ChannelID_DEST = (int)a_oObject;
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ACCOUNT_CHANNEL_MOVE_REQ, kPacket);

            if (NrDebugInspector.IsAuthLevel((ushort)DebugMenuEnum.E_DebugMenuEnum_Network_Log))
            {
                Debug.Log("--- Common_User_Dungeon.cs -- GS_ACCOUNT_CHANNEL_MOVE_REQ -- l_cREQ.i32ChannelID_DEST -- " + kPacket.i32ChannelID_DEST  + " -- " + System.Environment.TickCount);
            }
        }
    }

    /// <summary>
    /// This lookup and the ones that follow share one pattern: choose the occupy or tower table by
    /// mode, and return 0 for any other mode.
    /// </summary>
    private static long Get_Item_Unique(int a_nType, long a_lUnique)
    {
        long lItemUnique = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                lItemUnique = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Item_Unique(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                lItemUnique = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Item_Unique(a_lUnique);
                break;
        }
        return lItemUnique;
    }

    private static int Get_Item_Num(int a_nType, long a_lUnique)
    {
        int nItemNum = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                nItemNum = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Item_Num(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                nItemNum = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Item_Num(a_lUnique);
                break;
        }
        return nItemNum;
    }

    private static long Get_Money(int a_nType, long a_lUnique)
    {
        long lMoney = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                lMoney = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Money(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                lMoney = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Money(a_lUnique);
                break;
        }
        return lMoney;
    }

    private static short Get_DungeonID(int a_nType, long a_lUnique)
    {
        short shDungeonID = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                shDungeonID = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_DungeonID(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                shDungeonID = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_DungeonID(a_lUnique);
                break;
        }
        return shDungeonID;
    }
    
    private static byte Get_SectionID(int a_nType, long a_lUnique)
    {
        byte bySectionID = 0; ;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                bySectionID = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_SectionID(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                bySectionID = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_SectionID(a_lUnique);
                break;
        }
        return bySectionID;
    }

    private static int Get_Level_Min(int a_nType, long a_lUnique)
    {
        int nMinLV = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                nMinLV = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Level_Min(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                nMinLV = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Level_Min(a_lUnique);
                break;
        }
        return nMinLV;
    }

    private static int Get_Level_Max(int a_nType, long a_lUnique)
    {
        int nMaxLV = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                nMaxLV = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Level_Max(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                nMaxLV = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Level_Max(a_lUnique);
                break;
        }
        return nMaxLV;
    }

    private static int Get_Today_Count_Max(int a_nType, long a_lUnique)
    {
        int nToday = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                nToday = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Today_Count(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                nToday = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Today_Count(a_lUnique);
                break;
        }
        return nToday;
    }

    /// <summary>
    /// Used by Get_Time_String when no live timer applies to the unique.
    /// </summary>
    public static long Get_Limit_Time(int a_nType, long a_lUnique)
    {
        long lLimitTime = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                lLimitTime = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Limit_Time(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                lLimitTime = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Limit_Time(a_lUnique);
                break;
        }
        return lLimitTime;
    }

    /// <summary>
    /// For the tower, the win value is the first-clear experience.
    /// </summary>
    public static long Get_Exp_Win(int a_nType, long a_lUnique)
    {
        long lExp = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
            {
                lExp = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Exp_Win(a_lUnique);
            }
            break;
            case eWARP_MODE.INFINITY_TOWER:
            {
                lExp = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Exp_First(a_lUnique);
            }
            break;
        }
        return lExp;
    }
    
    /// <summary>
    /// For the tower, the lose value is the repeat experience.
    /// </summary>
    public static long Get_Exp_Lose(int a_nType, long a_lUnique)
    {
        long lExp = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                lExp = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Exp_Lose(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                lExp = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Exp_Repeat(a_lUnique);
                break;
        }
        return lExp;
    }

    /// <summary>
    /// For the tower, the win item is the first-clear item.
    /// </summary>
    public static long Get_Item_Unqiue_Win(int a_nType, long a_lUnique)
    {
        long lUnique = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                lUnique = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Item_Unqiue_Win(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                lUnique = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Item_Unique_First(a_lUnique);
                break;
        }
        return lUnique;
    }

    public static int Get_Item_Num_Win(int a_nType, long a_lUnique)
    {
        int nNum = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                nNum = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Item_Num_Win(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                nNum = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Item_Num_First(a_lUnique);
                break;
        }
        return nNum;
    }

    /// <summary>
    /// For the tower, the lose item is the repeat item.
    /// </summary>
    public static long Get_Item_Unqiue_Lose(int a_nType, long a_lUnique)
    {
        long lUnique = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                lUnique = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Item_Unqiue_Lose(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                lUnique = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Item_Unique_Repeat(a_lUnique);
                break;
        }
        return lUnique;
    }

    public static int Get_Item_Num_Lose(int a_nType, long a_lUnique)
    {
        int nNum = 0;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                nNum = NrTSingleton<NrTable_User_Dungeon_Manager>.Instance.Get_Item_Num_Lose(a_lUnique);
                break;
            case eWARP_MODE.INFINITY_TOWER:
                nNum = NrTSingleton<NrTable_Infinity_Tower_Manager>.Instance.Get_Item_Num_Repeat(a_lUnique);
                break;
        }
        return nNum;
    }

    /// <summary>
    /// Shows the live remaining time only for the dungeon in progress, and only while its timer is
    /// set. Otherwise the table limit time fills the nowbattletime parameter.
    /// </summary>
    public static string Get_Time_String(int a_nType, long a_lUnique)
    {
        long lSecond = 0;
        if (Get_Time(a_nType) != 0 && Get_Unique(a_nType) == a_lUnique)
        {
            lSecond = Get_Time_Second(a_nType);
        }
        else
        {
            lSecond = Get_Limit_Time(a_nType, a_lUnique);
        }

        string strText = string.Empty;
        string strTime = NrTSingleton<TableText>.Instance.GetText("Interface","3324");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strTime, "nowbattletime", Plugin_Common.ConvertTime(lSecond));
        return strText;
    }

    /// <summary>
    /// Fills in the item name and count only when both are positive. Otherwise it returns the same
    /// fallback text that the money and experience builders use.
    /// </summary>
    private static string Get_Item_Info(long a_lItemUnique, int a_nItemNum, string a_strKey)
    {
        string strItemText = string.Empty;
        if (a_lItemUnique > 0 && a_nItemNum > 0)
        {
            string strItemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_lItemUnique);
            string strItemNum = Plugin_Common.Number_Format(a_nItemNum);

            string strItem = NrTSingleton<TableText>.Instance.GetText("Interface", a_strKey);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strItemText, strItem, "itemname", strItemName, "itemnum", strItemNum);            
        }
        else
        {
            strItemText = NrTSingleton<TableText>.Instance.GetText("Interface","3337");
        }
        
        return strItemText;
    }


    /// <summary>
    /// Picks a template for each mode. An unknown mode gets an empty key and zero item values, so
    /// it ends up with the fallback text.
    /// </summary>
    public static string Get_Item(int a_nType, long a_lUnique)
    {
        string strItemKey = string.Empty;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                strItemKey = "3321";
                break;
            case eWARP_MODE.INFINITY_TOWER:
                strItemKey = "3472";
                break;
        }
        
        return Get_Item_Info(Get_Item_Unique(a_nType, a_lUnique), Get_Item_Num(a_nType, a_lUnique), strItemKey);
    }

    /// <summary>
    /// A cost of 0 or less yields the fallback text instead of showing an amount of zero.
    /// </summary>
    public static string Get_Money_String(int a_nType, long a_lUnique)
    {
        string strMoneyText = string.Empty;
        long lMoney = Get_Money(a_nType, a_lUnique);
        if (lMoney > 0)
        {
            string strMoney = NrTSingleton<TableText>.Instance.GetText("Interface", "3322");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMoneyText, strMoney, "makeusemoney",  Plugin_Common.Number_Format(lMoney));            
        }
        else
        {
            strMoneyText = NrTSingleton<TableText>.Instance.GetText("Interface","3337");    
        }
        
        return strMoneyText;
    }
        
    /// <summary>
    /// minlv and maxlv are filled straight from the table, so an unset maximum shows as 0.
    /// </summary>
    public static string Get_Level(int a_nType, long a_lUnique)
    {
        string strLvTitleKey = string.Empty;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                strLvTitleKey = "3332";
                break;
            case eWARP_MODE.INFINITY_TOWER:
                strLvTitleKey = "3461";
                break;
        }

        int nMinLV = Get_Level_Min(a_nType, a_lUnique);
        int nMaxLV = Get_Level_Max(a_nType, a_lUnique);
        
        string strLevelText = string.Empty;
        string strLv = NrTSingleton<TableText>.Instance.GetText("Interface", strLvTitleKey);
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strLevelText, strLv, "minlv", nMinLV, "maxlv", nMaxLV);
        return strLevelText;
    }

    /// <summary>
    /// Fails when the level is below the minimum, and fails above the maximum only when a positive
    /// maximum is set. Example: min 10, max 30, level 31 fails; min 10, max 0, level 80 passes.
    /// </summary>
    static bool Is_Level(int a_nType, long a_lUnique)
    {
        int nMinLV = Get_Level_Min(a_nType, a_lUnique);
        int nMaxLV = Get_Level_Max(a_nType, a_lUnique);
        int nLV = NrTSingleton<NrCharacterManager>.Instance.GetLevel();

        if (nMinLV > nLV)
        {
            return false;
        }
        else
        if (nMaxLV > 0 && nMaxLV < nLV)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The total comes from the eco table for the dungeon's location. For the unique in progress,
    /// the live count replaces the current value, and negative counts such as Clear's -1 show as 0.
    /// Any other unique shows the total twice.
    /// </summary>
    public static string Get_Monster(int a_nType, long a_lUnique)
    {
        short shDungeonID = Get_DungeonID(a_nType, a_lUnique);
        byte bySectionID = Get_SectionID(a_nType, a_lUnique);
        int nTotalCount = NrTSingleton<NrTableEcoMgr>.Instance.Get_Total_Num(shDungeonID, bySectionID);

        int nMonsterCount = nTotalCount;    
        if(a_lUnique == Get_Unique(a_nType))
        {
            nMonsterCount = Get_Monster_Count(a_nType);
            if(nMonsterCount < 0)
            {
                nMonsterCount = 0;
            }
        }        
        
        string strMonster = Plugin_Common.Number_Format(nMonsterCount);
        string strText = string.Empty;
        string strMonsterFormat = NrTSingleton<TableText>.Instance.GetText("Interface","3323");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strMonsterFormat, "nowmonstercount", strMonster, "maxmonstercount", nTotalCount);
        return strText;
    }

    /// <summary>
    /// The -1 returned for an unreadable unique is passed into the template unchanged.
    /// </summary>
    public static string Get_Today(int a_nType, long a_lUnique)
    {
        int nTodayCount = Get_Today_Count_Max(a_nType, a_lUnique);
        long lToday = Get_User_Dungeon_Today(a_nType, a_lUnique);

        string strText = string.Empty;
        string strToday = NrTSingleton<TableText>.Instance.GetText("Interface", "3334");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strToday, "daybattlecount", lToday, "daymaxbattlecount", nTodayCount);
        return strText;
    }

    /// <summary>
    /// Experience of 0 or less returns the fallback text.
    /// </summary>
    private static string Get_Exp(long a_lExp, string a_strKey)
    {
        string strExpText = string.Empty;
        if (a_lExp > 0)
        {
            string strExp = NrTSingleton<TableText>.Instance.GetText("Interface", a_strKey);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strExpText, strExp, "exp", Plugin_Common.Number_Format(a_lExp));
        }
        else
        {
            strExpText = NrTSingleton<TableText>.Instance.GetText("Interface", "3337");
        }

        return strExpText;
    }
    
    /// <summary>
    /// The mode picks the template, and for the tower the amount is the first-clear experience.
    /// </summary>
    public static string Get_Exp_Win_String(int a_nType, long a_lUnique)
    {
        string strExpKey = string.Empty;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                strExpKey = "3325";
                break;
            case eWARP_MODE.INFINITY_TOWER:
                strExpKey = "3473";
                break;
        }

        return Get_Exp(Get_Exp_Win(a_nType, a_lUnique), strExpKey);
    }

    /// <summary>
    /// An unknown mode gets an empty key and zero item values, so it falls back to the shared text.
    /// </summary>
    public static string Get_Item_Win(int a_nType, long a_lUnique)
    {
        string strItemKey = string.Empty;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                strItemKey = "3327";
                break;
            case eWARP_MODE.INFINITY_TOWER:
                strItemKey = "3468";
                break;
        }

        long lUnique = Get_Item_Unqiue_Win(a_nType, a_lUnique);
        int nNum = Get_Item_Num_Win(a_nType, a_lUnique);
        return Get_Item_Info(lUnique, nNum, strItemKey);
    }
    
    /// <summary>
    /// For the tower the amount is the repeat experience.
    /// </summary>
    public static string Get_Exp_Lose_String(int a_nType, long a_lUnique)
    {
        string strExpKey = string.Empty;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                strExpKey = "3326";
                break;
            case eWARP_MODE.INFINITY_TOWER:
                strExpKey = "3475";
                break;
        }

        return Get_Exp(Get_Exp_Lose(a_nType, a_lUnique), strExpKey);
    }

    public static string Get_Item_Lose(int a_nType, long a_lUnique)
    {
        string strItemKey = string.Empty;
        switch ((eWARP_MODE)a_nType)
        {
            case eWARP_MODE.OCCUPY:
                strItemKey = "3328";
                break;
            case eWARP_MODE.INFINITY_TOWER:
                strItemKey = "3468";
                break;
        }
        
        long lUnique = Get_Item_Unqiue_Lose(a_nType, a_lUnique);
        int nNum = Get_Item_Num_Lose(a_nType, a_lUnique);
        return Get_Item_Info(lUnique, nNum, strItemKey);
    }

    /// <summary>
    /// Returns 0 when the level is outside the range, 1 when it is in range and the first flag is
    /// 0, and 2 when it is in range and the flag is non-zero. The level is checked before the flag.
    /// </summary>
    public static int Get_Tower_Enter_State(long a_lUnique)
    {
        int nState = 0;

        if (Is_Level((int)eWARP_MODE.INFINITY_TOWER, a_lUnique) == true)
        {
            if (Is_Infinity_Tower_First(a_lUnique) == true)
            {
                nState = 1;
            }
            else
            {
                nState = 2;
            }
        }

        return nState;
    }

    /// <summary>
    /// The FIRST tower id gets its own text, and every other unique fills the floor parameter with
    /// the unique cast to int. A colour code chosen by the enter state is then put in front of the
    /// text.
    /// </summary>
    public static string Get_Tower_Stratum(long a_lUnique)
    {
        string strLayer = string.Empty;
        if (a_lUnique == (long)E_INFINITY_TOWER_ID.FIRST)
        {
            strLayer = NrTSingleton<TableText>.Instance.GetText("Interface", "3460");
        }
        else
        {
            string strLayerFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "3458");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strLayer, strLayerFormat, "floor", (int)a_lUnique);
        }

        string strColor = string.Empty;
        switch (Get_Tower_Enter_State(a_lUnique))
        {
            case 0:
                strColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1501");
                break;
            case 1:
                strColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1101");
                break;
            case 2:
                strColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1102");
                break;
        }

        strLayer = strColor + strLayer;
        return strLayer;
    }

    /// <summary>
    /// White for states 0 and 1; only state 2 turns gray.
    /// </summary>
    public static Color Get_Tower_Portrait_Color(long a_lUnique)
    {
        Color cColor = Color.white;
        int nState = Get_Tower_Enter_State(a_lUnique);
        switch (nState)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                cColor = Color.gray;
                break;
        }

        return cColor;
    }
}
