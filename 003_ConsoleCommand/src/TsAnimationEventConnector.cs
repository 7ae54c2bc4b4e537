using UnityEngine;

/// <summary>
/// Sits on a character model and takes the events its animations raise; footstep events are
/// taken only when Enable_Footstep is set (the user's own character in the world).
/// </summary>
public class TsAnimationEventConnector : MonoBehaviour
{
	public bool Enable_Footstep;
}
