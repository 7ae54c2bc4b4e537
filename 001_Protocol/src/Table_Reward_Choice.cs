/*
 * Reads reward choice rows, each holding three reward slots, and stores them in
 * Reward_Choice_Manager under one of two kinds chosen by the loader. NrTable_Reward_Item_List is
 * created with a kind number and passes it along with every row. This lets two tables share one
 * manager without mixing their indexes.
 */
using System;
using System.Collections.Generic;
using ValtaNix;

public class REWARD_ITEM_INFO
{
	public int n32RewardType;		// money, Exp, item	
	public int n32RewardRate;		// rate
	public Int64 n64ItemUnique;		// item Unique
	public Int64 n64RewardNum;		// reward_num

	public REWARD_ITEM_INFO()
	{
		n32RewardType = 0;
		n32RewardRate = 0;
		n64ItemUnique = 0;
		n64RewardNum = 0;
	}
};



public class RewardItemListData : NrTableData
{
	public int n32Idx;			// reward_choice_idx
	public int n32GroupUnique;	// Group Unique
	public int n32GroupRate;	// Group Rate

	// reward
	public REWARD_ITEM_INFO[] _ItemInfo = new REWARD_ITEM_INFO[3];
	
	
	public RewardItemListData() {}

	/// <summary>
	/// Creates the three slot objects that SetData writes into. The constructor does not call this,
	/// so the slots stay null until Init or SetData runs.
	/// </summary>
	public void Init()
	{
		n32Idx = 0;
		n32GroupUnique = 0;
		n32GroupRate = 0;

		for(int i = 0; i < 3; ++i)
		{
			_ItemInfo[i] = new REWARD_ITEM_INFO();
		}
	}
	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();
		
		int iCol = 0;

		tsRow.GetColumn(iCol++, out n32Idx);
		tsRow.GetColumn(iCol++, out n32GroupUnique);
		tsRow.GetColumn(iCol++, out n32GroupRate);

		// Each slot takes three columns in order: rate, type-or-item text, then count. With the
		// three header columns, a row spans twelve columns.
		for(int i = 0; i < 3; ++i)
		{
			tsRow.GetColumn(iCol++, out _ItemInfo[i].n32RewardRate);

			string strTemp = string.Empty;
			tsRow.GetColumn(iCol++, out strTemp);
			// The text is lower-cased and checked by substring for money, then exp, then buff,
			// giving types 1, 2 and 3, so "Money_Gold" becomes type 1. Any other text is parsed as
			// an item unique with type 0, so "10234" stores 10234. Non-numeric text makes
			// Int64.Parse throw.
			strTemp = strTemp.ToLower();

			// money, exp, item
			if(strTemp.IndexOf("money") != -1)
				_ItemInfo[i].n32RewardType = 1;
			else if(strTemp.IndexOf("exp") != -1)
				_ItemInfo[i].n32RewardType = 2;
			else if(strTemp.IndexOf("buff") != -1)
				_ItemInfo[i].n32RewardType = 3;
			else
			{
				_ItemInfo[i].n32RewardType = 0;
				_ItemInfo[i].n64ItemUnique = Int64.Parse(strTemp);
			}

			tsRow.GetColumn(iCol++, out _ItemInfo[i].n64RewardNum);

			
		}
	}


}


public class NrTable_Reward_Item_List : NrTableBase
{
	private int m_n32Kind = 0;

	public NrTable_Reward_Item_List(string a_strFilePath, int _n32Kind) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Reward_Item_List";
		m_n32Kind = _n32Kind;
	}
	
	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		RewardItemListData cRewardItemListData = new RewardItemListData();
		cRewardItemListData.SetData(tsRow);

		Reward_Choice_Manager.Get_Instance().SetValue(cRewardItemListData, m_n32Kind);
	}
}




// 보상 정보 //
public class Reward_Choice_Manager : NrTSingleton<Reward_Choice_Manager>
{
	private Reward_Choice_Manager()
	{
		// Two dictionaries exist, so the kind passed to every method must be 0 or 1.
		m_dicRewardChoice = new Dictionary<int, RewardItemListData>[2];
		for(int i = 0; i < 2; ++i)
		{
			m_dicRewardChoice[i] = new Dictionary<int, RewardItemListData>();
		}
	}

	public void Clear() {}


	private static Reward_Choice_Manager m_cInstance = null;
	public static Reward_Choice_Manager Get_Instance()
	{
		if(m_cInstance == null)
		{
			m_cInstance = new Reward_Choice_Manager();
		}

		return m_cInstance;
	}


	Dictionary<int, RewardItemListData>[]		m_dicRewardChoice;
	                                                
	public void SetValue(RewardItemListData a_cValue, int _nKind)
	{
		// A repeated index for the same kind replaces the earlier row, so the last one read wins.
		if(m_dicRewardChoice[_nKind].ContainsKey(a_cValue.n32Idx) == true)
		{
			m_dicRewardChoice[_nKind][a_cValue.n32Idx] = a_cValue;
		}
		else
		{
			m_dicRewardChoice[_nKind].Add(a_cValue.n32Idx, a_cValue);
		}
	}

	public bool ContainKey(int idx, int _nKind)
	{
		return m_dicRewardChoice[_nKind].ContainsKey(idx);
	}

	public int Get_ValueCount(int _nKind)
	{
		return m_dicRewardChoice[_nKind].Count;
	}

	public RewardItemListData GetIRewardItemData(int idx, int _nKind)
	{
		if(m_dicRewardChoice[_nKind].ContainsKey(idx) == false) return null;
		return m_dicRewardChoice[_nKind][idx];
	}
}
