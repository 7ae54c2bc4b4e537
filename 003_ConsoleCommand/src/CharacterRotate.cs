using UnityEngine;

/// <summary>
/// Turns its character about Y to face the destination over the time, then removes itself.
/// </summary>
public class CharacterRotate : MonoBehaviour
{
	private Quaternion _From;
	private Quaternion _To;
	private float _Time = 0f;
	private float _StartTime = 0f;

	public void Set(Transform Dest, float Time_Second)
	{
		_From = transform.rotation;
		_To = _From;
		if (Dest != null)
		{
			Vector3 direction = Dest.position - transform.position;
			direction.y = 0f;
			if (direction != Vector3.zero)
				_To = Quaternion.LookRotation(direction);
		}
		_Time = Time_Second;
		_StartTime = Time.time;
	}

	void Update()
	{
		float rate = (_Time > 0f) ? Mathf.Clamp01((Time.time - _StartTime) / _Time) : 1f;
		transform.rotation = Quaternion.Slerp(_From, _To, rate);
		if (rate >= 1f)
			Destroy(this);
	}
}
