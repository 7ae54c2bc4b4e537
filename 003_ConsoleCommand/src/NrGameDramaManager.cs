/*
 * Reads game drama rows into GAME_DRAMA_INFO records and stores them in
 * NrGameDramaManager.m_SequenceInfo keyed by the sequence string. When several rows share a
 * sequence, only the first one parsed is kept and later ones are dropped silently.
 */
using System.Collections.Generic;
using UnityEngine;
using static ValtaNix.NDataReader;

public class GAME_DRAMA_INFO : NrTableData
{
	public string	m_Sequence = string.Empty;
	
	public short m_QuestChapter = 0;

	public short m_QuestPage = 0;

	public string TitleLangType= string.Empty;
	public string TitleTextIndex= string.Empty;
	
	public GameDramaFlag m_Flag;
	
	/// <summary>
	/// Defaults to 1, and Init restores that value before each row is read.
	/// </summary>
	public byte m_Show = 1;

	public byte m_QuestEpisode = 0;
			
	public GAME_DRAMA_INFO() { Init(); }
	public void Init()
	{
		m_Sequence = string.Empty;
		m_QuestChapter = 0;
		m_QuestPage = 0;
		TitleLangType = string.Empty;
		TitleTextIndex = string.Empty;
		m_Flag = new GameDramaFlag(0);
		m_Show = 1;
		m_QuestEpisode = 0;
	}
	
	public override void SetData(Row tsRow)
	{
		short value = 0;
		
		Init();
		
		tsRow.GetColumn(0, out m_Sequence);
		
		tsRow.GetColumn(1, out m_QuestChapter);
		
		tsRow.GetColumn(2, out m_QuestPage);
		// Column 3 is read as a short and wrapped in a GameDramaFlag, replacing the zero flag made
		// by Init.
		tsRow.GetColumn(3, out value);
		m_Flag = new GameDramaFlag(value);
		tsRow.GetColumn(4, out m_Show);
		
		tsRow.GetColumn(5, out TitleLangType );
		tsRow.GetColumn(6, out TitleTextIndex );
		
		// The episode comes from the last column, 7, after the two title text columns.
		tsRow.GetColumn(7, out m_QuestEpisode);
	}
}

public class BASE_GAME_DRAMA_MANAGER : NrTableBase
{
	static BASE_GAME_DRAMA_MANAGER Instance = null;
	
	private BASE_GAME_DRAMA_MANAGER( string strFilePath ) : base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		this.XMLTagName = "GameDrama";
	}
		
	public override void ParseRowData( Row tsRow )
	{
		
		GAME_DRAMA_INFO dumy = new GAME_DRAMA_INFO();
		dumy.SetData(tsRow);
		
		Dictionary<string, GAME_DRAMA_INFO> Dic = NrTSingleton<NrGameDramaManager>.Instance.m_SequenceInfo;
		if(Dic.ContainsKey(dumy.m_Sequence) == false)
		{
			Dic.Add(dumy.m_Sequence, dumy);
		}
	}
	
	static public BASE_GAME_DRAMA_MANAGER GetInstance()
	{
		if( null == Instance )
		{
			Instance = new BASE_GAME_DRAMA_MANAGER(CDefinePath.GameDramaInfoURL);
		}
		
		return Instance;
	}
	
}
