/*
 * Pans the open world map to the dungeon section whose English name equals m_SectionName. Init
 * walks the section table in sorted key order, first by dungeon and then by section. It turns the
 * first match's language type and index into text through TableText. That text goes to the map as
 * both map position and strategic-point label, with m_MoveTime as the camera move time. Excute
 * returns false at once, without waiting for the camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Behavior_WorldMapMove : EventTriggerItem_Behavior
{
	public string	m_DungeonName = string.Empty;
	public string	m_SectionName = string.Empty;
	public float	m_MoveTime = 0.0f;
	
	private UI_WorldMap _WorldMap = null;

	#region OverrideMethod
	public override void InitExcute()
	{
		m_Excute = false;
	}

	public override void Init()
	{
		_WorldMap = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.WORLDMAP_DLG ) as UI_WorldMap;
		if ( null != _WorldMap )
		{
			string STRING_NAME_KEY = string.Empty;

			SortedDictionary<short, SortedDictionary<byte, DUNGEON_SECTION>> dSection = DUNGEON_SECTION_Manager.Get_Instance().Get_Collection();
			// A null table returns before anything is sent to the map.
			if ( null == dSection ) return;

			foreach ( short dungeonKey in dSection.Keys )
			{
				SortedDictionary<byte, DUNGEON_SECTION> dungeonSections = dSection[dungeonKey];
				if ( null == dungeonSections ) continue;

				foreach (byte sectionKey in dungeonSections.Keys)
				{
					if (dungeonSections[sectionKey].ENG_NAME.Equals(m_SectionName) == true)
					{
						STRING_NAME_KEY = NrTSingleton<TableText>.Instance.GetText(dungeonSections[sectionKey].LANG_TYPE, dungeonSections[sectionKey].LANG_IDX);
						// This break leaves only the inner loop; the check below ends the outer
						// one.
						break;
					}
				}

				// If the matched text is empty, or nothing matches, the search goes on; an empty
				// key is still passed to the map.
				if ( false == string.IsNullOrEmpty( STRING_NAME_KEY ) )
					break;
			}

			_WorldMap.SetCameraMoveTime( m_MoveTime );
			_WorldMap.SetMapPos( STRING_NAME_KEY, 0, 0 );
			_WorldMap.SetLocationStrategicPoint( STRING_NAME_KEY, STRING_NAME_KEY, 0, 0, "Bat_I_TacticWaitBg" );
		}
	}

	public override bool Excute()
	{
		m_Excute = true;
		// IsPopNext always returns true, so this always returns false.
		return !IsPopNext();
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{	
		return string.Format( "월드맵에서 {0}을 보여주도록 {1}동안 움직인다", m_SectionName, m_MoveTime );
	}

	public override float ExcuteTiemSecond()
	{	
		return 0.0f;
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		// Only m_DungeonName is checked here.
		if ( string.IsNullOrEmpty( m_DungeonName ) )
			return false;

		return true;
	}
	#endregion OverrideMethod
}
