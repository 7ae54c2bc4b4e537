using UnityForms;

/// <summary>
/// The GUI's part of the main system (NrMainSystem makes one): it readies the window manager,
/// shows and loads windows for the game's code, and on a scene change closes the windows that
/// go with the scene.
/// </summary>
public class BaseGUIBehaviour
{
	public BaseGUIBehaviour()
	{
	}

	/// <summary>
	/// Readies the window manager and its panel manager before the first window opens.
	/// </summary>
	public void Awake()
	{
		FormsManager manager = NrTSingleton<FormsManager>.Instance;
		manager.Initialize();
		UnityEngine.Object.DontDestroyOnLoad(manager.PanelManager.gameObject);
	}

	/// <summary>
	/// Closes the windows flagged ChangeSceneDestory.
	/// </summary>
	public void ChangeScene()
	{
		NrTSingleton<FormsManager>.Instance.CloseAllExcept(G_ID.NONE);
	}

	/// <summary>
	/// Builds the main windows of the scene anew.
	/// </summary>
	public void ResetScene()
	{
		NrTSingleton<FormsManager>.Instance.Main_Meun();
	}

	public static EzForm ShowFormUI(G_ID windowID)
	{
		return NrTSingleton<FormsManager>.Instance.ShowForm(windowID);
	}

	/// <summary>
	/// Loads the window and keeps it hidden.
	/// </summary>
	public static EzForm LoadFormHideUI(G_ID windowID)
	{
		EzForm form = NrTSingleton<FormsManager>.Instance.LoadForm(windowID);
		if (form != null)
		{
			form.Hide();
		}
		return form;
	}
}
