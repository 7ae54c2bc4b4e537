using UnityEngine;

/// <summary>
/// An effect object (a unit's run dust) whose parts are switched on and off together.
/// </summary>
public class ActiveHandler : MonoBehaviour
{
	public void SetActiveAll(bool a_bActive)
	{
		foreach (Transform kChild in transform)
			kChild.gameObject.SetActive(a_bActive);
	}
}
