/*
 * Plays a level-up camera move. The camera is reparented under a new core child of this object;
 * the object moves most of the way toward a target while the core dips, then holds, then both
 * return, and the object destroys itself. iTween oncomplete chains each stage by calling the named
 * method on this object, and the world camera controller stays paused throughout.
 */
using UnityEngine;


public class CameraEffect : MonoBehaviour {

    GameObject _gobTarget;
    Camera _Camera;
    Vector3 _vRewind = Vector3.zero;
    GameObject core;
    WorldCameraController m_Wcc;

    float lobHeight = 20;
    float lobTime = 0.7f;

    public enum TypeOfEffect
    {
        None = 0,
        // LevelUp : lobing effect
        LevelUp = 1
    };

    /// <summary>
    /// Returns without effect if the camera or target is null; only LevelUp starts anything.
    /// </summary>
    public void SetInitialize(Camera _cam, GameObject _target, TypeOfEffect _toe)
    {
        if (null == _cam)
            return;

        if (null == _target)
            return;

        _Camera = _cam;
        _gobTarget = _target;

        m_Wcc = _Camera.GetComponent<WorldCameraController>();

        switch( _toe )
        {
            case TypeOfEffect.LevelUp: Effect_LevelUp(); break;
        }
    }

    void Start()
	{
	}
	
	void FixedUpdate()
	{
	}

    void Effect_LevelUp()
    {
        // WCC Stop
        m_Wcc.SetIsCameraUpdate(false);

        _vRewind = this.gameObject.transform.position;

        // init camera position
        _Camera.transform.localPosition = Vector3.zero;
        
        // core 생성
        core = new GameObject();
        core.transform.parent = this.gameObject.transform;
        core.transform.localPosition = Vector3.zero;
        core.transform.localRotation = Quaternion.identity;

        _Camera.transform.parent = core.transform;
        _Camera.transform.localPosition = Vector3.zero;

        // Aims at 85% of the way to the target, raised by lobHeight, while the core dips by
        // lobHeight with ease-out over the same 0.7 s, giving a lobbed path.
        Vector3 vMoveToTarget = Vector3.Lerp(core.transform.position, _gobTarget.transform.position, 0.85f);
        vMoveToTarget.y += lobHeight;

        iTween.MoveBy(core, iTween.Hash("y", -lobHeight, "time", lobTime, "easeType", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(this.gameObject, iTween.Hash("position", vMoveToTarget, "time", lobTime, "easeType", iTween.EaseType.linear, "oncomplete", "LevelupStep_1"));
    }

    void LevelupStep_1()
    {
        // Moving to its current position for 2 s acts as a pause before the return.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", this.transform.position, "time", 2f, "easeType", iTween.EaseType.linear, "oncomplete", "WrapMoveTo1") );
    }

    void WrapMoveTo1()
    {
        iTween.MoveBy(core, iTween.Hash("y", lobHeight, "time", 1f, "easeType", iTween.EaseType.easeInCubic));
        iTween.MoveTo(this.gameObject, iTween.Hash("position", _vRewind, "time", 1f, "easeType", iTween.EaseType.linear, "oncomplete", "CameraMoveEnd"));
    }

    /// <summary>
    /// The camera is handed to this object's parent first, since core, its current parent, is
    /// destroyed along with this object.
    /// </summary>
    void CameraMoveEnd()
    {
        m_Wcc.SetIsCameraUpdate(true);

        _Camera.transform.parent = this.gameObject.transform.parent;
		Destroy(this.gameObject);
    }
}
