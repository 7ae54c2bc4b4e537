/*
 * Holds dungeon and section records and the scene objects that carry each section's event
 * triggers. SectionTriggerInfo wraps one section GameObject whose children are trigger objects: it
 * attaches, finds, counts, enables and destroys them. DungeonTriggerInfo groups a dungeon's
 * SectionTriggerInfo entries in a list and in a dictionary keyed by section ID. Both wrapper
 * classes keep the dungeon ID twice, as an int and as a short, and their DungeonID getter copies
 * the int into the short whenever they differ, so the int field decides the value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DUNGEONINFO
{
	public short m_DungeonID;

	public string m_Name = string.Empty;
}

[Serializable]
public class SECTIONINFO
{
	public short m_DungeonID;

	public byte m_SectionID;

	public string m_Name = string.Empty;

	/// <summary>
	/// Two SECTIONINFO objects are equal when both dungeon and section IDs match; m_Name is
	/// ignored, and null or another type gives false.
	/// </summary>
	public override bool Equals(object oj)
	{
		SECTIONINFO sECTIONINFO = oj as SECTIONINFO;
		return sECTIONINFO != null && this.m_DungeonID == sECTIONINFO.m_DungeonID && this.m_SectionID == sECTIONINFO.m_SectionID;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}

[Serializable]
public class SectionTriggerInfo
{
	/// <summary>
	/// Serialized int copy of the dungeon ID that DungeonID treats as authoritative; the short cast
	/// keeps only the low 16 bits, so 40000 reads back as -25536.
	/// </summary>
	[SerializeField]
	private int _iDungeonID;

	public short m_sDungeonID;

	public byte m_SectionID;

	public GameObject m_goSection;

	public string m_Name = string.Empty;

	public SectionTriggerInfo(short dungeonid, byte sectionid)
	{
		this.DungeonID = dungeonid;
		this.m_SectionID = sectionid;
	}

	public short DungeonID
	{
		get
		{
			if ((int)this.m_sDungeonID != this._iDungeonID)
			{
				this.m_sDungeonID = (short)this._iDungeonID;
			}
			return this.m_sDungeonID;
		}
		set
		{
			this._iDungeonID = (int)value;
			this.m_sDungeonID = value;
		}
	}

	/// <summary>
	/// True only when the section object exists and has at least one child, that is, trigger
	/// objects have been attached.
	/// </summary>
	public bool Loaded
	{
		get
		{
			return !(this.m_goSection == null) && this.m_goSection.transform.childCount > 0;
		}
	}

	/// <summary>
	/// Passing true includes inactive descendants; returns null, not an empty array, when there is
	/// no section object.
	/// </summary>
	public EventTrigger[] GetTrigger()
	{
		return (!(this.m_goSection == null)) ? this.m_goSection.GetComponentsInChildren<EventTrigger>(true) : null;
	}

	public EventTrigger_Game[] GetTrigger_Game()
	{
		return (!(this.m_goSection == null)) ? this.m_goSection.GetComponentsInChildren<EventTrigger_Game>(true) : null;
	}

	/// <summary>
	/// Switches every direct child, the section object and its parent; m_goSection and its parent
	/// must both be non-null here.
	/// </summary>
	public void SetActive(bool bActive)
	{
		for (int i = 0; i < this.m_goSection.transform.childCount; i++)
		{
			Transform child = this.m_goSection.transform.GetChild(i);
			child.gameObject.SetActive(bActive);
		}
		this.m_goSection.SetActive(bActive);
		this.m_goSection.transform.parent.gameObject.SetActive(bActive);
	}

	/// <summary>
	/// Transform.Find with a plain name looks only at direct children; an unknown name leaves
	/// everything as it is.
	/// </summary>
	public void SetActive(bool bActive, string TriggerName)
	{
		Transform triggerTransform = this.m_goSection.transform.Find(TriggerName);
		if (triggerTransform != null)
		{
			triggerTransform.gameObject.SetActive(bActive);
		}
	}

	/// <summary>
	/// Looks only at direct children, unlike GetTrigger which searches all descendants, and stops
	/// at the first enabled EventTrigger.
	/// </summary>
	public bool IsStandByEventTrigger()
	{
		bool isStandBy = false;
		for (int i = 0; i < this.m_goSection.transform.childCount; i++)
		{
			Transform child = this.m_goSection.transform.GetChild(i);
			GameObject childObject = child.gameObject;
			EventTrigger eventTrigger = childObject.GetComponent<EventTrigger>();
			if (eventTrigger != null && eventTrigger.IsEnable())
			{
				return true;
			}
		}
		return isStandBy;
	}

	/// <summary>
	/// Only direct-child triggers that are both enabled and TriggerOn log and collect their
	/// stage-load function.
	/// </summary>
	public void SetCallFunc()
	{
		for (int i = 0; i < this.m_goSection.transform.childCount; i++)
		{
			Transform child = this.m_goSection.transform.GetChild(i);
			GameObject childObject = child.gameObject;
			EventTrigger eventTrigger = childObject.GetComponent<EventTrigger>();
			if (eventTrigger != null && eventTrigger.IsEnable() && eventTrigger.TriggerOn)
			{
				TsLog.Log("[EventTrigger] Collect ChangeStage Func: " + this.m_goSection.name, new object[0]);
				eventTrigger.CollectLoadStageFunc();
			}
		}
	}

	/// <summary>
	/// Compares the object names of all descendant triggers, inactive ones included.
	/// </summary>
	public bool IsVaild(string EventTriggerName)
	{
		EventTrigger[] trigger = this.GetTrigger();
		foreach (EventTrigger eventTrigger in trigger)
		{
			if (eventTrigger.name == EventTriggerName)
			{
				return true;
			}
		}
		return false;
	}

	public int EventTriggerCount()
	{
		EventTrigger[] trigger = this.GetTrigger();
		if (trigger == null)
		{
			return 0;
		}
		return trigger.Length;
	}

	/// <summary>
	/// Skips the call when nothing is attached, so an empty or missing section is left alone.
	/// </summary>
	public void DestoryTriggerObject()
	{
		if (this.Loaded)
		{
			EventTriggerHelper.DestoryChildObject(this.m_goSection.transform);
		}
	}

	/// <summary>
	/// Reparents each non-null object under the section and deactivates it; a game trigger is
	/// linked both ways to the info registered under the object's name, and Enable(bEnable) runs
	/// whether or not that info was found.
	/// </summary>
	public void AttachTriggerObject(GameObject[] gos, bool bEnable)
	{
		if (gos == null)
		{
			TsLog.LogWarning("[EventTrigger] GameObjects is Null", new object[0]);
			return;
		}
		if (this.m_goSection == null)
		{
			TsLog.LogWarning("[EventTrigger Parent is Null", new object[0]);
			return;
		}
		foreach (GameObject triggerObject in gos)
		{
			if (!(triggerObject == null))
			{
				triggerObject.transform.parent = this.m_goSection.transform;
				triggerObject.SetActive(false);
				EventTrigger_Game gameTrigger = triggerObject.GetComponent<EventTrigger_Game>();
				if (gameTrigger != null)
				{
					EventTriggerInfo eventTriggerInfo = NrTSingleton<NrEventTriggerInfoManager>.Instance.GetEventTriggerInfo(triggerObject.name);
					if (eventTriggerInfo != null)
					{
						eventTriggerInfo.EventTrigger = gameTrigger;
						gameTrigger.EventTriggerUnique = eventTriggerInfo.Unique;
					}
					gameTrigger.Enable(bEnable);
				}
			}
		}
	}
}

[Serializable]
public class DungeonTriggerInfo
{
	private short m_sDungeonID;

	/// <summary>
	/// Serialized int the DungeonID getter copies into m_sDungeonID, the same rule as in
	/// SectionTriggerInfo.
	/// </summary>
	public int m_iDungeonID;

	public GameObject m_goDungeon;

	public string m_Name = string.Empty;

	public List<SectionTriggerInfo> m_SectionTriggerList = new List<SectionTriggerInfo>();

	/// <summary>
	/// Section lookup by ID; AddSectionTriggerInfo fills this and the list together.
	/// </summary>
	public Dictionary<int, SectionTriggerInfo> m_SectionTriggerInfo = new Dictionary<int, SectionTriggerInfo>();

	public short DungeonID
	{
		get
		{
			if ((int)this.m_sDungeonID != this.m_iDungeonID)
			{
				this.m_sDungeonID = (short)this.m_iDungeonID;
			}
			return this.m_sDungeonID;
		}
		set
		{
			this.m_sDungeonID = value;
			this.m_iDungeonID = (int)value;
		}
	}

	/// <summary>
	/// The list entry is added first, so a duplicate section ID leaves it in the list while
	/// Dictionary.Add throws ArgumentException.
	/// </summary>
	public void AddSectionTriggerInfo(SectionTriggerInfo info)
	{
		this.m_SectionTriggerList.Add(info);
		this.m_SectionTriggerInfo.Add((int)info.m_SectionID, info);
	}

	/// <summary>
	/// Walks the dictionary values, then the dungeon object itself; m_goDungeon must be non-null.
	/// </summary>
	public void SetActive(bool bActive)
	{
		if (this.m_SectionTriggerInfo != null)
		{
			foreach (SectionTriggerInfo sectionInfo in this.m_SectionTriggerInfo.Values)
			{
				sectionInfo.SetActive(bActive);
			}
		}
		this.m_goDungeon.SetActive(bActive);
	}

	/// <summary>
	/// Returns null both when the dictionary is null and when the ID is absent.
	/// </summary>
	public SectionTriggerInfo GetSectionInfo(int SectionID)
	{
		if (this.m_SectionTriggerInfo == null)
		{
			return null;
		}
		if (this.m_SectionTriggerInfo.ContainsKey(SectionID))
		{
			return this.m_SectionTriggerInfo[SectionID];
		}
		return null;
	}
}
