// Stand-in for NGUI's UICamera: the camera that sends UI events. Notify delivers an event
// (OnClick, OnPress, OnSubmit...) to an object's scripts, which is how code or a test clicks.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static List<UICamera> list = new List<UICamera>();

    /// <summary>The UI camera handling the current event.</summary>
    public static UICamera current;
    public static Camera currentCamera;
    public static GameObject hoveredObject;
    public static GameObject selectedObject;
    public static Vector3 lastTouchPosition;
    public static bool inputHasFocus;

    public bool useMouse = true;
    public bool useTouch = true;
    public bool useKeyboard = true;
    public LayerMask eventReceiverMask = -1;

    Camera mCam;

    public Camera cachedCamera => mCam != null ? mCam : (mCam = GetComponent<Camera>());

    /// <summary>The first enabled UI camera's camera.</summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera mouse = list.Count > 0 ? list[0] : null;
            return mouse != null ? mouse.cachedCamera : null;
        }
    }

    public static UICamera FindCameraForLayer(int layer)
    {
        foreach (UICamera cam in list)
        {
            Camera uc = cam.cachedCamera;
            if (uc != null && (uc.cullingMask & (1 << layer)) != 0) return cam;
        }
        return null;
    }

    /// <summary>Sends the event to the object's scripts, as a click or press does.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        UICamera prev = current;
        Camera prevCam = currentCamera;
        if (current == null && list.Count > 0) { current = list[0]; currentCamera = current.cachedCamera; }
        try
        {
            if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
            else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        finally { current = prev; currentCamera = prevCam; }
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
}
