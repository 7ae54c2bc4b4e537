/*
 * Tracks the hover state of one battle character. The static smOverUI holds the single instance
 * under the pointer. OnOver claims it for OVER_TIME seconds, so it must be called again each time
 * to stay hovered. Each Update compares the instance with smOverUI, fades rim lighting in or out
 * when that changes, forces the name display while the single battle char info dialog is shown,
 * and releases the hover once its time has passed.
 */
using UnityEngine;
using UnityForms;

public class NrUIBattleState
{
	const float	DISABLE_TIME	= -10000.0f;
	const float	ACTIVE_TIME		= 10000.0f;
	const float OVER_TIME		= 0.1f;
	const float OVER_RIM_TIME	= 0.1f;

	/// <summary>
	/// Read through conversion to CPlayer and null-checked before each use.
	/// </summary>
	TsWeakReference<CPlayer>	mPlayer;
	
	static NrUIBattleState smOverUI		= null;
	float								fOverTime		= 0.0f;
	bool								bNameColor		= false;
	/// <summary>
	/// Starts true, so the first Update on an instance that is not hovered fades its rim out.
	/// </summary>
	bool								mOnSelect		= true;

	public void Update()
	{
		bool bSelect			= this == smOverUI;

		if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.SINGLE_BATTLE_CHARINFO) == false)
		{
			OverDrow(bSelect);
		}
		else
		{
			OverDrowAllways(bSelect);
		}

		// Example: OnOver at 5.0 sets fOverTime to 5.1; an Update at 5.15 on the hovered instance
		// clears smOverUI.
		bool bOver			= fOverTime <= Time.time;

		if (bSelect && bOver)
		{
			smOverUI	= null;
		}
	}

	public void Init(CPlayer Player)
	{
		mPlayer = Player;
	}



	// 스테이지의 유저 정보를 활성화 시킨다..
	public void SetAtivate(bool bActivate)
	{
	}


	public void SetEnable(bool _Select)
	{
	}




	public void OverDrow(bool bSelect)
	{
		if (bSelect != mOnSelect)
		{
			mOnSelect = bSelect;

			OnOffRim(bSelect);
		}
	}

	public void OverDrowAllways(bool bSelect)
	{
		if (bSelect != mOnSelect)
		{
			mOnSelect = bSelect;

			OnOffRim(bSelect);

		}

		OnOffNameAllways();
	}


	public void OnOver()
	{
		// Replaces whichever instance was hovered before.
		smOverUI	= this;
		fOverTime	= Time.time + OVER_TIME;
	}

	



	// 이름에 대한 활성, 비활성 상태를 정의 한다..
	public void OnOffName(bool bSelect)
	{
		CPlayer player = mPlayer;
		
		if (player == null)
		{
			return;
		}

		NrCharBase kCharGraphic				= player.GetCharInfo().GetBase();

		bool bActivate	= bSelect;

		// 나의 캐릭터는 무조건 켜준다.
		NrCharBase myowner = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
		if(myowner.GetCharUnique() == player.GetCharInfo().CharUnique) 
		{
			bActivate = true;

			if(bNameColor == false)
			{
				bNameColor = true;
			}		
		}
		
		// Shows the name only when selected, or always for the character returned by GetChar(1).
		kCharGraphic.Action_Name		(bActivate);
	}

	// 이름에 대한 활성, 비활성 상태를 정의 한다..
	void OnOffNameAllways()
	{
		CPlayer player = mPlayer;
		
		if (player == null)
		{
			return;
		}

		NrCharBase kCharGraphic				= player.GetCharInfo().GetBase();

		if(null != player.GetCharInfo())
		{
			// Shows the name with the player's battle UID.
			int UID			= player.GetBUID();
            string sNAME	= player.GetCharInfo().GetBase().Get_Name();
            kCharGraphic.Action_NameAllways(true, UID, sNAME);
		}
		else
		{
			kCharGraphic.Action_Name(true);
		}
	}

	void OnOffRim(bool bSelect)
	{
		CPlayer player = mPlayer;
		
		if (player == null)
		{
			return;
		}
		
		// Nothing happens when the character has no general or no 3D graphic data.
		NrCharGeneral kCharGeneral		= player.GetCharInfo().GetGeneral();

		if (kCharGeneral != null)
		{
			Nr3DCharBase kCharBase		= kCharGeneral.Get3DGraphicData();

			if ( kCharBase != null )
			{
				if (bSelect == true)
				{
					kCharBase.FadeInIllumination();
				}
				else
				{
					kCharBase.FadeOutIllumination();
				}
			}
		}
	}
};
