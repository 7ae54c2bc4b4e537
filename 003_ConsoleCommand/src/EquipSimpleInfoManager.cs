/*
 * Gathers equipment items received by the player so a simple equipment dialog can show them. The
 * instance is created on first GetInstance, but the item and general lists are static. Both Add
 * overloads do nothing while USE_EQUIP_SIMPLE is false, and they skip nulls, non-positive uniques
 * and anything Plugin_Item does not report as equipment. ShowEquipSimpleUI opens the dialog only
 * when at least one equipment entry is present. OnEquipItem empties both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityForms;
using PROTOCOL.GAME;


/// <summary>
/// 얻은 장비정보들을 저장하는 클래스
/// </summary>
public class EquipSimpleInfoManager
{
	public const int MAX_COUNT = 3;	// 장비 심플 UI에서 보여지는 최대 아이 아이콘 갯수
	
	static EquipSimpleInfoManager ms_instance = null;
	
	/// <summary>
	/// GetList returns this list itself, so changes made by callers show up here.
	/// </summary>
	static List<Plugin_Item.GameItem> m_listItem = new List<Plugin_Item.GameItem>();
	static List<int> m_listGeneral = new List<int>();

	public bool USE_EQUIP_SIMPLE
	{
		get;
		set;
	}

	public static EquipSimpleInfoManager GetInstance()
	{
		if (null == ms_instance)
		{
			ms_instance = new EquipSimpleInfoManager();
		}

		return ms_instance;
	}

	public void Clear()
	{
		m_listItem.Clear();
		m_listGeneral.Clear();
	}

	public void Add( Plugin_Item.GameItem itemInfo )
	{

		if (false == USE_EQUIP_SIMPLE)
		{
			return;
		}

		if ( null == itemInfo)
		{
			return;
		}

		if (itemInfo.m_lUnique <= 0)
		{
			return;
		}

		if (false == Plugin_Item.Is_EquipItem(itemInfo.m_lUnique))
		{
			return;
		}

		m_listItem.Add( itemInfo );
	}

	public void Add( Plugin_Item.GameItem[] itemInfo )
	{
		if (false == USE_EQUIP_SIMPLE)
		{
			return;
		}

		// Bad entries are skipped one by one, so the valid items in the array are still added.
		for (int i = 0; i < itemInfo.Length; i++)
		{
			if (null == itemInfo[i])
			{
				continue;
			}

			if (itemInfo[i].m_lUnique <= 0)
			{
				continue;
			}

			if (false == Plugin_Item.Is_EquipItem(itemInfo[i].m_lUnique))
			{
				continue;
			}

			m_listItem.Add(itemInfo[i]);
		}
	}

	public List<Plugin_Item.GameItem> GetList()
	{
		return m_listItem;
	}

	/// <summary>
	/// True once any entry has a positive unique that Plugin_Item counts as equipment; an empty
	/// list gives false.
	/// </summary>
	public bool IsExistEquipItem()
	{
		bool bRes = false;

		foreach (Plugin_Item.GameItem item in m_listItem)
		{
			if (item.m_lUnique <= 0)
			{
				continue;
			}

			if (false == Plugin_Item.Is_EquipItem(item.m_lUnique))
			{
				continue;
			}

			bRes = true;
			break;
		}

		return bRes;
	}

	public void ShowEquipSimpleUI()
	{
		if (false == USE_EQUIP_SIMPLE)
		{
			return;
		}

		if (false == IsExistEquipItem())
		{
			return;
		}

		//  장비심플정보창 다이얼로그를 직접 불러옴
		DLG_Equipsimple pEquipSimple = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.DLG_EQUIPSIMPLE) as DLG_Equipsimple;
		if (null != pEquipSimple)
		{
			// The dialog is given data, shows it and is then made visible, in that order.
			pEquipSimple.SetData();
			pEquipSimple.ShowData();
			pEquipSimple.Show();
		}
	}

	public void OnEquipItem()
	{
		if (false == USE_EQUIP_SIMPLE)
		{
			return;
		}

		if (false == IsExistEquipItem())
		{
			return;
		}


		// The lists are cleared only when the feature is on and equipment is present; otherwise
		// they are kept.
		m_listItem.Clear();
		m_listGeneral.Clear();
	}
}
