/*
 * Moves a camera during a scripted scene and puts the main camera back afterwards. Awake disables
 * the main camera's WorldCameraController and saves its position, Euler angles and field of view,
 * and OnDestroy re-enables it. Move tweens position, rotation and field of view separately.
 * Panning turns about world up in per-update steps. Cut tweens back to the saved pose over 3.2
 * seconds, waits until no iTween remains, runs the callback, and then snaps to the exact saved
 * values in CutEnd.
 */
using UnityEngine;
using System.Collections;

public class MiniCameraController : EventTriggerCameraController
{
    private WorldCameraController _WorldCamera;
    private GameCameraInfo _BackupCamera = new GameCameraInfo();

    public MiniCameraController()
    {
    }

    private float _PreVal;

    //================================================================================
    // 초기화
    //================================================================================
    void Awake()
    {
        // The backup is taken only if the main camera carries a WorldCameraController; otherwise
        // _BackupCamera keeps its defaults.
        _WorldCamera = Camera.main.gameObject.GetComponent<WorldCameraController>();
        if (_WorldCamera != null)
        {
            _WorldCamera.enabled = false;
            _BackupCamera.Position = _WorldCamera.transform.position;
            _BackupCamera.Angle = _WorldCamera.transform.eulerAngles;
            _BackupCamera.fieldOfView = _WorldCamera.GetComponent<Camera>().fieldOfView;
        }
    }

    void Start()
    {
        // Gives the lookup a second try if Awake found no WorldCameraController.
        if (_WorldCamera == null)
        {
            Awake();
        }
    }

    //================================================================================
    // Update
    //================================================================================
    void Update()
    {
        // Called every frame while this component is enabled.
        NrTSingleton<NrCharacterManager>.Instance.SyncBillboardRotate();
    }
    public override void Cut(System.Action Func)
    {
        StartCoroutine(Recervy(Func));
    }

    IEnumerator Recervy(System.Action Func)
    {
        // Depth of field returns to the current quality setting before the return move starts.
        DOF(TsQualityManager.Instance.CurrQuality.DepthOfField);
        // Each part time is -1, so position, rotation and field of view all tween over 3.2
        // seconds.
        Move(_BackupCamera.Position, -1, _BackupCamera.Angle, -1, _BackupCamera.fieldOfView, -1, 3.2f);
        // Checks once per frame. Any other running iTween on this object, such as a Quake or
        // Panning, also extends the wait.
        while (IsCameraAction)
        {
            yield return true;
        }

        if (Func != null)
            Func();

        // Snapping to the saved values after the tweens removes any small leftover difference from
        // them.
        CutEnd();

        yield return true;
    }

    public override void CutEnd()
    {
        if (_WorldCamera != null)
        {
            _WorldCamera.transform.position = _BackupCamera.Position;
            _WorldCamera.transform.eulerAngles = _BackupCamera.Angle;
            _WorldCamera.GetComponent<Camera>().fieldOfView = _BackupCamera.fieldOfView;
        }
    }

    void OnDestroy()
    {
        if (_WorldCamera != null)
        {
            _WorldCamera.enabled = true;
        }
    }

    //================================================================================
    // 카메라 조정
    //================================================================================
    public void Move(Vector3 Position, float PositionMoveTime, Vector3 Angle, float AngleMoveTime, float FieldOfView, float FOVMoveTime, float ActionTime)
    {
        // Vector3.zero means "leave as is", so a target exactly at the origin or a zero rotation
        // cannot be requested. For example, Move(p, -1, Vector3.zero, 2, 40, 0.5f, 3) moves to p
        // over 3 seconds, leaves rotation alone and changes field of view to 40 over 0.5 seconds.
        if (Position != Vector3.zero)
        {
            float Time = PositionMoveTime >= 0 ? PositionMoveTime : ActionTime;
            iTween.MoveTo(gameObject, Position, Time);
        }

        if (Angle != Vector3.zero)
        {
            float Time = AngleMoveTime >= 0 ? AngleMoveTime : ActionTime;
            iTween.RotateTo(gameObject, Angle, Time);
        }
        if (FieldOfView >= 0)
        {
            float Time = FOVMoveTime >= 0 ? FOVMoveTime : ActionTime;
            FOVTo(FieldOfView, Time);
        }
    }

    public void ZoomInOut(float Distance, float ActionTime)
    {
    }

    public void Panning(float Angle, float ActionTime)
    {
        Hashtable Info = new Hashtable();
        Info.Add("from", 0);
        Info.Add("to", Angle);
        Info.Add("time", ActionTime);
        Info.Add("onupdate", "PanningUpdate");

        iTween.ValueTo(this.gameObject, Info);
        // Reset so the first PanningUpdate measures its step from 0.
        _PreVal = 0;
    }

    public void PanningUpdate(float val)
    {
        // Turns the tween's running total into a per-update step. Values of 10 and then 25 rotate
        // by 10 and then by 15, adding up to the requested Angle.
        _PreVal = val - _PreVal;
        transform.Rotate(Vector3.up, _PreVal, Space.World);
        _PreVal = val;
    }

    public void Position( Vector3 Position )
    {
        // Sets local values at once, with no tween.
        gameObject.transform.localPosition = Position;
    }

    public void Angle(Vector3 Angle)
    {
        gameObject.transform.localEulerAngles = Angle;
    }

    public void FieldOfView(float FOV)
    {
        // Uses the same path as the FOVTo tween, but applies the value at once.
        FieldOfViewUpdate(FOV);
    }
}
