/*
 * Drives the territory (domestic) scene. Start rebuilds building state from either the player's
 * own work history or another user's, depending on whether the territory belongs to someone else.
 * For the player's own territory it also refreshes local population numbers and the monarch info
 * window. Reset clears and rebuilds the buildings, then does the same refresh. The building
 * manager's plunder environment routine is registered as a custom quality setting while this
 * object exists and is removed in OnDestroy. Each frame is handed on to BuildingManager.Update.
 */
using UnityEngine;
using UnityForms;

public class DomesticClient : MonoBehaviour
{
	/// <summary>
	/// Direction of the vignette change, +1 or -1; it stays set between frames, so the intensity
	/// keeps moving one way until it reaches a limit.
	/// </summary>
	int m_nPlunderEnvAdd = 1;

#region CALLBACK_FXN
	public void Start()
	{
		if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory == false)
		{
			USER.UserWorkHistory.GetInstance().BuildingState();

			// 군주레벨에 따라 수용인원 정보를 로컬 갱신
			NrMyCharInfo pMyInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			// Max people comes from the territory build data and current people from the territory
			// info, both keyed by the character's TID.
			pMyInfo.MaxPeople = USER.TerritoryBuild.GetInstance().GetMaxPeople(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);
			pMyInfo.People = TerritoryInfoManager.GetInstance().GetPeople(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);

			// 만약 군주정보창이 열려있으면 인구수 갱신
			Main_UI_MonarchInfo pMonarchForm = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MOANRCH_INFO ) as Main_UI_MonarchInfo;
			if ( null != pMonarchForm && pMonarchForm.Visible )
				pMonarchForm.UpdateMonarchInfo_PeopleNum();
		}
		else
		{
			USER.OtherUserWorkHistory.GetInstance().BuildingState();
		}

		// The registered callback is cleared in OnDestroy.
		TsQualityManager.Instance.SetCustomSetting(BuildingManager.GetInstance().SetPlunderEnv);
	}

	void OnDestroy()
	{
		BuildingManager.GetInstance().ClearObject();
		TsQualityManager.Instance.SetCustomSetting(null);
	}

	public void Reset()
	{
		// Objects are cleared before Init and CreateBuild, so the territory is rebuilt from empty.
		// Unlike Start, population is refreshed here even for another user's territory.
		BuildingManager.GetInstance().ClearObject();
		BuildingManager.GetInstance().Init();
		USER.TerritoryBuild pBuild = USER.TerritoryBuild.GetInstance();
		pBuild.CreateBuild(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);
		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory == false)
		{
			USER.UserWorkHistory.GetInstance().BuildingState();
		}
		else
		{
			USER.OtherUserWorkHistory.GetInstance().BuildingState();
		}

		// 군주레벨에 따라 수용인원 정보를 로컬 갱신
		NrMyCharInfo pMyInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		pMyInfo.MaxPeople = USER.TerritoryBuild.GetInstance().GetMaxPeople(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);
		pMyInfo.People = TerritoryInfoManager.GetInstance().GetPeople(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);

		// 만약 군주정보창이 열려있으면 인구수 갱신
		Main_UI_MonarchInfo pMonarchForm = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MOANRCH_INFO ) as Main_UI_MonarchInfo;
		if ( null != pMonarchForm && pMonarchForm.Visible )
			pMonarchForm.UpdateMonarchInfo_PeopleNum();
	}

	void Update()
	{
		BuildingManager.GetInstance().Update();
	}

	void UpdatePlunderEnv()
	{
		GameObject pMainCamera = Camera.main.gameObject;
		if(pMainCamera != null)
		{
			Vignetting pVignetting = pMainCamera.GetComponent<Vignetting>();
			if(pVignetting != null && pVignetting.enabled)
			{
				// Rate of 1/0.75 per second, so a full 2-to-6 sweep takes 3 seconds; at 60 fps
				// each frame moves about 0.022.
				float fChangeTime = Time.deltaTime * (1.0f / 0.75f);
				float fChangeValue = pVignetting.vignetteIntensity;
                // At or below 2 the direction turns upward and at or above 6 it turns downward, so
                // the intensity swings back and forth between about 2 and 6.
                if(fChangeValue <= 2f)
					m_nPlunderEnvAdd = 1;
				else if (fChangeValue >= 6f)
					m_nPlunderEnvAdd = -1;
				fChangeValue += m_nPlunderEnvAdd * fChangeTime;
				pVignetting.vignetteIntensity = fChangeValue;
			}
		}
	}
#endregion
}
