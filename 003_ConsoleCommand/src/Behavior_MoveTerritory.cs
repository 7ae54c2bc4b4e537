/*
 * Switches from the world map scene to the territory scene in Init, then applies season state. It
 * registers the season BGM when one is named, runs a pending season change and, for season value
 * 2, may refresh the top bar's season effect. Excute always returns false, so the switch happens
 * once.
 */
using System;
using UnityEngine;

public class Behavior_MoveTerritory : EventTriggerItem_Behavior
{
	public Behavior_MoveTerritory() : base()
	{
	}

	public override void InitExcute()
	{
		m_Excute = false;
	}

	public override void Init()
	{
		// Skips the whole switch when the world main dialog is not found, but the season steps
		// below still run.
		SceneChange(Teldetec.Framework.Stage.Scene.Type.lobby_island, G_ID.WORLD_MAIN_DLG, Teldetec.Framework.Stage.Scene.Type.territory, G_ID.TERRITORY_MAIN_DLG);

		string seasonBgm = NrTSingleton<SeasonManager>.Instance.GetBgmName();
		if (seasonBgm != string.Empty)
			NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "SEASON", seasonBgm);

		if (NrTSingleton<SeasonManager>.Instance.SEASONCHANGE)
			NrTSingleton<SeasonManager>.Instance.OnClickSeasonChange(null);

		if (NrTSingleton<SeasonManager>.Instance.GetSeason() == 2)
		{
			MainTop_Dlg dlg = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
			if (dlg != null)
			{
				// The effect changes only once the castle wall's fire end time is earlier than the
				// current time.
				if (NrTSingleton<UserData>.Instance.CastleWall.GetFireEndTime() < Plugin_Common.GetCurTime())
					dlg.SeasonEffectChange();
			}
		}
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
		return "강제적으로 내정 맵으로 이동 한다.";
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
	/// Hides the current dialog and changes the scene type before showing or opening the next
	/// dialog. It then clears registered BGM, refreshes the left and bottom HUD menus and moves the
	/// next form to the TERRITORY layer.
	/// </summary>
	void SceneChange(Teldetec.Framework.Stage.Scene.Type currentType, G_ID currentDLG, Teldetec.Framework.Stage.Scene.Type nextType, G_ID nextDLG)
	{
		Form currentForm = UIMgr.Instance.Get(currentDLG);

		if (currentForm == null)
			return;

		currentForm.Hide();

		Teldetec.Framework.Stage.Scene.ChangeSceneType(nextType);

		Form nextForm = UIMgr.Instance.Get(nextDLG);
		if (nextForm == null )
		{
			// Only the world and territory main dialogs can be opened here.
			switch (nextDLG)
			{
				case G_ID.WORLD_MAIN_DLG:					
					nextForm = UIMgr.Instance.Open<World_Main_Dlg>(nextDLG);
					break;

				case G_ID.TERRITORY_MAIN_DLG:
                    nextForm = UIMgr.Instance.Open<DLG_TerritoryMain>(nextDLG);
					break;				
			}
		}
        else
        {
            nextForm.Show();
        }

		NrTSingleton<BGM_Register>.Instance.Clear();

		MainLeft_Dlg mainLeft = Hud_Dlg.GetMenu<MainLeft_Dlg>(G_ID.MAINLEFT_DLG);
		if (mainLeft != null)
		{
			mainLeft.Refresh();
		}

		MainBottom_Dlg dlg = Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG);
		if (dlg != null)
		{
			dlg.Refresh();
		}

		nextForm.container.formUI.layer = (int)UnityDefine.TsLayer.TERRITORY;
	}
}
