/*
 * Runs scripted camera sequences: subclasses implement the four staged steps, and the protected
 * StandBy adds a controller of a given type to the main camera. Normal camera control is switched
 * off while the sequence runs. Depth of field, quake and fade effects go to that controller and do
 * nothing until one exists. Invoke lets callers run any public method here by its name.
 */
using System.Reflection;
using UnityEngine;

public abstract class EventTriggerCamera
{
    protected EventTriggerCameraController _Controller;

    public bool IsCameraAction
    {
        get
        {
            if (_Controller != null)
                return _Controller.IsCameraAction;
            return false;
        }
    }

    public abstract void StandBy(System.Action action);

    public abstract void Init(System.Action action);

    public abstract void Cut(System.Action action);

    public abstract void CutEnd(System.Action action);

    protected void StandBy(System.Type ControllerType, System.Action action)
    {
        // If the given type does not derive from EventTriggerCameraController, the component is
        // still added but the cast yields null, and every effect call becomes a no-op.
        _Controller = Camera.main.gameObject.AddComponent(ControllerType) as EventTriggerCameraController;
        CameraController.EnableControll = false;
        NrTSingleton<EvraVexLogic>.Instance.SetNPCTalkState(true);
    }
    
    public void Destory(System.Action action)
    {
        if (_Controller != null)
        {
            _Controller.Destory();
        }
    }

    public void Invoke(string Func, params object[] objs)
    {
        // Only public methods are found, and an unknown name is ignored. The arguments must match
        // in count and type, for example Invoke("Quake", 2, 3, 0.5f) calls Quake(2, 3, 0.5f).
        MethodInfo _method = GetType().GetMethod(Func);
        if (_method != null)
        {
            _method.Invoke(this, objs);
        }
    }
        
    public void DOF(bool Use)
    {
        if (_Controller != null)
        {
            _Controller.DOF(Use);
        }
    }

    public void Quake(int QuakeScaleX, int QuakeScaleY, float ActionTime)
    {
        if (_Controller != null)
        {
            _Controller.Quake(QuakeScaleX,QuakeScaleY,ActionTime);
        }
    }

    public void CameraFade(float Red, float Green, float Blue, float FadInTime, float DurationTime, float FadeOutTime)
    {
        if (_Controller != null)
        {
            _Controller.Fade(Red, Green, Blue, FadInTime, DurationTime, FadeOutTime);
        }
    }

    public void CameraFadeOut(float Red, float Green, float Blue, float ActionTime)
    {
        if (_Controller != null)
        {
            _Controller.FadeOut(Red,Green,Blue,ActionTime);
        }
    }

    public void CameraFadeIn(float Red, float Green, float Blue, float ActionTime)
    {
        if (_Controller != null)
        {
            _Controller.FadeIn(Red, Green, Blue, ActionTime);
        }
    }
}
