using UnityEngine;

/// <summary>
/// Base for game-object actions. Subclasses override IsValid, Active and Disable.
/// </summary>
public class ACTSource
{
	/// <summary>
	/// 아이템, 건물, 캐릭터와 같은 게임YClass 오브젝트를 활성화 또는 비활성화 시킴.
	/// </summary>
	public void SetActive(bool active)
	{
		// When the resource is invalid, SetActive does nothing in either direction.
		if (IsValid())
		{
			if (active)
			{
				Active();
			}
			else
			{
				Disable();
			}
		}
	}

	/// <summary>
	/// 리소스가 유효한가?
	/// </summary>
	protected virtual bool IsValid()
	{
		return true;
	}

	/// <summary>
	/// 비활성화 시킬 때 사용.
	/// </summary>
	protected virtual void Disable()
	{

	}

	/// <summary>
	/// 활성화 시킬 때 사용.
	/// </summary>
	protected virtual void Active()
	{

	}
}
