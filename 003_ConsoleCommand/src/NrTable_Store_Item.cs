/*
 * Table loaders parse each row and hand it to a manager singleton: store items go to StoreManager,
 * and time shop and refresh rows go to NrTableTimeShopManager. A recruitment singleton queues
 * recruited generals and, on each RecruitUpdate, shows the oldest in the recruit card dialog
 * unless a battle, loading screen, gacha slot, open recruit card or pending effect blocks it.
 * OnFinishRecruitEffect clears that wait, shows the gacha result dialogs and unmutes background
 * and ambient audio.
 */
using System.Collections.Generic;
using ValtaNix;
using static ValtaNix.NDataReader;

public class NrTable_Store_Item : NrTableBase
{
	public NrTable_Store_Item(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	//////////////////////////////////////////////////////////////////////////
	public override void	ParseRowData(Row row)
	{
		STORE_ITEM item = new STORE_ITEM();

		// @2. 변수 세팅
		item.SetData(row);

		// @3. 데이터 저장
		NrTSingleton<StoreManager>.Instance.Set_Value(item, -1);
	}
}

// 채용정보 데이터 매니져	
public class NrTable_Scout_General_Manager : NrTSingleton<NrTable_Scout_General_Manager>
{
	/// <summary>
	/// While true, RecruitUpdate shows nothing; OnFinishRecruitEffect sets it back to false.
	/// </summary>
	public	bool		WaitEffectEnd = false;

	private NrTable_Scout_General_Manager() { }

	public	void		Clear()
	{
	}

	public	bool		Initialize()
	{
		return true;
	}

	public	void		AddRecruitInfo(NrGeneral.DB_General _general)
	{
		m_recruit_general.Add(_general);
	}

	/// <summary>
	/// Shows at most one general per call. A blocking guard returns before the queue is touched, so
	/// that general waits for a later call.
	/// </summary>
	public	void		RecruitUpdate()
	{
		if (m_recruit_general.Count <= 0) return;
		if (Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.BATTLE)) return;
		if (NrLoadPageScreen.IsShow()) return;
		if (MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SS_GACHA_SLOT)) return;
		if (NrTSingleton<global::UnityForms.FormsManager>.Instance.IsShow(G_ID.RECRUIT_CARD_DLG)) return;
		if (WaitEffectEnd) return;

		GeneralRecruit_DLG form = NrTSingleton<global::UnityForms.FormsManager>.Instance.LoadForm(G_ID.RECRUIT_CARD_DLG) as GeneralRecruit_DLG;
		if (form != null)
		{
			form.SetInfo(m_recruit_general[0]);
			form.Show();
		}
		// The head is removed even when LoadForm yields no GeneralRecruit_DLG, so that general is
		// dropped instead of retried.
		m_recruit_general.RemoveAt(0);
	}

	public void OnFinishRecruitEffect()
	{
		WaitEffectEnd = false;

		// Each result dialog is shown only if UIMgr returns it, and the stamp sound is requested
		// only for DLG_GACHA_RESULT.
		DLG_Gacha_Result _result = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Gacha_Result>(G_ID.DLG_GACHA_RESULT, string.Empty);
		if (_result != null)
		{
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "CHECK_STAMP", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			_result.Show();
		}

		Gacha_Result11_Dlg _result11 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Gacha_Result11_Dlg>(G_ID.GACHA_RESULT11_DLG, string.Empty);
		if (_result11 != null)
		{
			_result11.Show();
		}

		MuteAmbientSound(false);
	}

	public void MuteAmbientSound(bool mute)
	{
		// BGM and ambient are always muted together; RefreshAllMuteAudio applies the new flags.
		TsAudio.SetMuteAudioType(EAudioType.BGM, mute);
		TsAudio.SetMuteAudioType(EAudioType.AMBIENT, mute);

		TsAudio.RefreshAllMuteAudio();
	}

	/// <summary>
	/// First-in, first-out queue: AddRecruitInfo appends and RecruitUpdate takes from index 0.
	/// </summary>
	List<NrGeneral.DB_General> m_recruit_general = new List<NrGeneral.DB_General>();
}

// 시간상점 테이블 서버 -> 클라로 받아올 때  물품 그룹으로 DB를 만들었고,
// 물품보기는 단일 컨테이너로 관리중이므로, 물품 구매 타입으로 재구성해서 저장한다.
public class NrTableTimeShop : NrTableBase
{
	public NrTableTimeShop(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// Constructing this loader clears the time shop manager's data, so rows parsed afterwards
		// start from empty data; the refresh loader clears nothing.
		NrTSingleton<NrTableTimeShopManager>.Instance.Clear_DataValue();
	}

	//////////////////////////////////////////////////////////////////////////
	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		TIMESHOP_DATA _data = new TIMESHOP_DATA();

		// 변수 세팅
		_data.SetData(row);

		// 데이터 저장
		NrTSingleton<NrTableTimeShopManager>.Instance.Set_DataValue(_data);
	}
}

public class NrTableTimeShopRefresh : NrTableBase
{
	public NrTableTimeShopRefresh(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	//////////////////////////////////////////////////////////////////////////
	public override void ParseRowData(ValtaNix.NDataReader.Row row)
	{
		TIMESHOP_REFRESHDATA _cDummy = new TIMESHOP_REFRESHDATA();

		// 변수 세팅
		_cDummy.SetData(row);

		// 데이터 저장
		NrTSingleton<NrTableTimeShopManager>.Instance.Set_RefreshDataValue(_cDummy);
	}
}
