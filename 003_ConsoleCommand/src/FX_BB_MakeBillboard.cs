using UnityEngine;

public class FX_BB_MakeBillboard : MonoBehaviour
{
	private Transform _mainCameraTransf;
	// MonoBehaviour override
	void Start()
	{
		// Falls back to the MainCamera tag. If both fail, the target transform stays null.
		if( Camera.main != null )
		{
			_mainCameraTransf = Camera.main.transform;
		}
		else 
		{
			var main = GameObject.FindWithTag("MainCamera");
			if( main != null )
			{
				_mainCameraTransf = main.transform;
			}
		}
	}

	void Update()
	{
		// 현재 해당 파티클 모델의 각도를 카메라가 보는 각도로 셋팅한다.
		if( _mainCameraTransf != null )
			transform.LookAt( _mainCameraTransf );
	}

}
