/*
 * Switches from the territory scene back to the world map in Init, then registers the WORLD START
 * BGM; Excute always returns false.
 */
using System;
using UnityEngine;

public class Behavior_MoveWorldMap : EventTriggerItem_Behavior
{
	public Behavior_MoveWorldMap() : base()
	{
	}

	public override void InitExcute()
	{
		m_Excute = false;
	}

	public override void Init()
	{
		SceneChange(Teldetec.Framework.Stage.Scene.Type.territory, G_ID.TERRITORY_MAIN_DLG, Teldetec.Framework.Stage.Scene.Type.lobby_island, G_ID.WORLD_MAIN_DLG);

		NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "WORLD", "START");
	}

	public override bool Excute()
	{
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return "강제적으로 윌드맵으로 이동 한다.";
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		return true;
	}

	/// <summary>
	/// Unlike the territory switch, this loads the next dialog before the scene type changes. It
	/// shows the dialog only at the end, after the BGM clear, the tk2d object release, the HUD
	/// refreshes and the layer setting.
	/// </summary>
	void SceneChange(Teldetec.Framework.Stage.Scene.Type currentType, G_ID currentDLG, Teldetec.Framework.Stage.Scene.Type nextType, G_ID nextDLG)
	{
		Form currentForm = UIMgr.Instance.Get(currentDLG);

		// A missing territory dialog skips the whole switch, but Init still registers the BGM.
		if (currentForm == null)
			return;

		currentForm.Hide();

		Form nextForm = UIMgr.Instance.Get(nextDLG);
		if (nextForm == null)
		{
			switch (nextDLG)
			{
				case G_ID.WORLD_MAIN_DLG:
					nextForm = UIMgr.Instance.Load<World_Main_Dlg>(nextDLG);
					break;

				case G_ID.TERRITORY_MAIN_DLG:
					nextForm = UIMgr.Instance.Load<DLG_TerritoryMain>(nextDLG);
					break;
			}
		}

		Teldetec.Framework.Stage.Scene.ChangeSceneType(nextType);

		NrTSingleton<BGM_Register>.Instance.Clear();

		NrTSingleton<tk2dManager>.Instance.ReleaseActiveTk2dObjs();

		MonoBehaviour_Singleton<UIMgr>.Instance.Refresh(G_ID.MAIN_LEFT_DLG);
		MonoBehaviour_Singleton<UIMgr>.Instance.Refresh(G_ID.MAIN_BOTTOM_DLG);

		// The layer is set by number here rather than through TsLayer.
		nextForm.container.formUI.layer = 23;


		nextForm.Show();
	}
}
