/*
 * Keeps game drama state: the sequence now playing, a table of GAME_DRAMA_INFO keyed by sequence
 * name, and a list of 64-bit watched flags. WatchGameDrama records the sequence, plays it as a
 * streamed movie when the CDN option is on, and reports it to the server. WatchedGameDrama clears
 * that state when playback ends. The lookup methods filter the table and sort it by quest chapter,
 * page and episode, and IsWatchedGameDrama checks an entry's flag against the list filled by
 * SetGameDramaFlag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Teldetec.Framework.Stage;
using Teldetec.Framework.Stage.Sprites;
using Teldetec.Framework.Stage.Collections;

public class NrGameDramaManager : NrTSingleton<NrGameDramaManager>
{
    public const int MAX_SEQUENCE_NAME_LENGTH = 20;

    // 인게임 컷씬 재생여부
    public bool m_Watching = false;
    // 인게임 컷씬 시퀸스 이름
    public String m_Sequence = String.Empty;

    /// <summary>
    /// Flag words are stored by position and grow on demand through SetGameDramaFlag.
    /// </summary>
    List<Int64> _GameDramaActiveFlag = new List<Int64>();

    public Dictionary<String, GAME_DRAMA_INFO> m_SequenceInfo = new Dictionary<String, GAME_DRAMA_INFO>();

    // 게임드라마 미디어 실행 여부...
    public bool m_Watch = true;

	
    private  NrGameDramaManager()
    {
    }
    public void Clear() 
	{
		
	}
	
	public bool Initialize()
	{
		return true;
	}

    public bool WatchedGameDrama()
    {
        m_Watching = false;
        m_Sequence = String.Empty;

        return true;
    }
	
	/// <summary>
	/// Returns true only when a streamed movie was started; otherwise it returns false but still
	/// stores the sequence and reports it.
	/// </summary>
	public bool WatchGameDrama( String Sequence )
	{
        // 시퀸스 이름을 넘겨 받지 않았은니 실패....
        if (string.IsNullOrEmpty(Sequence))
        {
            return false;
        }

        m_Sequence = Sequence;

        if (NrGlobalReference.Instance.bIS_CDN)
        {
            TsPlatform.Operator.PlayMovieURL(@"http://movies.example/sam2_data_common/event_ani/" + Sequence + @".mp4", Color.black, true, 1.0f);
            m_Watching = true;
        }
        else
        {
            m_Watching = false;
        }
        
        // With m_Watch off, the stored sequence becomes "000000", but the server request below
        // still uses the caller's Sequence.
        if( m_Watch == false )
            m_Sequence = "000000";

        _SendActiveGameDrama( Sequence );

        return m_Watching;
	}

    public bool MoveGameDrama(String Sequence)
    {
        return WatchGameDrama(Sequence);
    }

    /// <summary>
    /// Nothing is sent until IsRecievedEndPacket is true, so calls made before then are dropped.
    /// </summary>
    void _SendActiveGameDrama(String Sequence)
    {
        //서버로 무비 재생완료 패킷 전송.
        if (NrGlobalReference.Instance.IsRecievedEndPacket == false)
            return;

        PROTOCOL.GAME.GS_GAMEDRAMA_ACTIVE_REQ kGS_GAMEDRAMA_ACTIVE_REQ = new PROTOCOL.GAME.GS_GAMEDRAMA_ACTIVE_REQ();
        TKString.StringChar(Sequence.ToString(), ref kGS_GAMEDRAMA_ACTIVE_REQ.SequenceName);
        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GAMEDRAMA_ACTIVE_REQ, kGS_GAMEDRAMA_ACTIVE_REQ);
    }

    /// <summary>
    /// Ignores negative indexes and pads with zero words. For example, with Count 2 and index 4,
    /// three zeros are added (Count becomes 5) before slot 4 is set.
    /// </summary>
    public void SetGameDramaFlag( short Arrayindex, Int64 Flag )
    {
        if (Arrayindex < 0)
            return;

        if (_GameDramaActiveFlag.Count <= Arrayindex)
        {
            int iResult = Arrayindex - _GameDramaActiveFlag.Count + 1;
            for (int i = 0; i < iResult; i++)
                _GameDramaActiveFlag.Add(0);
        }

        _GameDramaActiveFlag[Arrayindex] = Flag;
    }

    public GAME_DRAMA_INFO GetGameDramaInfo(String Sequnce)
    {
        if( m_SequenceInfo.ContainsKey(Sequnce) == true )
        {
            return m_SequenceInfo[Sequnce];
        }
        return null;
    }

    public int GetGameDramaCount()
    {
        if (m_SequenceInfo != null)
            return m_SequenceInfo.Count;
        return 0;
    }


    /// <summary>
    /// Keeps entries with a non-empty sequence, a matching chapter and page, and a non-zero m_Show,
    /// then orders them by episode. List.Sort is not stable, so entries with equal episodes may
    /// come out in any order.
    /// </summary>
    public String[] GetGameDramaName(short QuestChapter, short QuestPage)
    {
        List<GAME_DRAMA_INFO> SortedList = new List<GAME_DRAMA_INFO>();

        foreach( GAME_DRAMA_INFO Info in m_SequenceInfo.Values )
        {
            if( string.IsNullOrEmpty(Info.m_Sequence) ) continue;
            if( Info.m_QuestChapter != QuestChapter ) continue;
            if( Info.m_QuestPage != QuestPage ) continue;

            if( Info.m_Show == 0 ) continue;
            SortedList.Add(Info);
        }

        SortedList.Sort(_QuestEpisodeSort);

        List<String> Ret = new List<String>();
        foreach( GAME_DRAMA_INFO Info in SortedList )
        {
            Ret.Add(Info.m_Sequence);
        }

        return Ret.ToArray();
    }

    /// <summary>
    /// Ascending by m_QuestEpisode, returning -1, 1 or 0.
    /// </summary>
    private static int _QuestEpisodeSort(GAME_DRAMA_INFO x, GAME_DRAMA_INFO y)
    {
        if (x.m_QuestEpisode < y.m_QuestEpisode)
            return -1;
        if (x.m_QuestEpisode > y.m_QuestEpisode)
            return 1;
        return 0;
    }

    /// <summary>
    /// Unfiltered and unsorted; the order follows the dictionary's enumeration.
    /// </summary>
    public String[] GetGameDramaName()
    {
        List<String> Ret = new List<String>();

        foreach( GAME_DRAMA_INFO Info in m_SequenceInfo.Values )
        {
            if( string.IsNullOrEmpty(Info.m_Sequence) ) continue;

            Ret.Add(Info.m_Sequence);
        }

        return Ret.ToArray();
    }

    public bool IsGameDramaSequence( String SequenceName )
    {
        GAME_DRAMA_INFO Info = GetGameDramaInfo(SequenceName);
        if( Info == null )
        {
            return false;
        }
        return true;
    }

    public bool IsWatchedGameDrama( String SequenceName )
    {
        GAME_DRAMA_INFO Info = GetGameDramaInfo(SequenceName);
        if (Info == null)
        {
            return false;
        }

        // ToArray builds a fresh copy of the flag list on every call.
        return Info.m_Flag.IsFlag(_GameDramaActiveFlag.ToArray());
    }

    public string GetGameDramaTitle(String SequenceName)
    {
        GAME_DRAMA_INFO Info = GetGameDramaInfo(SequenceName);
        if (Info != null)
        {
            return NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(Info.TitleTextIndex);
        }
        // Unknown sequences get the fixed title "NoName".
        return "NoName";
    }



}
