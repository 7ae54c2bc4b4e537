/*
 * Shows a ranking as up to eight rows of three labels each. RaidRankingInfo fills rows in order
 * through an offset: Show writes the next row and advances, and calls past the eighth are dropped.
 * Hide clears every row and resets the offset, so the next Show starts at the top.
 * RaidRankingLabel wraps one row's number, score and name labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaidRankingInfo
{
	private const int MAX_LABEL_NUM = 8;

	private int m_offset;

	/// <summary>
	/// Filled by the caller; Show indexes it directly, so it needs an entry for every row shown.
	/// </summary>
	public List<RaidRankingLabel> m_labelList = new List<RaidRankingLabel>();

	public RaidRankingInfo()
	{
	}

	public void Show(string num, string score, string name)
	{
		if (this.m_offset >= 8)
		{
			return;
		}
		this.m_labelList[this.m_offset].SetData(num, score, name);
		this.m_offset++;
	}

	public void Hide()
	{
		for (int i = 0; i < this.m_labelList.Count; i++)
		{
			this.m_labelList[i].Hide();
		}
		this.m_offset = 0;
	}
}

public class RaidRankingLabel
{
	private UILabel m_rankingNum;

	private UILabel m_rankingScore;

	private UILabel m_rankingName;

	public RaidRankingLabel(UILabel num, UILabel score, UILabel name)
	{
		this.m_rankingName = name;
		this.m_rankingNum = num;
		this.m_rankingScore = score;
		this.Hide();
	}

	public void Hide()
	{
		if (this.m_rankingNum != null)
		{
			this.m_rankingNum.text = string.Empty;
		}
		if (this.m_rankingScore != null)
		{
			this.m_rankingScore.text = string.Empty;
		}
		if (this.m_rankingName != null)
		{
			this.m_rankingName.text = string.Empty;
		}
	}

	/// <summary>
	/// Unlike Hide, this writes without null checks, so all three labels must exist.
	/// </summary>
	public void SetData(string num, string score, string name)
	{
		this.m_rankingNum.text = num;
		this.m_rankingScore.text = score;
		this.m_rankingName.text = name;
	}
}
