using UnityEngine;

/// <summary>
/// The round collider a battle unit is picked and touched by (the "Player/PlayerCollider"
/// object put under the unit); its size follows the unit.
/// </summary>
public class CPlayerCollider : MonoBehaviour
{
	public void SetSize(float a_fRadius)
	{
		SphereCollider kCollider = GetComponent<SphereCollider>();
		if (kCollider == null)
			kCollider = gameObject.AddComponent<SphereCollider>();
		kCollider.radius = a_fRadius;
	}
}
