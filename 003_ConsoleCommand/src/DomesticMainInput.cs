/*
 * Controls the territory camera and passes mouse input on to domestic commands. Each Update casts
 * a ray from the mouse position and checks whether the pointer is on UI: in the editor it asks
 * FormsManager, on devices it reads UIManager.pressUI. While the pointer is on UI, command
 * processing is skipped and LateUpdate cancels any pan drag. Otherwise the pending domestic
 * command flags are handled and work history is updated. LateUpdate then applies wheel zoom as
 * camera height, right-button changes to the stored angles x and y, and left or middle button
 * panning along the camera's yaw.
 */
using UnityEngine;
using UnityForms;

[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class DomesticMainInput : MonoBehaviour
{
	/// <summary>
	/// Set every Update and read in LateUpdate, so both see the same UI state within a frame.
	/// </summary>
	bool m_bMouseUICheck = false;

	public float distance;
	public float MinDistance  = 60.0f;
	public float MAxDistance  = 180.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	public float MoveSpeed = 89.6f;
	/// <summary>
	/// Rect of (x, y, width, height); SetCameraMoveRect replaces it for territory 1.
	/// </summary>
	public Rect CameraMoveRect = new Rect(0.0f, 90.0f, 180.0f, 280.0f);

	public float x = 32.0f;
	public float y = 190.0f;
	public float z = 2.53f;

	/// <summary>
	/// True from a left or middle button press until either is released; it drives panning.
	/// </summary>
	bool Mouse3RightDrag = false;
	Vector2 Mouse2DownPoint = Vector2.zero;

	BuildingManager pBuildingManager;
	BaseGUIBehaviour pGUI;

	public Building_Condition SelectBuilding;
	private Building_Condition ClickBuilding;
	private Building_Condition m_pMouseOverBuilding; 
	bool m_bRay;
	RaycastHit m_RayCastHit;
	Ray m_Ray;
	bool m_bClickDown = false;
	bool m_bRoteDown = false;

	Quaternion QY = Quaternion.identity;
	Vector2 m_v2ClickPos = Vector2.zero;

	private MainChatDlg MainChat;
	private float m_fPervX;
	private float m_fPrevY;
	bool m_bPrevRotation;
	#region UnityFunction Parts

	public void Reset()
	{
		m_bMouseUICheck = false;
	}

	void Start()
	{
		pBuildingManager = BuildingManager.GetInstance();
		pGUI = NrTSingleton<NrMainSystem>.Instance.GetGUIBehaviour();

		InitCameraMove();
		// UIMgr에서 MainChatDlg를 가져옴
		MainChat = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);
	}

	public void SetCameraMoveRect( )
	{
		if(BuildingManager.GetInstance().TerrirotyID == 1)
		{
			CameraMoveRect = new Rect(185.0f, 118.0f, 147.0f, 172.0f);
		}

		InitCameraMove();
	}

	/// <summary>
	/// Fixes the camera angles at x=220, y=60 and sets the starting height: 140 for territory 1,
	/// MAxDistance otherwise. The position is set from distance before distance is reassigned.
	/// </summary>
	void InitCameraMove()
	{
		transform.position = new Vector3(79.0f, distance, 333.0f);

		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		// 카메라의 방향 고정.
		x = 220.0f;
		y = 60.0f;
		z = 0.0f;

		if(GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;

		if(BuildingManager.GetInstance().TerrirotyID == 1)
		{
			distance = 140.0f;
		}
		else
		{
			distance = MAxDistance;
		}

		Camera.main.nearClipPlane = 3.0f ;
	}

	void Update()
	{
		RayCastCHK();

		// UI 클릭시 배경 터치 방지.
		if (TsPlatform.IsEditor)
		{
			m_bMouseUICheck = NrTSingleton<FormsManager>.Instance.IsMouseEvent();
		}
		else
		{
			m_bMouseUICheck = UIManager.instance.pressUI;
		}

		// While the pointer is on UI, clicks must not reach the ground, so command processing is
		// skipped.
		if (true == m_bMouseUICheck)
		{
			return;
		}

		DomesticCommandProssces();
	}

	void RayCastCHK()
	{
		m_Ray = GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
		m_bRay = Physics.Raycast(m_Ray, out m_RayCastHit);

	}

	void LateUpdate()
	{
		// Cancelling the drag here stops a pan from carrying on once the pointer moves onto UI.
		if(true == m_bMouseUICheck)
		{
			Mouse3RightDrag = false;

			return;
		}

		LateUpdateInput();
	}
	void LateUpdateInput()
	{
		// Wheel zoom is ignored while the chat window has the wheel.
		if(NrTSingleton<FormsManager>.Instance.IsChatMouseOverWhell()==false)
		{
			if (Input.GetAxis("Mouse ScrollWheel") > 0)
			{
				// Each wheel notch changes the height by 15; for example 180 drops to 165, and
				// nothing goes below MinDistance.
				distance -= 15f;
				if (distance < MinDistance)
				{
					distance = MinDistance;
				}
				transform.position = new Vector3 (transform.position.x, distance, transform.position.z);
			}
			else if (Input.GetAxis("Mouse ScrollWheel") < 0)
			{
				distance += 15f;
				if (distance > MAxDistance)
				{
					distance = MAxDistance;
				}
				transform.position = new Vector3 (transform.position.x, distance, transform.position.z);
			}
		}

		// mouse3 회전기능
		if(Input.GetMouseButton(1) && false == m_bMouseUICheck)
		{
			m_fPervX = x;
			m_fPrevY = y;

			// With xSpeed 250 the 0.02 factor gives 5 degrees for each unit of mouse axis
			// movement.
			x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			// A second limit on top of ClampAngle keeps the pitch between 20 and 80 whatever
			// yMinLimit and yMaxLimit are.
			if(y < 20)
				y = 20;
			else if(y > 80)
				y = 80;

			if (m_fPervX != x || m_fPrevY != y) {
				m_bPrevRotation = true;
			} 
			else if (Input.GetMouseButtonDown(1) && m_bPrevRotation) {
				m_bPrevRotation = false;
			}
		}

		// MainChatDlg가 포커스상태인 경우 영지 이동 기능을 차단
		if(MainChat == null || (MainChat != null && MainChat.IsChatFocused() == false))
		{
			// mouse 중버튼 누른상태로 끌시 맵 이동
			if(Input.GetMouseButtonDown(2) || Input.GetMouseButtonDown(0))
			{
				Mouse3RightDrag = true;
				Mouse2DownPoint = Input.mousePosition;
			}
			if(Input.GetMouseButtonUp(2) || Input.GetMouseButtonUp(0))
				Mouse3RightDrag = false;

			if(Mouse3RightDrag)
			{
				// The pointer movement since the last frame is used, and the reference point is
				// updated every frame so the pan is incremental.
				Vector2 PosDelta = (Vector2)Input.mousePosition - Mouse2DownPoint;
				Mouse2DownPoint = Input.mousePosition;

				// Negating the delta moves the camera against the drag, so the ground appears to
				// follow the pointer.
				Vector3 PreDeltaPos = new Vector3(-PosDelta.x, 0, -PosDelta.y);

				QY = Quaternion.Euler(0, transform.eulerAngles.y, 0 );

				// Scales pixels to world units by about 0.1; a 50-pixel drag to the right moves
				// the camera 5 units, rotated by the current yaw only so height stays the same.
				PreDeltaPos *= 0.099999994f;
				transform.position = transform.position + QY * PreDeltaPos;
			}
		}
	}
#endregion


#region CommandProcess

	void DomesticCommandProssces()
	{
		USER.UserWorkHistory pWorkHistory = USER.UserWorkHistory.GetInstance();
		USER.DomesticCommand pDomesticCommand = USER.DomesticCommand.GetInstance();

		// Each flag is consumed once: the build start time is stamped on the building at the
		// command's cell and the mouse placement object is hidden.
		if(pDomesticCommand.CreateReady == true)
		{
			pDomesticCommand.CreateReady = false;
			Building_Condition pBuilding = BuildingManager.GetInstance().GetBuilding((int)pDomesticCommand.i8BuildCellPos);
			if(pBuilding != null)
				pBuilding.SetStartTime(Time.time);
			pBuildingManager.SetMouseObjShow(false);
		}
		if(pDomesticCommand.DestroyBuild == true)
		{
			pDomesticCommand.DestroyBuild = false;
		}
		if(pDomesticCommand.DestroyReady == true)
		{
			pDomesticCommand.init();
		}

		pWorkHistory.WorkUpdate();
	}
#endregion

	/// <summary>
	/// Wraps once by 360 and then clamps; for example 370 becomes 10, and with limits -20..80 stays
	/// 10.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
