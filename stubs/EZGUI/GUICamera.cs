// Stand-in for the EZ GUI camera: an orthographic camera whose screen is the UI's coordinate
// space ("EZ" space: x right, y down from the top-left corner, in screen pixels).
using UnityEngine;

public class GUICamera : MonoBehaviour
{
    static GUICamera s_Current;

    /// <summary>The layer the UI objects are put on.</summary>
    public static int UILayer = 8;

    public float m_fFixedOrthographicSize;

    public static float width => Screen.width;
    public static float height => Screen.height;

    public Camera cachedCamera => GetComponent<Camera>();

    void Awake()
    {
        s_Current = this;
        if (m_fFixedOrthographicSize <= 0f) m_fFixedOrthographicSize = Screen.height * 0.5f;
    }

    void OnDestroy() { if (s_Current == this) s_Current = null; }

    /// <summary>Centres the camera on the screen: the top-left corner of the UI is (0, 0).</summary>
    public void InitCameraPosition()
    {
        Camera cam = cachedCamera;
        if (cam != null)
        {
            cam.orthographic = true;
            cam.orthographicSize = m_fFixedOrthographicSize;
        }
        transform.position = new Vector3(width * 0.5f, -height * 0.5f, transform.position.z);
    }

    /// <summary>A world point as a UI position: projected through the main camera, y measured down from the top.</summary>
    public static Vector3 WorldToEZ(Vector3 world)
    {
        Camera cam = Camera.main;
        Vector3 screen = cam != null ? cam.WorldToScreenPoint(world) : world;
        return new Vector3(screen.x, height - screen.y, screen.z);
    }
}
