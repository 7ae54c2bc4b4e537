/*
 * Keeps a lookup of event-trigger sections by dungeon and section, builds it from the dungeon
 * section tables, and loads each section's trigger objects one at a time through
 * EventTriggerLoader. LoadDungeonTrigger switches off the previous section and queues the new one
 * in LoadTriggerBuffer. Load or LoadFoce then starts a read for the head of that queue, and
 * LoadTrigger receives the objects before LoadNext moves on to the next entry. LoadingTrigger and
 * LoadingSection are shared by these steps, so only one read is pending at a time. The active
 * sections and action triggers feed SetTriggerActive, and callbacks given to SetRetuenStageFunc
 * run once in the coroutines RunStandByWork and RunPostLoadWork.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TsLibs;

public class EventTriggerDungeonManager : MonoBehaviour
{
	private class EventTriggerLoadingInfo
	{
		public int DungeonID = 0;
		public int SectionID = 0;
	}

	/// <summary>
	/// Dungeon -1, section 0 is the general section that MakeDungeonInfo always creates and that
	/// LoadDungeonTrigger queues right after it first builds the lookup.
	/// </summary>
	public const int GENERAL_DUNGEONID = -1;
	public const int GENARAL_SECTIONID = 0;

	public const int TERRITORY_DUNGEONID = 1;
	public const int TERRITORY_SECTIONID = 1;

	public const int MAX_EVENTTRIGGER_NAME_LENGTH = 127;


	public bool m_TestMode = false;
	public bool m_DebugMode = false;

	[HideInInspector]
	public Dictionary<int, EventTrigger> _TriggerList = new Dictionary<int, EventTrigger>();

	/// <summary>
	/// Sections whose triggers SetTriggerActive and RunPostLoadWork switch on or off;
	/// AddActiveSection keeps each section in it once.
	/// </summary>
	public List<SectionTriggerInfo> _ActiveSectionInfoList = new List<SectionTriggerInfo>();

	public List<EventTrigger_Game> _ActionEventTrigger = new List<EventTrigger_Game>();


	/// <summary>
	/// Both start at 0, so a first request for dungeon 0 section 0 returns early on the equality
	/// check in LoadDungeonTrigger. Only Load changes them.
	/// </summary>
	short		m_CurrentDungeonID = 0;
	byte		m_CurrentSectionID = 0;

	/// <summary>
	/// The queue entry whose read is pending; LoadTrigger reads its section when the objects
	/// arrive.
	/// </summary>
	private LoadingTriggerInfo LoadingSection;

	/// <summary>
	/// While true, Load and LoadFoce return at once and queued entries wait for LoadTrigger to
	/// clear it.
	/// </summary>
	private bool LoadingTrigger = false;

	public List<DungeonTriggerInfo> m_DungeonTriggerList = new List<DungeonTriggerInfo>();
	/// <summary>
	/// Built from m_DungeonTriggerList by ResetDungeonTriggerInfo, or filled directly by
	/// MakeDungeonInfo; its count being zero is how the code tells that nothing is built.
	/// </summary>
	Dictionary<short, DungeonTriggerInfo> _DungeonTriggerInfo = new Dictionary<short, DungeonTriggerInfo>();

	/// <summary>
	/// First-in-first-out queue: only index 0 is started, and LoadNext removes it when done.
	/// </summary>
	List<LoadingTriggerInfo> LoadTriggerBuffer = new List<LoadingTriggerInfo>();

	public List<System.Action> m_PreLoadList = new List<System.Action>();
	public List<System.Func<bool>> m_StandbyWaitList = new List<System.Func<bool>>();
	public List<System.Action> m_PostLoadList = new List<System.Action>();

	private static EventTriggerDungeonManager _instance = null;

	private class LoadingTriggerInfo
	{
		public SectionTriggerInfo m_SectionInfo = null;
		public short m_DungeonID= 0;
		public byte m_SectionID= 0;

		public LoadingTriggerInfo(SectionTriggerInfo Info, short DungeonID, byte SectionID)
		{
			this.m_SectionInfo = Info;
			this.m_DungeonID = DungeonID;
			this.m_SectionID = SectionID;
		}
	}


	public void AddActiveSection(SectionTriggerInfo info)
	{
		if (!_ActiveSectionInfoList.Contains(info))
		{
			_ActiveSectionInfoList.Add(info);
		}
	}

	public void RemoveActiveSection(SectionTriggerInfo info)
	{
		if (_ActiveSectionInfoList.Contains(info))
		{
			_ActiveSectionInfoList.Remove(info);
		}		
	}

	public void AddActionTrigger(EventTrigger_Game trigger)
	{
		if (!_ActionEventTrigger.Contains(trigger))
		{
			_ActionEventTrigger.Add(trigger);
		}
	}

	/// <summary>
	/// After removing the trigger, switches off the section it belongs to (looked up through its
	/// info record) unless that section is still in the active list.
	/// </summary>
	public void RemoveActionTrigger(EventTrigger_Game trigger)
	{
		if(_ActionEventTrigger.Contains(trigger))
		{
			_ActionEventTrigger.Remove(trigger);
		}


		EventTriggerInfo Info = NrTSingleton<NrEventTriggerInfoManager>.Instance.GetEventTriggerInfo(trigger.EventTriggerUnique);
		if(Info != null)
		{
			SectionTriggerInfo STInfo = GetSectionTriggerInfo(Info.DungeonID, Info.SectionID);
			if(STInfo != null)
			{
				if(!_ActiveSectionInfoList.Contains(STInfo))
				{
					STInfo.SetActive(false,trigger.name);
				}

			}
		}

	}


	public static EventTriggerDungeonManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GetInstance();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Finds the GameObject named after this class or creates one carrying this component, then
	/// marks both to survive scene loads.
	/// </summary>
	static EventTriggerDungeonManager GetInstance()
	{
		GameObject go = GameObject.Find(typeof(EventTriggerDungeonManager).Name);

		if (go == null)
		{
			go = new GameObject(typeof(EventTriggerDungeonManager).Name, typeof(EventTriggerDungeonManager));
		}

		EventTriggerDungeonManager result = go.GetComponent<EventTriggerDungeonManager>();

		DontDestroyOnLoad(go);
		DontDestroyOnLoad(result);

		return result;
	}

	public Dictionary<short, DungeonTriggerInfo> DungeonTriggerInfo
	{
		get
		{
			return _DungeonTriggerInfo;
		}
	}

	/// <summary>
	/// True once any child exists; MakeDungeonInfo parents every dungeon object here, so this turns
	/// true after the lookup is built.
	/// </summary>
	public bool IsLoad
	{
		get
		{
			if (transform.childCount > 0)
				return true;

			return false;
		}
	}


	/// <summary>
	/// Destroys the child objects and empties every list and map. The current IDs, the load queue
	/// and LoadingTrigger are left as they are, and the next LoadDungeonTrigger rebuilds the lookup
	/// through MakeDungeonInfo.
	/// </summary>
	public void Claer()
	{
		EventTriggerHelper.DestoryChildObject(this.transform);
		
		transform.DetachChildren();

		m_DungeonTriggerList.Clear();
		_DungeonTriggerInfo.Clear();
		_ActionEventTrigger.Clear();
		_ActiveSectionInfoList.Clear();

	}

	/// <summary>
	/// Rebuilds both maps from the serialized dungeon list; a key already present keeps its first
	/// entry, so duplicates in the list are dropped.
	/// </summary>
	public void ResetDungeonTriggerInfo()
	{
		if (m_DungeonTriggerList.Count > 0)
		{
			foreach (DungeonTriggerInfo Item in m_DungeonTriggerList)
			{
				if (_DungeonTriggerInfo.ContainsKey(Item.DungeonID) == false)
					_DungeonTriggerInfo.Add(Item.DungeonID, Item);

				foreach (SectionTriggerInfo Item2 in Item.m_SectionTriggerList)
				{
					if (Item.m_SectionTriggerInfo.ContainsKey(Item2.m_SectionID) == false)
						Item.m_SectionTriggerInfo.Add(Item2.m_SectionID, Item2);
				}
			}
		}
	}

	public bool IsLoaded()
	{
		if (_DungeonTriggerInfo.Count <= 0)
			return false;

			
		return true;
	}

	/// <summary>
	/// The GetInstance result is discarded; the call makes sure the named object exists and
	/// persists across scenes.
	/// </summary>
	public void Start()
	{
		GetInstance();
		if (_DungeonTriggerInfo.Count <= 0)
		{
			ResetDungeonTriggerInfo();
		}
	}

	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset.
	/// </summary>
	public void Reset()
	{
		_instance = GetInstance();
	}

	/// <summary>
	/// On the first call, builds the lookup and recursively queues the general section. That inner
	/// call sets the current IDs to -1/0 through Load, so the outer request is then queued behind
	/// it. If the general read is still pending, that outer entry waits until LoadTrigger drains
	/// the queue.
	/// </summary>
	public void LoadDungeonTrigger(short DungeonID, byte SectionID,bool force = false)
	{
		if (m_TestMode)
			return;

		if (_DungeonTriggerInfo.Count <= 0)
		{
			MakeDungeonInfo();
			if (_DungeonTriggerInfo.Count <= 0)
				return;
			this.LoadDungeonTrigger(GENERAL_DUNGEONID, GENARAL_SECTIONID);
		}

		if (m_CurrentDungeonID == DungeonID && m_CurrentSectionID == SectionID)
			return;


		// The general section is never switched off here; any other current section is switched
		// off and dropped from the active list before the new one is looked up.
		if (m_CurrentDungeonID != GENERAL_DUNGEONID)
		{
			SectionTriggerInfo sectioninfo = GetSectionTriggerInfo(m_CurrentDungeonID, m_CurrentSectionID);
			if (sectioninfo != null)
			{
				sectioninfo.SetActive(false);

				RemoveActiveSection(sectioninfo);
			}
		}

		SectionTriggerInfo info = GetSectionTriggerInfo(DungeonID, SectionID);
		// An unknown pair returns here after the previous section has already been switched off.
		if (info == null)
			return;


		LoadingTriggerInfo Loading_info = new LoadingTriggerInfo(info, DungeonID, SectionID);

		LoadTriggerBuffer.Add(Loading_info);


		if (force)
		{
			LoadFoce(DungeonID,SectionID);
		}
		else
		{
			Load();
		}
	}

	/// <summary>
	/// Like Load, but it leaves the current IDs unchanged, skips the IsVaildDungeonInfo check and
	/// builds the object name from its own arguments.
	/// </summary>
	void LoadFoce(short DungeonID, byte SectionID)
	{
		if (!LoadingTrigger)
		{
			if (LoadTriggerBuffer.Count <= 0)
				return;

			LoadingTriggerInfo buf = LoadTriggerBuffer[0];
			if (buf == null)
				return;

			SectionTriggerInfo info = buf.m_SectionInfo;

			AddActiveSection(info);			
			
			if(info.Loaded == false)
			{
				// For example, dungeon 5 and section 2 give "EventTrigger_MAP_5_2"; the general
				// section gives "EventTrigger_MAP_-1_0".
				string obj_name = string.Format("EventTrigger_MAP_{0}_{1}", DungeonID.ToString(), SectionID.ToString());	
				
				// LoadTrigger is passed in as the callback that receives the section's trigger
				// objects.
				EventTriggerLoader.SetLoadingInfo(obj_name, LoadTrigger);					

				LoadingSection = buf;

				LoadingTrigger = true;
			}
			else
			{
				LoadNext(buf);
			}
		}
	}

	void Load()
	{
		if (!LoadingTrigger)
		{
			if (LoadTriggerBuffer.Count <= 0)
				return;

			LoadingTriggerInfo buf = LoadTriggerBuffer[0];
			if (buf == null)
				return;

			SectionTriggerInfo info = buf.m_SectionInfo;
			
			m_CurrentDungeonID = buf.m_DungeonID;
			m_CurrentSectionID = buf.m_SectionID;
			
			AddActiveSection(info);
			
			// A read starts only for a section not yet loaded that the info manager accepts.
			// Otherwise LoadNext drops the entry at once and carries on with the queue.
			if(info.Loaded == false && NrTSingleton<NrEventTriggerInfoManager>.Instance.IsVaildDungeonInfo(m_CurrentDungeonID, m_CurrentSectionID))
			{
				string obj_name = string.Format("EventTrigger_MAP_{0}_{1}", m_CurrentDungeonID.ToString(), m_CurrentSectionID.ToString());
				
				EventTriggerLoader.SetLoadingInfo(obj_name, LoadTrigger);
				
				LoadingSection = buf;

				LoadingTrigger = true;
			}
			else
			{
				LoadNext(buf);
			}
		}

	}


	/// <summary>
	/// Callback for a finished read; it attaches the objects to the pending section, then continues
	/// the queue.
	/// </summary>
	void LoadTrigger(GameObject[] goTriggers)
	{
		SectionTriggerInfo sectionInfo = LoadingSection.m_SectionInfo;
		if (sectionInfo == null)
			return;

		sectionInfo.AttachTriggerObject(goTriggers, true);

		// Must be cleared before LoadNext, since Load returns without doing anything while this
		// flag is set.
		LoadingTrigger = false;

		CheckActiveTrigger(sectionInfo.m_sDungeonID, sectionInfo.m_SectionID);

		LoadNext(LoadingSection);
	}

	/// <summary>
	/// Enables the current section's quest-linked triggers, drops the finished entry and starts the
	/// next one. Entries that need no read chain Load and LoadNext recursively within one call.
	/// </summary>
	void LoadNext(LoadingTriggerInfo Info)
	{
		ActiveEventTriggerLinkToCurrentQuest();

		LoadTriggerBuffer.Remove(Info);

		if(LoadTriggerBuffer.Count > 0)
		{
			Load();
		}
		
	}

	void CheckActiveTrigger(short DungeonID, byte SectionID)
	{

	}

	/// <summary>
	/// Reads a character detail value; when it is positive, fires every trigger of the current
	/// section whose EventTriggerUnique equals it and that is not already on.
	/// </summary>
	public void OnShotDownTrigger()
	{
		NrMyCharInfo charInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (charInfo == null)
			return;

		long nValue = charInfo.GetCharDetail(9003);
		if (nValue <= 0)
			return;

		SectionTriggerInfo sectionInfo = GetSectionTriggerInfo(m_CurrentDungeonID, m_CurrentSectionID);
		if (sectionInfo == null)
			return;

		EventTrigger_Game[] TriggerArray = sectionInfo.GetTrigger_Game();
		if (TriggerArray == null)
			return;

		foreach (EventTrigger_Game trigger in TriggerArray)
		{
			EventTrigger_Game _comp_EventTrigger_Game_ = trigger.GetComponent<EventTrigger_Game>();

			if (_comp_EventTrigger_Game_ == null)
				continue;

			if (_comp_EventTrigger_Game_.EventTriggerUnique != nValue)
				continue;

			if (_comp_EventTrigger_Game_.TriggerOn == true)
				continue;

			_comp_EventTrigger_Game_.OnTrigger();
		}
	}



	/// <summary>
	/// For every current quest, enables each trigger of the current section whose quest condition
	/// matches that quest; it never disables a trigger. Cost is quests times triggers.
	/// </summary>
	public void ActiveEventTriggerLinkToCurrentQuest()
	{		
		SectionTriggerInfo sectionInfo = GetSectionTriggerInfo(m_CurrentDungeonID, m_CurrentSectionID);

		if (sectionInfo == null)
			return;

		EventTrigger_Game[] TriggerArray = sectionInfo.GetTrigger_Game();

		if (TriggerArray == null || TriggerArray.Length <= 0)
			return;

		
		USER_CURRENT_QUEST_INFO[] info = NrTSingleton<NrQuestSystem>.Instance.GetUserCurrentQuestInfo();		
			
		if (info != null)
		{
			foreach (USER_CURRENT_QUEST_INFO quest in info)
			{
				foreach (EventTrigger_Game trigger in TriggerArray)
				{
					if (trigger.IsQuestCondition(quest.strQuestUnique))
						trigger.Enable(true);
				}
			}
		}


	}

	/// <summary>
	/// Copies names only onto dungeons already in the lookup, so it has no effect before
	/// MakeDungeonInfo runs; unknown IDs are skipped.
	/// </summary>
	public void SetDungeonName(Dictionary<short, DUNGEONINFO> DungeonInfo)
	{
		DungeonTriggerInfo Info = null;

		foreach (DUNGEONINFO item in DungeonInfo.Values)
		{
			Info = GetDungeonTriggerInfo(item.m_DungeonID);
			if (Info != null)
			{
				Info.m_Name = item.m_Name;
			}
		}
	}

	public string GetDungeonName(short DungeonID)
	{
		DungeonTriggerInfo Info = GetDungeonTriggerInfo(DungeonID);
		if (Info != null)
		{
			return Info.m_Name;
		}

		return string.Empty;
	}


	/// <summary>
	/// Adds two fixed entries, general (-1/0) and territory (1/1), then one entry per dungeon in
	/// the section table, with a section under each. Every GameObject is created inactive and
	/// parented under this object, so IsLoad and Claer reach it. Dictionary.Add throws on a key
	/// already present, so this must run on an empty lookup, as LoadDungeonTrigger ensures.
	/// </summary>
	public void MakeDungeonInfo()
	{

		SortedDictionary<short, SortedDictionary<byte, DUNGEON_SECTION>> List = DUNGEON_SECTION_Manager.Get_Instance().Get_Collection();
		if (List == null)
			return;				


		DungeonTriggerInfo info = new DungeonTriggerInfo();
		info.DungeonID = GENERAL_DUNGEONID;
		info.m_goDungeon = new GameObject(GENERAL_DUNGEONID.ToString());
		info.m_goDungeon.SetActive(false);
		info.m_Name = "GENERAL";
		info.m_goDungeon.transform.parent = this.gameObject.transform;

		info.m_SectionTriggerInfo = new Dictionary<int, SectionTriggerInfo>();

		m_DungeonTriggerList.Add(info);
		_DungeonTriggerInfo.Add(info.DungeonID, info);

		
		SectionTriggerInfo sectionInfo = new SectionTriggerInfo(info.DungeonID,GENARAL_SECTIONID);
		sectionInfo.m_goSection = new GameObject(GENARAL_SECTIONID.ToString());
		sectionInfo.m_goSection.SetActive(false);
		sectionInfo.m_goSection.transform.parent = info.m_goDungeon.transform;
		
		info.AddSectionTriggerInfo(sectionInfo);


		info = new DungeonTriggerInfo();
		info.DungeonID = TERRITORY_DUNGEONID;
		info.m_goDungeon = new GameObject(TERRITORY_DUNGEONID.ToString());
		info.m_goDungeon.SetActive(false);
		info.m_Name = "TERRITORY";
		info.m_goDungeon.transform.parent = this.gameObject.transform;
		
		info.m_SectionTriggerInfo = new Dictionary<int, SectionTriggerInfo>();

		m_DungeonTriggerList.Add(info);
		_DungeonTriggerInfo.Add(info.DungeonID, info);
		
		
		sectionInfo = new SectionTriggerInfo(info.DungeonID, TERRITORY_SECTIONID);
		sectionInfo.m_goSection = new GameObject(TERRITORY_SECTIONID.ToString());
		sectionInfo.m_goSection.SetActive(false);
		sectionInfo.m_goSection.transform.parent = info.m_goDungeon.transform;
		
		info.AddSectionTriggerInfo(sectionInfo);
		
		
		foreach (short DungeonID in List.Keys)
		{
			SortedDictionary<byte, DUNGEON_SECTION> SortList = List[DungeonID];
			// A dungeon with a null section map gets no entry at all.
			if (SortList == null)
				continue;

			info = new DungeonTriggerInfo();
			info.DungeonID = DungeonID;
			info.m_goDungeon = new GameObject(DungeonID.ToString());
			info.m_goDungeon.SetActive(false);

			// The name is taken from the castle table and stays unset when no entry is found.
			DUNGEON dungeon = DUNGEON_Manager.Get_Instance().Get_Castle(DungeonID);
			if (dungeon != null)
			{
				info.m_Name = dungeon.ENG_NAME;
			}

			info.m_goDungeon.transform.parent = this.gameObject.transform;


			m_DungeonTriggerList.Add(info);
			_DungeonTriggerInfo.Add(info.DungeonID, info);

			foreach (byte SectionID in SortList.Keys)
			{
				SectionTriggerInfo SubInfo = new SectionTriggerInfo(DungeonID, SectionID);
				SubInfo.m_goSection = new GameObject(SectionID.ToString());
				SubInfo.m_goSection.SetActive(false);
				SubInfo.m_Name = SortList[SectionID].ENG_NAME;

				SubInfo.m_goSection.transform.parent = info.m_goDungeon.transform;

				info.AddSectionTriggerInfo(SubInfo);
			}			
		}

	}

	DungeonTriggerInfo GetDungeonTriggerInfo(short DungeonID)
	{
		if (_DungeonTriggerInfo == null)
			return null;

		if (_DungeonTriggerInfo.ContainsKey(DungeonID))
			return _DungeonTriggerInfo[DungeonID];

		return null;
	}

	/// <summary>
	/// Returns null for an unknown dungeon; the section lookup itself is left to
	/// DungeonTriggerInfo.GetSectionInfo.
	/// </summary>
	public SectionTriggerInfo GetSectionTriggerInfo(short DungeonID, byte SectionID)
	{
		if(GetDungeonTriggerInfo(DungeonID)!= null)
			return _DungeonTriggerInfo[DungeonID].GetSectionInfo(SectionID);
		
		return null;
	}

	public SectionTriggerInfo CurrentSectionTriggerInfo()
	{
		return GetSectionTriggerInfo(m_CurrentDungeonID, m_CurrentSectionID);
	}

	public EventTrigger GetEventTrigger(short DungeonID, byte SectionID, string name)
	{
		SectionTriggerInfo sectionInfo = GetSectionTriggerInfo(DungeonID, SectionID);

		if (sectionInfo == null)
			return null;

		
		if (sectionInfo.m_goSection == null)
			return null;


		Transform trans = sectionInfo.m_goSection.transform.Find(name);

		if (trans == null)
			return null;

		return trans.gameObject.GetComponent<EventTrigger>();
		


	}

	/// <summary>
	/// Outside the editor this always returns null. In the editor it scans every trigger of every
	/// section until it finds a reference match.
	/// </summary>
	public SectionTriggerInfo GetSectionTriggerInfo(EventTrigger trigger)
	{
		if (Application.isEditor == false)
			return null;

		foreach (DungeonTriggerInfo info in _DungeonTriggerInfo.Values)
		{
			foreach (SectionTriggerInfo sectioninfo in info.m_SectionTriggerInfo.Values)
			{		
				EventTrigger[] List = sectioninfo.GetTrigger();
				
				foreach (EventTrigger value in List)
				{
					if (value == trigger)
					{
						return sectioninfo;
					}
				}		
			}
		}

		return null;
	}


	/// <summary>
	/// Because of the editor check above, this does nothing in a build. Otherwise it switches the
	/// trigger's section on only while it still has a standby trigger.
	/// </summary>
	public void ActiveSectionTriggerInfo(EventTrigger trigger)
	{
		SectionTriggerInfo sectioninfo = GetSectionTriggerInfo(trigger);
		if(sectioninfo != null)
		{
			if(sectioninfo.IsStandByEventTrigger() == false)
			{
				sectioninfo.SetActive(false);
			}
			else
			{
				sectioninfo.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Stores the three callbacks in the lists that the stage load coroutines run.
	/// </summary>
	public void SetRetuenStageFunc(System.Action preload,System.Func<bool> standbywait, System.Action postload)
	{
		if(preload != null)
			m_PreLoadList.Add(preload);

		if(standbywait != null)
			m_StandbyWaitList.Add(standbywait);

		if(postload != null)
			m_PostLoadList.Add(postload);
	}

	// Live until something switches the triggers off (SetTriggerActive); a stage load's RunPostLoadWork
	// makes the active sections live or not as this says.
	bool isActive = true;


	/// <summary>
	/// When switching off, each trigger that is currently on calls CollectLoadStageFunc before its
	/// object is deactivated. That call must come first, because the object is inactive afterwards.
	/// </summary>
	public void SetTriggerActive(bool bActive)
	{
		isActive = bActive;

		foreach (SectionTriggerInfo sectionInfo in _ActiveSectionInfoList)
		{
			foreach (EventTrigger_Game eventTriggerinfo in sectionInfo.GetTrigger_Game())
			{
				if (!isActive && eventTriggerinfo.TriggerOn)
				{
					eventTriggerinfo.CollectLoadStageFunc();
				}

				eventTriggerinfo.gameObject.SetActive(bActive);
			}
		}

		foreach (EventTrigger_Game trigger in _ActionEventTrigger)
		{
			if (!isActive && trigger.TriggerOn)
			{
				trigger.CollectLoadStageFunc();
			}


			trigger.gameObject.SetActive(bActive);
		}
	}

	/// <summary>
	/// Runs every preload callback once, then calls each wait callback once and yields its bool.
	/// Unity treats a yielded bool as a one-frame wait, so the result is not polled. Both lists are
	/// emptied, so each callback runs for one stage load only.
	/// </summary>
	public IEnumerator RunStandByWork()
	{
		foreach (System.Action func in m_PreLoadList)
		{
			if (func != null)
				func();
		}
		m_PreLoadList.Clear();


		foreach (System.Func<bool> func in m_StandbyWaitList)
		{
			if (func != null)
				yield return func();
		}
		m_StandbyWaitList.Clear();
	}

	public IEnumerator RunPostLoadWork()
	{
		// This pairs with IncreaseProgress(1f) at the end.
		NrLoadPageScreen.AddLoadingItemCnt(1);

		yield return true;
	

		foreach (System.Action func in m_PostLoadList)
		{
			if (func != null)
				func();
		}
		m_PostLoadList.Clear();

		// Waits for the section read under way; with none (a territory entered again, its section
		// already read) it goes on, instead of taking the next stage's read from that stage.
		while (!EventTriggerLoader.readComplete && LoadingTrigger)
		{
			yield return true;
		}


		// Applies the last value given to SetTriggerActive to every active section once the read
		// is over.
		foreach (SectionTriggerInfo sectionInfo in _ActiveSectionInfoList)
		{
			sectionInfo.SetActive(isActive);
		}

		

		// Reset here so the wait loop in the next stage load does not see this stage's finished
		// read.
		EventTriggerLoader.readComplete = false;



		TsLog.Log("====== DONE EventTrigger RunPostloadWork");
		NrLoadPageScreen.IncreaseProgress(1f);
	}



	/// <summary>
	/// Starts the post-load coroutine on this component, so it stops if this object is disabled or
	/// destroyed.
	/// </summary>
	public void ActionTrigger_Start()
	{
		StartCoroutine(RunPostLoadWork());
	}

	/// <summary>
	/// Clears any mini direction that is showing, then passes the pause to every action trigger.
	/// </summary>
	public void ActionTrigger_Pause()
	{
		if (NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime)
		{
			NrTSingleton<EventTriggerMiniDirection>.Instance.ClearMiniDirection();
		}

		foreach (EventTrigger_Game trigger in _ActionEventTrigger)
		{
			trigger.OnApplicationPause();
		}
	}

	/// <summary>
	/// Fires every registered action trigger again, logging each name as it goes.
	/// </summary>
	public void ActionTrigger_ReStart()
	{
		foreach (EventTrigger_Game trigger in _ActionEventTrigger)
		{
			TsLog.LogWarning("[EventTrigger] ActionTrigger_ReStart {0}", trigger.gameObject.name);

			trigger.OnTrigger();
		}    		
	}
}
