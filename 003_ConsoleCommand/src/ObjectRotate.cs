using UnityEngine;

/// <summary>
/// Turns its object to the destination's turn over the time, then removes itself.
/// </summary>
public class ObjectRotate : MonoBehaviour
{
	private Transform _Dest = null;
	private Quaternion _From;
	private float _Time = 0f;
	private float _StartTime = 0f;

	public void Set(Transform Dest, float Time_Second)
	{
		_Dest = Dest;
		_From = transform.rotation;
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
		transform.rotation = Quaternion.Slerp(_From, _Dest.rotation, rate);
		if (rate >= 1f)
			Destroy(this);
	}
}
