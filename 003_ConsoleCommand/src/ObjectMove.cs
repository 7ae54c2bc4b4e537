using UnityEngine;

/// <summary>
/// Moves its object to where the destination is over the time, then removes itself.
/// </summary>
public class ObjectMove : MonoBehaviour
{
	private Transform _Dest = null;
	private Vector3 _From;
	private float _Time = 0f;
	private float _StartTime = 0f;

	public void Set(Transform Dest, float Time_Second)
	{
		_Dest = Dest;
		_From = transform.position;
		_Time = Time_Second;
		_StartTime = Time.time;
	}

	void Update()
	{
		if (_Dest == null)
		{
			Destroy(this);
			return;
		}

		float rate = (_Time > 0f) ? Mathf.Clamp01((Time.time - _StartTime) / _Time) : 1f;
		transform.position = Vector3.Lerp(_From, _Dest.position, rate);
		if (rate >= 1f)
			Destroy(this);
	}
}
