using UnityEngine;
using UnityForms;
using System.Collections.Generic;
using Teldetec.Framework.Stage;

public class SeasonManager : NrTSingleton<SeasonManager>
{
	/// <summary>
	/// Season number: 1 spring, 2 summer, 3 autumn, 4 winter. Any other value, including 0 before
	/// the first SetSeason, falls back to spring assets.
	/// </summary>
	int m_Season = 0;
	bool m_cloud_is_closing = false;

	/// <summary>
	/// Set by GetBgmName when the season was unknown, so the next SetSeason registers the real
	/// season's music once.
	/// </summary>
	bool m_BgmCheck = false;

	bool m_bSeasonChange = false;
	public bool SEASONCHANGE
	{
		get{return m_bSeasonChange;}
		set{m_bSeasonChange = value;}
	}
	long m_SeasonExpiredTime = 0;
	
	List<Season_Info_Data> m_SeasonInfoData = new List<Season_Info_Data>();
	private SeasonManager()
	{
		m_bSeasonChange = false;
		m_cloud_is_closing = false;
		m_BgmCheck = false;
	}

	GameObject soundObject;
	public GameObject SEASONSOUND
	{
		get{return soundObject;}
		set{soundObject = value;}
	}

	/// <summary>
	/// Polls the cloud transition: the stage reloads only after the close animation has started and
	/// finished playing.
	/// </summary>
	public void Update()
	{
		if (m_cloud_is_closing)
		{
			DLG_Loadingpage dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Loadingpage>(G_ID.DLG_LOADINGPAGE);
			if ( dlg != null &&
				dlg.EF_CLOUD.AnimationIsStart() &&
				!dlg.EF_CLOUD.AnimationIsPlaying())
			{
				SetMoveStage();
				m_cloud_is_closing = false;
			}
		}
	}

	public void Clear()
	{
		Clear_DataValue();
	}

	public void Clear_DataValue()
	{
		m_SeasonInfoData.Clear();
	}

	public void Set_DataValue(Season_Info_Data _pData)
	{
		if (_pData == null)
			return;

		m_SeasonInfoData.Add(_pData);
	}

