/*
 * Drives an orthographic map camera from mouse or touch input each frame. One finger or the left
 * mouse button drags the view, and two fingers or the scroll wheel change orthographicSize. Every
 * pan or zoom ends in SetPoition, which clamps the camera into a box that shrinks as the view
 * zooms out. touchState and lastPosition are public so other code can tell presses from drags and
 * read the last screen point. SetMapSize should run before clamping matters, since it derives
 * MAX_ZOOM from the map width.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraHandler : MonoBehaviour
{
    public enum TouchState
    {
        Began,
        Moved,
        Ended,
    }

    /// <summary>
    /// Reference size for the position clamp; SetMapSize replaces it with width / 1280.
    /// </summary>
    float MAX_ZOOM = 3.75f;
    float mapWidth;
    float mapHegith;

    public float PanSpeed = 2f;
    public float ZoomSpeedTouch = 0.1f;
    public float ZoomSpeedMouse = 0.5f;
    /// <summary>
    /// Minimum and maximum orthographicSize for ZoomCamera; CameraMgr overwrites both entries per
    /// scene.
    /// </summary>
    public float[] ZoomBounds = new float[2] { 0.7f, 3.0f };

    public UICamera cam = null;

    public TouchState touchState = TouchState.Ended;

    /// <summary>
    /// Screen point recorded only by SetPoition and cleared by ResetLastPosition; an x and y of
    /// zero means no point, so lastWorldPosition returns Vector3.zero.
    /// </summary>
    private Vector3 _lastPosition = Vector3.zero;
    public Vector3 lastPosition { get; private set; }
    public Vector3 lastWorldPosition
    {
        get
        {
            if (_lastPosition.x == 0 && _lastPosition.y == 0)
                return Vector3.zero;

            return ScreenToWorldPoint(_lastPosition);
        }
    }

    public Vector3 beforeWorldPosition = Vector3.zero;

    public Vector3 screenPos
    {
        get { return this.WorldToScreenPoint(this.cam.transform.position); }
    }

    public Vector3 CurrentPos;
    public Vector3 movePosition;

    private int panFingerId; // Touch mode only
    private bool wasZoomingLastFrame; // Touch mode only
    private Vector2[] lastZoomPositions; // Touch mode only

    public bool isMoveLock = false;

    #region MonoBehaviour Functions
    void Awake()
    {
        // Falls back to the UICamera on the same GameObject when none is assigned in the
        // inspector.
        if (cam == null)
            cam = GetComponent<UICamera>();

        touchState = TouchState.Ended;
    }

    public void SetMapSize(float _width, float _height)
    {
        mapWidth = _width;
        mapHegith = _height;
        // For example a 2560-wide map gives MAX_ZOOM 2.0; mapHegith is only compared to mapWidth
        // in the clamp.
        MAX_ZOOM = _width / 1280f;
    }

    private bool isStateLock = false;
    void Update()
    {
        // Input is ignored while moves are locked, during the tutorial, or while the collect check
        // is on and the territory main dialog is the current form.
        if (isMoveLock) return;
        if (TUTORIAL_MODE.onTutorial == true) return;
        if (UIManager.instance.CollectCheck)
        {
            if (UIMgr.Instance.currentFormId == G_ID.TERRITORY_MAIN_DLG)
                return;
        }

        // WebGL goes to the mouse path even on touch devices.
        if (Input.touchSupported && Application.platform != RuntimePlatform.WebGLPlayer)
        {
            HandleTouch();
        }
        else
        {
            HandleMouse();
        }
    }
    #endregion

    #region PRIVATE

    #region Functions
    private void HandleTouch()
    {
        switch (Input.touchCount)
        {
            case 1: // Panning
                // Dropping to one finger ends a pinch, so the next two-finger frame re-seeds
                // lastZoomPositions instead of zooming by a stale distance.
                wasZoomingLastFrame = false;

                // If the touch is beginning, set the panFingerId and pan position
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    lastPosition = touch.position;
                    panFingerId = touch.fingerId;
                    touchState = TouchState.Began;
                }
                else if (touch.fingerId == panFingerId && touch.phase == TouchPhase.Moved)
                {
                    if (Vector3.Distance(lastPosition, Input.mousePosition) != 0)
                        touchState = TouchState.Moved;
                    else
                        touchState = TouchState.Ended;

                    PanCamera(touch.position);
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    touchState = TouchState.Ended;
                }
                break;
            case 2: // Zooming
                Vector2[] newPositions = new Vector2[] { Input.GetTouch(0).position, Input.GetTouch(1).position };
                // The first two-finger frame only records positions; zooming starts on the
                // following frame.
                if (!wasZoomingLastFrame)
                {
                    lastZoomPositions = newPositions;
                    wasZoomingLastFrame = true;
                }
                else
                {
                    // Zoom based on the distance between the new positions compared to the 
                    // distance between the previous positions.


                    float newDistance = Vector2.Distance(newPositions[0], newPositions[1]);
                    float oldDistance = Vector2.Distance(lastZoomPositions[0], lastZoomPositions[1]);
                    // Spreading fingers gives a positive offset, which ZoomCamera subtracts from
                    // the size: a distance of 200 growing to 220 pixels gives 20, and times
                    // ZoomSpeedTouch 0.1 it shrinks the size by 2 before clamping.
                    float offset = newDistance - oldDistance;

                    ZoomCamera(offset, ZoomSpeedTouch);

                    lastZoomPositions = newPositions;
                }
                break;
            default:
                // Zero, three or more touches cancel the pinch state.
                wasZoomingLastFrame = false;
                break;
        }
    }

    private void HandleMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastPosition = Input.mousePosition;
            touchState = TouchState.Began;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            touchState = TouchState.Ended;
            // The lock makes the first held frame after the next press report Ended rather than
            // Moved, and is cleared there.
            isStateLock = true;
        }

        else if (Input.GetMouseButton(0))
        {
            // PanCamera stores the current point as lastPosition each frame, so n is the movement
            // since the previous frame; holding still reports Ended while the button stays down.
            float n = Vector3.Distance(lastPosition, Input.mousePosition);
            if (n != 0 && !isStateLock)
                touchState = TouchState.Moved;
            else
            {
                isStateLock = false;
                touchState = TouchState.Ended;
            }

            PanCamera(Input.mousePosition);
        }
        else
        {
            lastPosition = Input.mousePosition;
            touchState = TouchState.Ended;
        }

        // Check for scrolling to zoom the camera
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        // Runs every frame; ZoomCamera returns at once when the wheel did not move.
        ZoomCamera(scroll, ZoomSpeedMouse);
    }

    /// <summary>
    /// 카메라 이동
    /// </summary>
    /// <param name="newPanPosition"></param>
    private void PanCamera(Vector3 newPanPosition)
    {
        // The delta is last minus new, so the camera moves opposite to the drag and the map
        // follows the pointer.
        Vector3 offset = cam.cachedCamera.ScreenToViewportPoint(lastPosition - newPanPosition);
        // Example: on a 1000-pixel-wide screen a 100-pixel drag is 0.1 viewport; with PanSpeed 2
        // and orthographicSize 1 the camera moves 0.1*2*(1/0.5)=0.4 in x, while y uses the size
        // without the 0.5 divisor and gives 0.2.
        Vector3 move = new Vector3(offset.x * PanSpeed * (cam.cachedCamera.orthographicSize / 0.5f), offset.y * PanSpeed * cam.cachedCamera.orthographicSize, 0);
        transform.Translate(move, Space.World);

        SetPoition(newPanPosition);
    }

    public Vector3 GetLimitPosition(Vector3 _pos)
    {
        // The allowed offset from the origin grows as the camera zooms in: MAX_ZOOM 3.75 and size
        // 1 give 2.75, so x is clamped to about ±4.91 and y to ±2.75.
        float limitSize = (MAX_ZOOM - cam.cachedCamera.orthographicSize);
        float xLimit = limitSize / 0.56f;
        float yLimit = limitSize / 1f;
        // Square maps use the wider x limit for y as well.
        if (mapWidth == mapHegith)
        {
            yLimit = limitSize / 0.56f;
        }

        Vector3 tempPos = _pos;
        tempPos.x = Mathf.Clamp(_pos.x, -xLimit, xLimit);
        tempPos.y = Mathf.Clamp(_pos.y, -yLimit, yLimit);

        return tempPos;
    }

    private void SetPoition(Vector3 _newPosition)
    {
        float limitSize = (MAX_ZOOM - cam.cachedCamera.orthographicSize);

        float xLimit = limitSize / 0.56f;
        float yLimit = limitSize / 1f;
        if (mapWidth == mapHegith)
        {
            yLimit = limitSize / 0.56f;
        }



        // Only the camera transform is clamped; _newPosition is the screen point kept for the next
        // frame's delta.
        Vector3 limitPosition = GetLimitPosition(transform.position);
        CurrentPos = limitPosition;
        transform.position = limitPosition;

        lastPosition = _newPosition;

        // Mirrors the point into the backing field read by lastWorldPosition.
        _lastPosition = lastPosition;
    }

    /// <summary>
    /// 줌 in
    /// </summary>
    /// <param name="offset"></param>
    /// <param name="speed"></param>
    void ZoomCamera(float offset, float speed)
    {
        if (offset == 0)
        {
            return;
        }

        // Example: size 2, scroll 0.1 and ZoomSpeedMouse 0.5 give 1.95, which is then held inside
        // ZoomBounds.
        var zoomInSize = cam.cachedCamera.orthographicSize - (offset * speed);
        zoomInSize = Mathf.Clamp(zoomInSize, ZoomBounds[0], ZoomBounds[1]);

        if (zoomInSize <= 0) zoomInSize = 1f;

        cam.cachedCamera.orthographicSize = zoomInSize;

        // Re-clamps the position for the new size, since zooming out narrows the allowed box;
        // lastPosition is passed back unchanged.
        SetPoition(lastPosition);
    }

    /// <summary>
    /// 지정 하는 사이즈로 줌
    /// </summary>
    /// <param name="_size"></param>
    public void SetZoomCamrera(float _size)
    {
        // Sets the size directly, without ZoomBounds or position clamping.
        cam.cachedCamera.orthographicSize = _size;
    }

    /// <summary>
    /// 스크린 좌표를 월드 좌표로 전환
    /// </summary>
    /// <param name="_pos"></param>
    /// <returns></returns>
    public Vector3 ScreenToWorldPoint(Vector3 _pos)
    {
        // These converters return Vector3.zero when the camera is missing instead of throwing.
        if (cam != null && cam.cachedCamera != null)
            return cam.cachedCamera.ScreenToWorldPoint(_pos);
        else
            return Vector3.zero;
    }

    public Vector3 ScreenToViewportPoint(Vector3 _pos)
    {
        if (cam != null && cam.cachedCamera != null)
            return cam.cachedCamera.ScreenToViewportPoint(_pos);
        else
            return Vector3.zero;
    }

    /// <summary>
    /// 월드 좌표를 스크린 좌표로 전환
    /// </summary>
    /// <param name="_pos"></param>
    /// <returns></returns>
    public Vector3 WorldToScreenPoint(Vector3 _pos)
    {
        if (cam != null && cam.cachedCamera != null)
            return cam.cachedCamera.WorldToScreenPoint(_pos);
        else
            return Vector3.zero;
    }

    public Vector3 WorldToViewportPoint(Vector3 _pos)
    {
        if (cam != null && cam.cachedCamera != null)
            return cam.cachedCamera.WorldToViewportPoint(_pos);
        else
            return Vector3.zero;
    }
    #endregion

    #region Set

    public void ResetLastPosition()
    {
        // Makes lastWorldPosition report zero until the next pan or zoom.
        _lastPosition = Vector3.zero;
    }
    #endregion

    #endregion
}
