using UnityEngine;

/// <summary>
/// The motion blur image effect a camera can carry. The field and dungeon stages take it off the
/// main camera; the game sets nothing on it, and the engine stand-in draws no image, so it holds
/// no settings.
/// </summary>
public class NmMotionBlur : MonoBehaviour
{
}
