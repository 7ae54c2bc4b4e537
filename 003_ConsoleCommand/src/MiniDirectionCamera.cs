/*
 * Forwards camera direction commands (cuts, moves, follow, rotate, zoom, pan) to the controller
 * held in the inherited _Controller field. StandBy hands the base class the
 * MiniDirectionCameraController type along with the callback. Every command reads the Contorller
 * property first and does nothing when it is null, so a call made before a matching controller
 * exists is dropped without error. Init is empty here.
 */
using UnityEngine;

public class MiniDirectionCamera : EventTriggerCamera
{
    public MiniDirectionCamera()
    {
    }

    /// <summary>
    /// Casts on each read rather than caching, so it always reflects the current _Controller.
    /// </summary>
    private MiniDirectionCameraController Contorller
    {
        // The "as" cast gives null instead of throwing when _Controller is null or another
        // controller type; the null checks below depend on that.
        get { return _Controller as MiniDirectionCameraController; }
    }

    public override void Init(System.Action action)
    {
    }

    public override void StandBy(System.Action action)
    {
        StandBy(typeof(MiniDirectionCameraController), action);
    }

    public override void Cut(System.Action action)
    {
        if (Contorller != null)
        {
            Contorller.Cut(action);
        }
    }

    public override void CutEnd(System.Action action)
    {
        if (Contorller != null)
        {
            Contorller.CutEnd();
        }
    }

    public void MovePoint(float x, float y, float ActionTime)
    {
        if (Contorller != null)
        {
            Contorller.MovePoint(x, y, ActionTime);
        }
    }

    public void MiniMove(Vector3 Position, Vector3 Angle, float FieldOfView, float ActionTime)
    {
        if (Contorller != null)
        {
            Contorller.MiniMove(Position, Angle, FieldOfView, ActionTime);
        }
    }

    public void MoveTo(float x, float y, float Angle, float Distance, float ActionTime)
    {
        if (Contorller != null)
        {
            Contorller.MoveTo(x, y, Angle, Distance, ActionTime);
        }
    }

    public void Follow(GameObject Target, float ActionTime)
    {
        if (Contorller != null)
        {
            Contorller.Follow(Target, ActionTime);
        }
    }

    public void Rotate(float Angle, float ActionTime)
    {
        if (Contorller != null)
        {
            Contorller.Rotate(Angle, ActionTime);
        }
    }

    public void ZoomInOut(float Distance, float ActionTime)
    {
        if (Contorller != null)
        {
            Contorller.ZoomInOut(Distance, ActionTime);
        }
    }

    public void ZoomInOut2(float Distance, float ActionTime)
    {
        if (Contorller != null)
        {
            Contorller.ZoomInOut2(Distance, ActionTime);
        }
    }

    /// <summary>
    /// Maps to the controller's Panning method under a different public name.
    /// </summary>
    public void CameraPanning(float Angle, float ActionTime)
    {
        if (Contorller != null)
        {
            Contorller.Panning(Angle, ActionTime);
        }
    }
}
