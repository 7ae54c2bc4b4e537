/*
 * Provides the base camera behaviour for scripted event scenes. GameCameraInfo holds a saved
 * position, Euler angle and field of view, and the abstract controller adds screen shake,
 * depth-of-field switching, full-screen colour fades and field-of-view tweens for derived
 * controllers to build on. Shake and field-of-view work run through iTween on the component's own
 * game object. IsCameraAction reports true while an iTween component is attached, so callers can
 * poll it to wait for that work to finish. Subclasses must supply Cut and CutEnd.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Snapshot of a camera pose. MiniCameraController fills Position, Angle and fieldOfView when it
/// wakes and writes them back in CutEnd.
/// </summary>
public class GameCameraInfo
{
    public Vector3  Position = Vector3.zero;
    public Vector3  Angle = Vector3.zero;
    public float    fieldOfView;
    public EventTriggerMiniCamera   Camera;
}

public abstract class EventTriggerCameraController : MonoBehaviour
{
    public bool IsCameraAction
    {
        get
        {
            // Any iTween on this object counts as an action in progress, whether it is a move, a
            // Quake shake or an FOVTo tween.
            iTween Gween = gameObject.GetComponent<iTween>();
            if (Gween != null)
                return true;

            return false;
        }
    }

    public void Destory()
    {
        // Removes only this component; the game object and its Camera stay.
        GameObject.Destroy(this);
    }

    /// <summary>
    /// In MiniCameraController, Cut runs the callback after its return move and then calls CutEnd
    /// itself.
    /// </summary>
    public abstract void Cut(System.Action Func );
    public abstract void CutEnd();

    //=================================================================
    // 퀘이크
    //=================================================================
    public void Quake(int QuakeScaleX, int QuakeScaleY, float ActionTime)
    {
        // The shake amplitudes are integers on x and y only; z is never shaken.
        Hashtable Info = iTween.Hash("x", QuakeScaleX, "y", QuakeScaleY, "time", ActionTime);
        iTween.ShakePosition(this.gameObject, Info);
    }

    //=================================================================
    // 필드옵디프
    //=================================================================
    public void DOF( bool Use )
    {
        // Acts on whichever camera EventTriggerHelper reports as active, which need not be the one
        // this component sits on. If that camera has no DepthOfField, nothing happens.
        DepthOfField script = EventTriggerHelper.ActiveCamera().GetComponent<DepthOfField>();
        if (script != null)
            script.enabled = Use;
    }

    //=================================================================
    // 화면 페이드
    //=================================================================
    public void Fade(float Red, float Green, float Blue, float FadeInTime, float DurationTime, float FadeOutTime)
    {
        // A single pixel carries the fade colour. Alpha is forced to 1 so the colour is opaque,
        // and the fade timing is left to the form.
        Texture2D Tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        Tex.filterMode = FilterMode.Bilinear;
        Tex.wrapMode = TextureWrapMode.Repeat;

        // Channels use Unity's 0 to 1 scale, so pass 0.5 for half intensity, not 128.
        Color[] arrColors = Tex.GetPixels();
        for (int i = 0; i < arrColors.Length; i++)
        {
            arrColors[i].a = 1;
            arrColors[i].r = Red;
            arrColors[i].g = Green;
            arrColors[i].b = Blue;
        }
        Tex.SetPixels(arrColors);
        Tex.Apply();

        // Reuses the drama image form if it is open and loads it otherwise. If neither yields a
        // UI_GameDramaImage, the fade is skipped without error.
        UI_GameDramaImage image = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.DRAMA_IMAGE_DLG) as UI_GameDramaImage;

        if (null == image)
        {
            image = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.DRAMA_IMAGE_DLG) as UI_GameDramaImage;
        }

        if (null != image)
        {
            // After the layout come the duration, the fade-in time and the fade-out time, in that
            // order.
            image.SetImage(Tex, 0, 0, UI_GameDramaImage.Layout_Width.LEFT, UI_GameDramaImage.Layout_Height.TOP, DurationTime, FadeInTime, FadeOutTime, true);
        }
    }

    public void FadeOut(float Red, float Green, float Blue, float ActionTime)
    {
        Texture2D Tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        Tex.filterMode = FilterMode.Bilinear;
        Tex.wrapMode = TextureWrapMode.Repeat;

        Color[] arrColors = Tex.GetPixels();
        for (int i = 0; i < arrColors.Length; i++)
        {
            arrColors[i].a = 1;
            arrColors[i].r = Red;
            arrColors[i].g = Green;
            arrColors[i].b = Blue;
        }
        Tex.SetPixels(arrColors);
        Tex.Apply();

        UI_GameDramaImage image = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.DRAMA_IMAGE_DLG) as UI_GameDramaImage;

        if (null == image)
        {
            image = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.DRAMA_IMAGE_DLG) as UI_GameDramaImage;
        }

        if (null != image)
        {
            // Duration and fade-in are 0, so only the fade-out phase runs, for ActionTime.
            image.SetImage(Tex, 0, 0, UI_GameDramaImage.Layout_Width.LEFT, UI_GameDramaImage.Layout_Height.TOP, 0, 0, ActionTime, true);
        }
    }

    public void FadeIn(float Red, float Green, float Blue, float ActionTime)
    {
        Texture2D Tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        Tex.filterMode = FilterMode.Bilinear;
        Tex.wrapMode = TextureWrapMode.Repeat;

        Color[] arrColors = Tex.GetPixels();
        for (int i = 0; i < arrColors.Length; i++)
        {
            arrColors[i].a = 1;
            arrColors[i].r = Red;
            arrColors[i].g = Green;
            arrColors[i].b = Blue;
        }
        Tex.SetPixels(arrColors);
        Tex.Apply();

        UI_GameDramaImage image = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.DRAMA_IMAGE_DLG) as UI_GameDramaImage;

        if (null == image)
        {
            image = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.DRAMA_IMAGE_DLG) as UI_GameDramaImage;
        }

        if (null != image)
        {
            // Only the fade-in phase is given a time; duration and fade-out are 0.
            image.SetImage(Tex, 0, 0, UI_GameDramaImage.Layout_Width.LEFT, UI_GameDramaImage.Layout_Height.TOP, 0, ActionTime, 0, true);
        }
    }

    //=================================================================
    // 시야각 변경
    //=================================================================
    public void FOVTo(float FieldOfView, float ActionTime)
    {
        Hashtable Info = new Hashtable();
        // The tween starts from the current field of view of the Camera on this same object, so a
        // Camera must be attached here.
        Info.Add("from", GetComponent<Camera>().fieldOfView);
        Info.Add("to", FieldOfView);
        Info.Add("time", ActionTime);
        // iTween calls FieldOfViewUpdate by name with each interpolated value, so renaming that
        // method stops the tween from having any effect.
        Info.Add("onupdate", "FieldOfViewUpdate");

        iTween.ValueTo(this.gameObject, Info);
    }
    /// <summary>
    /// Also used by MiniCameraController.FieldOfView for an instant change.
    /// </summary>
    public void FieldOfViewUpdate(float val)
    {
        GetComponent<Camera>().fieldOfView = val;
    }
}
