/*
 * Base for MonoBehaviours that can switch camera rotation on or off.
 */
using UnityEngine;

public abstract class IClickM : MonoBehaviour
{
	public abstract void SetCameraRotation(bool isCameraRotation);
}
