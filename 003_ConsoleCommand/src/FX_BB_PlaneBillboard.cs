/*
 * Turns a plane so its forward axis points directly away from the main camera, recomputing the
 * angle in Update while Camera.main exists.
 */
using UnityEngine;

public class FX_BB_PlaneBillboard : MonoBehaviour {

	private	Vector3		_vLook			= Vector3.zero;		// 카메라 위치 벡터
	
	// --------------------------------------------------------------------------------------------------
	void Start ()
	{
		if (FindMainCamera())
			CalcAngle();
	}

	void Update ()
	{
		if ( FindMainCamera() )
		{
			Vector3 vLook	= Camera.main.transform.position;

			if ( !_vLook.Equals( vLook ) )
			{
				CalcAngle();
			}
		}
	}


	void CalcAngle(){
		Vector3 lookat = Camera.main.transform.position;
		// Mirrors the camera position through this object: with the object at (0,0,0) and the
		// camera at (0,0,-10) this gives (0,0,10), so LookAt aims away from the camera.
		lookat  = transform.position - ( lookat - transform.position );

		transform.LookAt( lookat );

		_vLook	= lookat;
		
	}
	
	
	bool FindMainCamera(){
		
		if (Camera.main != null)
			return true;
		else
			return false;
		
	}
}
