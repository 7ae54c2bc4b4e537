/*
 * Builds a row of tab buttons under an NGUI UITable from a list of TabInfo entries and keeps the
 * buttons in step with that list. Init must run first, because Init_Object creates the table and
 * both lists and Init stores the sprite names, font size and button size that every button shares.
 * AddTab and Reset_TabIndex change tabInfo_List and then call UpdateTabMenu, which pairs buttons
 * with entries by list position. Each button's click comes back into Clk_TabBtn, which runs the
 * entry's callback, selects the clicked tab and sets the other enabled tabs to Active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITabBar : UIWidget
{
	public enum UI_Detph
	{
		Sprite = 1,
		Label,
		Marker
	}

	public enum TabBtnStatus
	{
		Active,
		Deactive,
		Select
	}

	/// <summary>
	/// Entries in display order. Button i in tabBtn_List shows entry i.
	/// </summary>
	public List<TabInfo> tabInfo_List;

	public List<UITabButton> tabBtn_List;

	public int fontSize;

	public Color fontColor = Color.white;

	public UILabel.Effect fontEffectStyle;

	public Color fontEffectColor = Color.black;

	public FontStyle fontStyle;

	/// <summary>
	/// Copied into tabTable.padding by Init, so changing it later has no effect until Init runs
	/// again.
	/// </summary>
	public Vector2 padding;

	public string active_SpriteName;

	public string deactive_SpriteName;

	public string select_SpriteName;

	public UIFont mainFont;

	public UITable tabTable;

	public UIAtlas atlas;

	public Vector2 tabBtnSize;

	public uint selectIndex;

	/// <summary>
	/// Init_Object must come before the padding writes below, because it creates tabTable when none
	/// is set. All three sprites are later drawn from the one atlas found here for the active
	/// sprite name.
	/// </summary>
	public bool Init(Vector2 _tabBtnSize, Vector2 _padding, int _fontSize, string _active_SpriteName, string _deactive_SpriteName, string _select_SpriteName, uint _selectIndex = 0u)
	{
		Init_Object();
		tabBtnSize = _tabBtnSize;
		active_SpriteName = _active_SpriteName;
		deactive_SpriteName = _deactive_SpriteName;
		select_SpriteName = _select_SpriteName;
		fontSize = _fontSize;
		padding = _padding;
		atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(active_SpriteName);
		selectIndex = _selectIndex;
		tabTable.padding.x = padding.x;
		tabTable.padding.y = padding.y;
		return true;
	}

	public void Init_Object()
	{
		if (tabTable == null)
		{
			tabTable = NGUITools.AddChild<UITable>(base.gameObject);
		}
		if (tabInfo_List == null)
		{
			tabInfo_List = new List<TabInfo>();
		}
		if (tabBtn_List == null)
		{
			tabBtn_List = new List<UITabButton>();
		}
		base.pivot = UIWidget.Pivot.TopLeft;
	}

	/// <summary>
	/// With _isUpdate set and the index already present, the existing TabInfo is edited in place
	/// and kept once in the list. UpdateTabMenu then sees equal counts and refreshes the existing
	/// buttons.
	/// </summary>
	public bool AddTab(uint _index, string _tabName, Action<uint> _callback, List<GameObject> _activeGo_List = null, TabBtnStatus _status = TabBtnStatus.Active, bool _isUpdate = false)
	{
		// Without _isUpdate, an index that is already present is logged and rejected, and nothing
		// changes.
		if (!_isUpdate && IsDuplicate_TabIndex(_index))
		{
			Debug.LogError("Duplicate Index : " + _index);
			return false;
		}
		TabInfo tabInfo = null;
		// With _isUpdate but an unknown index, a new entry is made and appended, the same as a
		// plain add.
		tabInfo = ((!_isUpdate || !IsDuplicate_TabIndex(_index)) ? new TabInfo() : GetTabInfo(_index));
		tabInfo.index = _index;
		tabInfo.tabName = _tabName;
		tabInfo.status = _status;
		tabInfo.callback = _callback;
		tabInfo.activeGo_List = _activeGo_List;
		// An entry edited in place is already in the list, so only new entries are appended.
		if (!tabInfo_List.Contains(tabInfo))
		{
			tabInfo_List.Add(tabInfo);
		}
		UpdateTabMenu();
		return true;
	}

	private bool IsDuplicate_TabIndex(uint _index)
	{
		for (int i = 0; i < tabInfo_List.Count; i++)
		{
			if (tabInfo_List[i].index == _index)
			{
				return true;
			}
		}
		return false;
	}

	public TabInfo GetTabInfo(uint _index)
	{
		for (int i = 0; i < tabInfo_List.Count; i++)
		{
			if (tabInfo_List[i].index == _index)
			{
				return tabInfo_List[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Buttons are matched to entries by position. Only when the counts are equal are existing
	/// buttons refreshed; otherwise buttons are only destroyed or created at the end of the list.
	/// </summary>
	public void UpdateTabMenu()
	{
		if (tabBtn_List.Count > tabInfo_List.Count)
		{
			// Example: with 5 buttons and 3 entries, buttons 4 and then 3 are destroyed, walking
			// backwards so the loop bound stays valid.
			for (int i = tabBtn_List.Count - 1; i >= tabInfo_List.Count; i--)
			{
				UITabButton removedBtn = tabBtn_List[i];
				tabBtn_List.Remove(removedBtn);
				UnityEngine.Object.DestroyObject(removedBtn.gameObject);
			}
		}
		else if (tabBtn_List.Count == 0 || tabBtn_List.Count < tabInfo_List.Count)
		{
			// Example: with 3 buttons and 5 entries, buttons are created for entries 3 and 4. With
			// both lists empty the loop does nothing.
			for (int j = tabBtn_List.Count; j < tabInfo_List.Count; j++)
			{
				TabInfo tabInfo_Tmp = tabInfo_List[j];
				UITabButton item = CreateTabButton(tabInfo_Tmp);
				tabBtn_List.Add(item);
			}
		}
		else
		{
			for (int k = 0; k < tabBtn_List.Count; k++)
			{
				UITabButton tabBtn_Tmp = tabBtn_List[k];
				TabInfo tabInfo_Tmp = tabInfo_List[k];
				// false keeps the existing sprites and atlas, and only name, callback, status,
				// size and font are reapplied.
				Update_UITabButton(ref tabBtn_Tmp, tabInfo_Tmp, false);
			}
		}
		if (tabTable != null)
		{
			tabTable.Reposition();
		}
	}

	public UITabButton CreateTabButton(TabInfo _tabInfo)
	{
		UITabButton newTabBtn = NGUITools.AddChild<UITabButton>(tabTable.gameObject);
		Update_UITabButton(ref newTabBtn, _tabInfo);
		return newTabBtn;
	}

	/// <summary>
	/// Also called on every refresh, so it must give the same result when repeated. Init replaces
	/// the button's onClick list on each call.
	/// </summary>
	public UITabButton Update_UITabButton(ref UITabButton _tabBtn, TabInfo _tabInfo, bool _isUpdateSprite = true)
	{
		_tabBtn.Init();
		if (_isUpdateSprite)
		{
			_tabBtn.atlas = atlas;
			_tabBtn.SetSprite(active_SpriteName, deactive_SpriteName, select_SpriteName);
		}
		_tabBtn.index = _tabInfo.index;
		_tabBtn.tabName = _tabInfo.tabName;
		// SetTabName sets the label depth from the current button depth; the Depth setter below
		// then sets it to depth + 1.
		_tabBtn.SetTabName(_tabInfo.tabName, fontSize);
		// Removing before adding keeps exactly one subscription of this bar's Clk_TabBtn, however
		// many times the button is refreshed.
		_tabBtn.callback = (Action<uint>)Delegate.Remove(_tabBtn.callback, new Action<uint>(Clk_TabBtn));
		_tabBtn.callback = (Action<uint>)Delegate.Combine(_tabBtn.callback, new Action<uint>(Clk_TabBtn));
		_tabBtn.activeGo_List = _tabInfo.activeGo_List;
		_tabBtn.Depth = depth;
		_tabBtn.SetStatus(_tabInfo.status);
		// Fractions are truncated: a size of 120.7 gives a width of 120.
		_tabBtn.Width = (int)tabBtnSize.x;
		_tabBtn.Height = (int)tabBtnSize.y;
		// The click focus check in UITabButton compares against this object name.
		_tabBtn.gameObject.name = "TabButton_" + _tabInfo.index;
		_tabBtn.tabLabel.trueTypeFont = MonoBehaviour_Singleton<UIMgr>.Instance.mainFontTT;
		_tabBtn.tabLabel.fontStyle = fontStyle;
		_tabBtn.tabLabel.fontSize = fontSize;
		_tabBtn.tabLabel.effectStyle = fontEffectStyle;
		_tabBtn.tabLabel.effectColor = fontEffectColor;
		_tabBtn.tabLabel.color = fontColor;
		return _tabBtn;
	}

	/// <summary>
	/// Renumbers entries 0..n-1 in list order. The counts stay equal, so UpdateTabMenu refreshes
	/// every button with its new index and name.
	/// </summary>
	public void Reset_TabIndex()
	{
		for (int i = 0; i < tabInfo_List.Count; i++)
		{
			tabInfo_List[i].index = Convert.ToUInt32(i);
		}
		UpdateTabMenu();
	}

	/// <summary>
	/// Reached through each button's callback. The entry's own callback runs before any button
	/// statuses change.
	/// </summary>
	public void Clk_TabBtn(uint _tabIdx)
	{
		TabInfo tabInfo = GetTabInfo(_tabIdx);
		if (tabInfo.callback != null)
		{
			tabInfo.callback(_tabIdx);
		}
		for (int i = 0; i < tabBtn_List.Count; i++)
		{
			UITabButton tabBtn = tabBtn_List[i];
			// Deactive buttons other than the clicked one are left unchanged.
			if (tabBtn.status != TabBtnStatus.Deactive && tabBtn.index != _tabIdx)
			{
				if (tabBtn.status != TabBtnStatus.Deactive)
				{
					tabBtn.SetStatus(TabBtnStatus.Active);
				}
			}
			else if (tabBtn.index == _tabIdx)
			{
				// The button with the clicked index is set to Select whatever its status.
				tabBtn.SetStatus(TabBtnStatus.Select);
			}
		}
	}
}
