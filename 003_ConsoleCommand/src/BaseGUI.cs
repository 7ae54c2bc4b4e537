using UnityEngine;

/// <summary>
/// The base of the windows drawn with the immediate GUI (OnGUI): a window sets itself up in Init
/// when its object wakes, is made under its form id with Create, and from then on draws its frame
/// in DrawFrame on every OnGUI.
/// </summary>
public abstract class BaseGUI : MonoBehaviour
{
	private int m_WindowID = -1;

	/// <summary>
	/// The form id Create was given; -1 before.
	/// </summary>
	public int WindowID
	{
		get { return m_WindowID; }
	}

	protected virtual void Awake()
	{
		Init();
	}

	protected abstract void Init();

	protected virtual void Start()
	{
	}

	protected void Create(G_ID windowID)
	{
		m_WindowID = (int)windowID;
	}

	protected abstract void DrawFrame(int _WindowID);

	protected virtual void OnGUI()
	{
		if (m_WindowID >= 0)
			DrawFrame(m_WindowID);
	}

	/// <summary>
	/// A world point as a place on the UI's screen (x right, y down).
	/// </summary>
	public static Vector3 WorldToEZ(Vector3 world)
	{
		return GUICamera.WorldToEZ(world);
	}
}
