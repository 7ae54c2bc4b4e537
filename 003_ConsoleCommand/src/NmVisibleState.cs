using UnityEngine;

/// <summary>
/// Tells whether a battle unit's model is on screen: it follows the model's renderers becoming
/// visible to a camera.
/// </summary>
public class NmVisibleState : MonoBehaviour
{
	/// <summary>
	/// Puts the state on the model object (once) and returns it.
	/// </summary>
	public static NmVisibleState AddState(GameObject a_kModelRoot)
	{
		if (a_kModelRoot == null)
			return null;
		NmVisibleState state = a_kModelRoot.GetComponent<NmVisibleState>();
		if (state == null)
			state = a_kModelRoot.AddComponent<NmVisibleState>();
		return state;
	}

	public bool IsVisible()
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
		{
			if (renderer.isVisible)
				return true;
		}
		return false;
	}
}
