using UnityEngine;

/// <summary>
/// Put on the GUI camera while a game drama plays: the drama is laid out for a 1680 x 945 view,
/// fitted into the GUI screen at that shape (bars on the long side), and the camera shows only
/// that part of the screen. Recevory gives the camera its whole screen back.
/// </summary>
public class GameDramaGUICamera : MonoBehaviour
{
	public const float DRAMA_WIDTH = 1680f;
	public const float DRAMA_HEIGHT = 945f;

	private Rect _OrgRect = new Rect(0f, 0f, 1f, 1f);
	private bool _Saved = false;

	public float GameDramaViewWidth
	{
		get
		{
			float width = GUICamera.width;
			float height = GUICamera.height;
			return (width * DRAMA_HEIGHT > height * DRAMA_WIDTH) ? height * DRAMA_WIDTH / DRAMA_HEIGHT : width;
		}
	}

	public float GameDramaViewHeight
	{
		get
		{
			float width = GUICamera.width;
			float height = GUICamera.height;
			return (width * DRAMA_HEIGHT > height * DRAMA_WIDTH) ? height : width * DRAMA_HEIGHT / DRAMA_WIDTH;
		}
	}

	void Start()
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null || GUICamera.width <= 0f || GUICamera.height <= 0f)
			return;

		_OrgRect = cam.rect;
		_Saved = true;

		float w = GameDramaViewWidth / GUICamera.width;
		float h = GameDramaViewHeight / GUICamera.height;
		cam.rect = new Rect((1f - w) * 0.5f, (1f - h) * 0.5f, w, h);
	}

	/// <summary>
	/// Gives the camera back the part of the screen it had before the drama.
	/// </summary>
	public void Recevory()
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null && _Saved)
			cam.rect = _OrgRect;
		_Saved = false;
	}
}
