//------------------------------------------------------------------------------
//
// NrInputSytem.cs
//
// InputSystem 입니다.
//
//------------------------------------------------------------------------------
using UnityEngine;

/// <summary>
/// Per-frame input state singleton: Update must run each frame to latch the arrow, keypad and
/// right-control keys and to track mouse drag offsets, which GetKey and GetDragingPos then read.
/// </summary>
public class NrInputSytem : NrTSingleton<NrInputSytem>
{
    bool mMouseDraging = false;

    /// <summary>
    /// Indexed by KeyCode cast to int, so a key code of 410 or more would index out of range.
    /// </summary>
    bool[] m_KeyState = new bool[410];
    UnityEngine.Vector2 mPointAtDraging = Vector2.zero;
    UnityEngine.Vector2 mPointAtMoveDown = Vector2.zero;

    /// <summary>
    /// Sum of the per-frame drag offsets since the last button press.
    /// </summary>
    UnityEngine.Vector2 mDragingHistory = Vector2.zero;

    NrInputSytem() { }

    public void Clear()
    {
    }

    //. 초기화.
    public void Init()
    {   
    }

    //. 커서. NumberLock General 값을 Once 처리 시킵니다.
    void UpdateGetKey(KeyCode eKey)
    {
        // A press sets the state to true; it goes false only once the key is no longer held, or
        // when Numlock clears it.
        if (UnityEngine.Input.GetKeyDown(eKey) == true)
        {
            SetState(eKey, true);
        }
        else
        {
            if (UnityEngine.Input.GetKey(eKey) == false)
            {
                SetState(eKey, false);
            }
        }
    }

    void SetState(KeyCode eKey, bool OnOff)
    {
        m_KeyState[(int)eKey] = OnOff;
    }

    bool GetState(KeyCode eKey)
    {
        return m_KeyState[(int)eKey];
    }

    public bool GetKeyUp(KeyCode eKey)
    {
        return UnityEngine.Input.GetKeyUp(eKey);
    }

    public bool GetKey(KeyCode eKey)
    {
        // These keys return the state latched in the last Update rather than Unity's live reading;
        // other keys pass straight to Input.GetKey.
        bool IsNumberAtArrow = false;
        switch (eKey)
        {
            case KeyCode.Keypad2:
            case KeyCode.Keypad4:
            case KeyCode.Keypad6:
            case KeyCode.Keypad8:
            case KeyCode.UpArrow:
            case KeyCode.DownArrow:
            case KeyCode.RightArrow:
            case KeyCode.LeftArrow:
            case KeyCode.RightControl:
                {
                    IsNumberAtArrow = true;
                }
                break;
        }

        if (IsNumberAtArrow == true)
        {
            return GetState(eKey);
        }

        return UnityEngine.Input.GetKey(eKey);
    }

    //. Update
    public void Update()
    {
        UpdateNumberLockArrow();
        UpdateMouse();
    }

    //. 키보드 입력 업데이트.
    void UpdateKeyborad()
    {
    }

    //. AND, iOS 화살표 처리
    void UpdateNumberLockArrow()
    {
        UpdateGetKey(KeyCode.LeftArrow);
        UpdateGetKey(KeyCode.RightArrow);
        UpdateGetKey(KeyCode.DownArrow);
        UpdateGetKey(KeyCode.UpArrow);

        UpdateGetKey(KeyCode.Keypad2);
        UpdateGetKey(KeyCode.Keypad4);
        UpdateGetKey(KeyCode.Keypad6);
        UpdateGetKey(KeyCode.Keypad8);

        UpdateGetKey(KeyCode.RightControl);

        // Numlock clears the arrow and keypad states; a held key gives no new key-down, so each
        // stays false until pressed again, while RightControl is untouched.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Numlock) == true)
        {
            bool IsOnOff = false;
            IsOnOff = false;

            SetState(KeyCode.LeftArrow,IsOnOff);
            SetState(KeyCode.RightArrow, IsOnOff);
            SetState(KeyCode.DownArrow, IsOnOff);
            SetState(KeyCode.UpArrow, IsOnOff);

            SetState(KeyCode.Keypad2, IsOnOff);
            SetState(KeyCode.Keypad4, IsOnOff);
            SetState(KeyCode.Keypad6, IsOnOff);
            SetState(KeyCode.Keypad8, IsOnOff);
        }
    }

    //. Mouse Drag - GetAxis() 보다 빠른 반응
    public Vector2 GetDragingPos()
    { 
        return mPointAtDraging;
    }

    //. Mouse Click 정보.
    public bool GetClickMouse(KeyCode eMouseKeyCode)
    {
        //. 특정 마우스 버튼의 정보
        if (GetKeyUp(eMouseKeyCode) == true)
        {
            return true;
        }

        return false;
    }

    //. Update Mouse Offset Pos.
    void UpdateMouse()
    {
        // The left, right or middle button starts or ends a drag.
        bool IsMouseBegin = Input.GetMouseButtonDown(0) ||
                            Input.GetMouseButtonDown(1) ||
                            Input.GetMouseButtonDown(2);

        bool IsMouseEnd = Input.GetMouseButtonUp(0) ||
                          Input.GetMouseButtonUp(1) ||
                          Input.GetMouseButtonUp(2);

        //. 드래깅 시작 지점.
        if (IsMouseBegin == true)
        {
            mPointAtMoveDown = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            mMouseDraging = true;
            mDragingHistory = Vector2.zero;
        }

        //. 드래깅 정지.
        if (IsMouseEnd == true)
        {
            // Checked after the begin step, so a press and release in the same frame leave no drag
            // running.
            mMouseDraging = false;
            mPointAtDraging = Vector2.zero;
        }

        //. Mouse Drag 처리.
        if (mMouseDraging == true)
        {
            // Example: anchor (100,200) and mouse at (110,195) give an offset of (10,-5); the
            // anchor then moves to the mouse, so each frame reports only its own motion.
            mPointAtDraging = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - mPointAtMoveDown;
            mDragingHistory += mPointAtDraging;
            mPointAtMoveDown = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
    }

    public UnityEngine.Vector3 Get_Position()
    {
        // The editor reads the mouse; elsewhere the first touch is read, which throws when no
        // touch is active.
        if (TsPlatform.IsEditor == true)
            return UnityEngine.Input.mousePosition;
        else
            return UnityEngine.Input.touches[0].position;
    }

    public UnityEngine.Vector3 Get_DownPosition()
    {
        // Holds the press point only until the first drag frame, after which UpdateMouse moves it
        // to each frame's mouse position.
        return mPointAtMoveDown;
    }
}
