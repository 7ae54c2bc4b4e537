/// <summary>
/// The camera put on a plain main camera (after sign-in, in the territory): no target of its own,
/// it stays where the scene places it and eases to where it is moved.
/// </summary>
public class DefaultCameraController : CameraController
{
}
