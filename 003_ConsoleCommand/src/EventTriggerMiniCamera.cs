using UnityEngine;

/// <summary>
/// A camera place of a mini direction: an object of the scene standing where the camera is to
/// look from, as a mini camera step or a camera record names it.
/// </summary>
public class EventTriggerMiniCamera : MonoBehaviour
{
}