	public void SetSeason(int season, long expiredTime)
	{
		m_Season = season;
		// The incoming value is seconds remaining, stored as ticks so Is_End_Time can test it
		// later.
		m_SeasonExpiredTime = Plugin_Common.LossSecond_To_Ticks(expiredTime);

		if (m_BgmCheck)
		{
			// Season music is not registered while the castle wall fire or a beacon track owns the
			// BGM, but the flag is still cleared.
			if (NrTSingleton<UserData>.Instance.CastleWall.IsDuringFire() == false &&
				MainTop_Dlg.beaconBgmID == 0)
			{
				NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "SEASON", GetBgmName(), false, false);
			}
			m_BgmCheck = false;
		}
	}

	public long GetExpiredTime()
	{
		return m_SeasonExpiredTime;
	}

	public int GetSeason()
	{
		return m_Season;
	}

	public string GetIconPath()
	{
		for (int i = 0; i < m_SeasonInfoData.Count; ++i)
		{
			// Data IDX is zero-based while m_Season is one-based, so season 2 matches IDX 1.
			if (m_SeasonInfoData[i].IDX == m_Season - 1)
			{
				return m_SeasonInfoData[i].Icon;
			}
		}
		return string.Empty;
	}

	public void SeasonChange(int season, long expiredTime)
	{
		// A repeated season number does nothing, so repeated calls do not stack reloads or
		// prompts.
		if (m_Season == season)
			return;

		m_Season = season;
		m_SeasonExpiredTime = Plugin_Common.LossSecond_To_Ticks(expiredTime);

		StoryModeBattleDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.INGAME);
		// In battle the stage switches at once with no prompt. During the tutorial the value
		// changes but nothing reloads.
		if (dlg != null)
		{
			SetMoveStage();
		}
		else
		{
			if (TUTORIAL_MODE.onTutorial == false)
			{
				MsgBox_Dlg.SetMsgBlackBg(NrTSingleton<TableText>.Instance.GetTextByInterface("1449"),
										 NrTSingleton<TableText>.Instance.GetTextByInterface("1376"),
										 OnClickSeasonChange,
										 true);
			}
		}
	}

	public void OnClickSeasonChange(object obj)
	{
		m_bSeasonChange = true;
		DLG_Loadingpage dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Loadingpage>(G_ID.DLG_LOADINGPAGE);
		if (dlg != null)
		{
			// Set even while an animation is running, so Update still reloads once that animation
			// ends, without a second close call.
			m_cloud_is_closing = true;
			if (dlg.IsPlayingAnimation())
			{
				return;
			}
			dlg.EfCloud_Close();
		}
		else
		{
			SetMoveStage();
		}
	}

	private void SetMoveStage()
	{
		// NPC 도적단 로직 파일 세이브
		NrTSingleton<ThiefManager>.Instance.ThiefSave();

		StoryModeBattleDlg ingameDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.INGAME);
		DLG_Loadingpage dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Loadingpage>(G_ID.DLG_LOADINGPAGE);

		// The cloud opens only outside battle, because the battle path never closed it.
		if (dlg != null && ingameDlg == null)
		{
			dlg.EfCloud_Open();
		}

		if (Scene.IsCurScene(Scene.Type.CASTLE) == true)
		{
			DLG_TerritoryMain _dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
			if(_dlg != null)
			{
				_dlg.Close();
			}
			// The territory screen is closed and reopened so it is rebuilt with the new season's
			// assets.
			_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
			_dlg.container.formUI.layer = 23;
			// The flag is cleared only on this castle branch. Other scenes leave it set.
			m_bSeasonChange = false;

			World_Main_Dlg worldMainDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
            if(worldMainDlg != null)
			{
				worldMainDlg.BackGroundChange();
			}
		}
		else
		{
			EzForm form = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.WORLD_MAIN);
			if(form != null)
			{
				form.Hide();
				form.SetComponent();
				form.Show();
			}
		}

		MainTop_Dlg dlgHud = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
		if (dlgHud != null)
		{
			dlgHud.SeasonEffectChange();
			dlgHud.SeasonIconchange();
		}
	}

	public string GetSeasonEffectName()
	{
		if (SEASONSOUND != null)
		{
			// Each call destroys the current ambient sound object, so call this only when swapping
			// the effect.
			UnityEngine.Object.DestroyObject(SEASONSOUND);
		}

		switch (m_Season)
		{
			case 1:
				return "fx_spring";
			case 2:
				System.Random _random = new System.Random();
				// Next(3) gives 0 to 2. 1 means normal rain with sound, 2 means sunshine with no
				// sound, and 0 means heavy rain with sound.
				int _num = _random.Next(3);

				if (_num == 1)
				{
					// 일반 비
					TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "RAIN-NORMAL", OnEventAudioClipDownloadedPlaySeason);

					return "fx_summer";
				}
				else if (_num == 2)
				{
					// 햇살
					return "fx_summer_shine";
				}
				else
				{
					// 큰비
					TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "RAIN-HEAVY", OnEventAudioClipDownloadedPlaySeason);

					return "fx_summer_rain_02";
				}
			case 3:
				return "fx_autumn";
			case 4:
				return "fx_winter";
			default:
				return "fx_spring";
		}
	}

	public string GetSeasonBundlePath()
	{
		switch (m_Season)
		{
			case 1:
				// Summer reuses the spring bundle, background and world map.
				return "_0";
			case 2:
				return "_0";
			case 3:
				return "_2";
			case 4:
				return "_3";
			default:
				return "_0";
		}
	}

	public string GetSeasonPath()
	{
		switch (m_Season)
		{
			case 1:
				return "Spring_bg";
			case 2:
				return "Spring_bg";
			case 3:
				return "Autumn_bg";
			case 4:
				return "Winter_bg";
			default:
				return "Spring_bg";
		}
	}

	public string GetWorldMapSeasonPath()
	{
		switch (m_Season)
		{
			case 1:
				return "Spring_world_map_bg";
			case 2:
				return "Spring_world_map_bg";
			case 3:
				return "Autumn_world_map_bg";
			case 4:
				return "winter_world_map_bg";
			default:
				return "Spring_world_map_bg";
		}
	}

	public string GetExplain_TextKey()
	{
		// Returns empty once the season has expired or when the season is outside 1 to 4.
		if (Plugin_Common.Is_End_Time(m_SeasonExpiredTime) == false)
		{
			long lossTime = Plugin_Common.Ticks_To_LossSecond(m_SeasonExpiredTime);

			string strTime = Plugin_Common.CustomConvertTime_Ing(lossTime);
			string temp = string.Empty;

			switch (m_Season)
			{
				case 1:
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("1445"), "time", strTime, false);
					return temp;

				case 2:
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("1446"), "time", strTime, false);
					return temp;

				case 3:
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("1447"), "time", strTime, false);
					return temp;

				case 4:
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("1448"), "time", strTime, false);
					return temp;
			}
		}
		
		return string.Empty;
	}

	public string GetBgmName()
	{
		switch (m_Season)
		{
			case 1:
				return "SPRING";
			case 2:
				return "SUMMER";
			case 3:
				return "FALL";
			case 4:
				return "WINTER";
			default:
				m_BgmCheck = true;
				return "SPRING";
		}
	}

	void OnEventAudioClipDownloadedPlaySeason(TsBundle.IDownloadedItem wItem, object obj)
	{
		if (wItem.isCanceled)
		{
			return;
		}

		TsAudio.RequestData requestData = obj as TsAudio.RequestData;
		TsAudio ta = TsAudioCreator.Create(requestData.baseData, true);

		// 준비.
		if (ta != null)
		{
			if (wItem.mainAsset == null){
				TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			}
			else
			{
				ta.RefAudioClip = wItem.mainAsset as AudioClip;
				// Unloading is marked only after the clip has been handed to the audio object.
				wItem.unloadImmediate = true;
			}
			
			// 실제 play
			ta.PlayClipAtPoint(Vector3.zero);
		}
	}

	/// <summary>
	/// Returns true only when this call stopped a playing source, so callers know whether a restart
	/// is needed.
	/// </summary>
	public bool StopAmbientSound()
	{
		if (SEASONSOUND == null)
		{
			return false;
		}
		
		AudioSource audioSource = SEASONSOUND.GetComponent<AudioSource>();
		if (audioSource == null)
		{
			return false;
		}
		
		if (audioSource.isPlaying == false)
		{
			return false;
		}
		
		// 배경	카메라 배경음 중지	중지 상태로 전환하는 이펙트
		audioSource.Stop();
		
		return true;
	}
	
	public void RestartAmbientSound()
	{
		if (SEASONSOUND == null)
		{
			return;
		}
		
		AudioSource audioSource = SEASONSOUND.GetComponent<AudioSource>();
		if (audioSource == null)
		{
			return;
		}
		
		if (audioSource.isPlaying == true)
		{
			return;
		}
		
		audioSource.Play();
	}
	
	/// <summary>
	/// Returns PARAM1 of the first entry matching the current season and function, or 0 when none
	/// matches or its buff has no detail.
	/// </summary>
	public float GetSeasonBuffByGunction( int _function)
	{
		for (int i = 0; i < m_SeasonInfoData.Count; ++i)
		{
			if ( m_SeasonInfoData[i] != null )
			{
				if ( (m_SeasonInfoData[i].IDX + 1) == this.m_Season &&
					m_SeasonInfoData[i].Function == _function )
				{
					BUFF_DETAIL buffDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(m_SeasonInfoData[i].Buff_kind);
					if ( buffDetail != null )
					{
						return buffDetail.PARAM1;
					}
				}
			}
		}
		
		return 0f;
	}

	/// <summary>
	/// Same lookup, for an explicit season instead of the current one.
	/// </summary>
	public float GetSeasonBuffByGunction( int _function, int season)
	{
		for (int i = 0; i < m_SeasonInfoData.Count; ++i)
		{
			if ( m_SeasonInfoData[i] != null )
			{
				if ( (m_SeasonInfoData[i].IDX + 1) == season &&
					m_SeasonInfoData[i].Function == _function )
				{
					BUFF_DETAIL buffDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(m_SeasonInfoData[i].Buff_kind);
					if ( buffDetail != null )
					{
						return buffDetail.PARAM1;
					}
				}
			}
		}
		
		return 0f;
	}
}
