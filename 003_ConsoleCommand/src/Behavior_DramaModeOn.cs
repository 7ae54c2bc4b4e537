/*
 * Switches drama mode on. Init turns off every camera that has neither a GUICamera nor a
 * GameDramaBGCamera component. Excute loads the drama talk dialog once the UI can be created.
 * Excute always returns true, so this item never ends through Excute.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityForms;

public class Behavior_DramaModeOn : EventTriggerItem_Behavior
{
	/// <summary>
	/// Makes sure the talk dialog is loaded only once, even though Excute is called repeatedly.
	/// </summary>
	private bool CreateUI;

	public Behavior_DramaModeOn()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		if (!this.CreateUI && EventTriggerHelper.IsCreateUI())
		{
			NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.GAMEDRAMA_TALK_DLG);
			this.CreateUI = true;
		}
		// Returns true even before the dialog has loaded, so it keeps being called until the UI is
		// ready.
		return true;
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override string GetComment()
	{
		return "연출 모드를 On한다.";
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.DRAMA;
	}

	public override void Init()
	{
		Camera[] allCameras = Camera.allCameras;
		for (int i = 0; i < allCameras.Length; i++)
		{
			Camera camera = allCameras[i];
			Component dramaBgCamera = camera.gameObject.GetComponent("GameDramaBGCamera");
			Component guiCamera = camera.gameObject.GetComponent("GUICamera");
			// Only cameras lacking both components are touched; a camera with either one stays
			// active.
			if (guiCamera == null && dramaBgCamera == null)
			{
				camera.enabled = false;
				camera.gameObject.SetActive(false);
				// Clearing the tag also stops a camera that was tagged MainCamera from being
				// returned by Camera.main.
				camera.gameObject.tag = "Untagged";
			}
		}
	}

	public override bool IsPopNext()
	{
		return true;
	}
}
