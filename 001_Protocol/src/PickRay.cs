/*
 * Turns screen points into physics raycast hits from a chosen camera, with a lock period that
 * suppresses picks. CreateInstance finds the camera by object name, falling back to Camera.main,
 * and stores the result in a static slot that GetInstace returns; until it runs, GetInstace
 * returns null. Pick checks the lock, casts the ray and keeps the hit in mHit, which GetRayHit,
 * GetHitPoint and the component helpers read afterward. PickParentComponent caches its answer per
 * screen position. The static PickInstance overloads skip the instance and always use Camera.main.
 */
using UnityEngine;
using UnityForms;

public class PickRay
{
	RaycastHit mHit;
	/// <summary>
	/// -1 sets every bit, so by default the ray tests all layers.
	/// </summary>
	LayerMask mMask = (LayerMask)(-1);
	Camera mCamera;
	float mRayDis = 10000.0f;
	/// <summary>
	/// Default lock length in seconds for the parameterless SetLoackTime.
	/// </summary>
	float fLoackTime = 0.1f;
	/// <summary>
	/// Time.time until which picking stays blocked.
	/// </summary>
	float fReleaseTime;
	Vector3 mLastPos = Vector3.zero;
	
	/// <summary>
	/// Result of the last PickParentComponent raycast, reused while the screen position is
	/// unchanged.
	/// </summary>
	object mLastPickComponent;
	private PickRay(Camera _camera, LayerMask _mask)
	{
		mCamera = _camera;
		mMask = _mask;
	}

    static PickRay Instace = null;
    public static PickRay CreateInstance(string _camera, LayerMask _mask)
    {
        Camera _cam = null;

        GameObject _go = GameObject.Find(_camera);

        if (_go)
        {
            _cam = _go.GetComponent<Camera>();
        }
        else
        {
            _cam = Camera.main;
        }

        Instace = new PickRay(_cam, _mask);

        return Instace;
    }

    public static PickRay GetInstace()
    {
        TsLog.LogWarning("CPicker.GetInstnace() => 이걸 픽킹하는데 쓰고있나요?");
        return Instace;
    }

	public RaycastHit GetRayHit()
	{
		return mHit;
	}

    public Vector3 GetHitPoint()
    {
        return mHit.point;
    }
	
	/// <summary>
	/// Example: at Time.time 5.0 with 0.5, picks are blocked through 5.5.
	/// </summary>
	public void SetLoackTime(float _DisablePickTime)
	{
		fReleaseTime = Time.time + _DisablePickTime;
	}


	public void SetLoackTime() 
	{
		fReleaseTime = Time.time + fLoackTime;
	}

	/// <summary>
	/// Outside the editor a UIManager press blocks picking, inside it a FormsManager mouse event
	/// does; otherwise picking is blocked while Time.time is at or before fReleaseTime.
	/// </summary>
	public bool IsLoackTime()
	{
        if ( TsPlatform.IsEditor == false )
        {
            if( UIManager.instance.pressUI == true )
            {
                return true;
            }
        }
        else
        {
            FormsManager formsManager = NrTSingleton< FormsManager >.Instance;
            if (formsManager.IsMouseEvent() == true)
            {
                return true;
            }
        }
		return Time.time <= fReleaseTime;
	}

	public bool Pick(Vector3 _RayPos)
	{
		if (IsLoackTime()) return false;
        // Unity's bool test on a Camera is false when no camera was found or it has been
        // destroyed.
        if (!mCamera) return false;
	
		Ray mRay = mCamera.ScreenPointToRay(_RayPos);
        return Physics.Raycast(mRay, out mHit, mRayDis, (int)mMask);
	}

	public T PickComponent<T>(Vector3 _RayPos) where T : Component
	{
		T component = null;
		if (!Pick(_RayPos))return component;

        // Prefers the rigidbody's GameObject, so a hit on a child collider resolves to the
        // component on the body's object.
        if (mHit.rigidbody)
		{
            component = mHit.rigidbody.gameObject.GetComponent<T>();
        }
		else if (mHit.transform)
		{
			component = mHit.transform.GetComponent<T>();
		}

		return component;
	}

	/// <summary>
	/// 마지막 픽킹 컴포넌트 혹은 새로운 픽킹 컴포넌트를 반환 한다.
	/// </summary>
	public T PickParentComponent<T>(Vector3 _RayPos) where T : Component
	{
		// Raycasts only when the position differs from the previous call; a repeated position
		// returns the cached component even if the scene has moved.
		if (!mLastPos.Equals(_RayPos))
		{
			T component = null;
			Transform mTransform = this.PickComponent<Transform>(_RayPos);
			if (mTransform)
			{
				// Uses the hit object itself when it is a root, otherwise only its immediate
				// parent, never higher ancestors.
				if (mTransform.parent == null)
				{
					component = mTransform.GetComponent<T>();
				}
				else
				{
					component = mTransform.parent.GetComponent<T>();
				}
			}

			mLastPickComponent = component;
		}
		
		mLastPos = _RayPos;
        return (T)mLastPickComponent;
	}

	/// <summary>
	/// 정적 픽킹 함수.
	/// </summary>
	public static bool PickInstance(Vector3 _RayPos, out RaycastHit _HitInfo)
	{
		// This default distance is 1000, a tenth of the instance's mRayDis.
		float f = 1000.0f;
		return PickInstance(_RayPos, out _HitInfo, f, (LayerMask)(-1));
	}


	public static bool PickInstance(
		Vector3 _RayPos, out RaycastHit _HitInfo, float _Dis, LayerMask _Mask)
	{
		Ray mRay = Camera.main.ScreenPointToRay(_RayPos);
		if ( Physics.Raycast(mRay, out _HitInfo, _Dis, (int)_Mask) )
		{
			return true;
		}

		return false;
	}
}
