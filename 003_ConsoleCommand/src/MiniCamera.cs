/*
 * Connects the generic EventTriggerCamera to MiniCameraController. StandBy attaches that
 * controller, and Cut, Move, Position, Angle, FieldOfView and CameraPanning forward to it. Init
 * and CutEnd do nothing here.
 */
using UnityEngine;
using System;

public class MiniCamera : EventTriggerCamera
{
    /// <summary>
    /// Null until StandBy has attached a MiniCameraController; the methods below then do nothing.
    /// </summary>
    private MiniCameraController Contorller
    {
        get { return _Controller as MiniCameraController; }
    }

    public override void Init(Action action)
    {
    }

    public override void StandBy(Action action)
    {
        StandBy(typeof(MiniCameraController), action);
    }

    public override void Cut(Action action)

    {
        if (Contorller != null)
        {
            // The action, which is EndMiniDirection when the scene closes normally, runs only
            // after the controller's return move. Without a controller it never runs.
            Contorller.Cut(action);
        }
    }

    public override void CutEnd(Action action)
    {
    }

    public void  Move(Vector3 Position, float PositionMoveTime, Vector3 Angle, float AngleMoveTime, float FieldOfView, float FOVMoveTime, float ActionTime)
    {
        if (Contorller != null)
        {
            Contorller.Move(Position, PositionMoveTime, Angle, AngleMoveTime, FieldOfView, FOVMoveTime, ActionTime);
        }
    }
    public void  Position(Vector3 Position )
    {
        if (Contorller != null)
        {
            Contorller.Position(Position);
        }
    }
    public void  Angle(Vector3 Angle)
    {
        if (Contorller != null)
        {
            Contorller.Angle(Angle);
        }
    }
    public void  FieldOfView(float FOV)
    {
        if (Contorller != null)
        {
            Contorller.FieldOfView(FOV);
        }
    }

    public void  CameraPanning(float Angle, float ActionTime)
    {
        if (Contorller != null)
        {
            // The controller's method is named Panning. It turns the camera by Angle degrees about
            // the world up axis over ActionTime.
            Contorller.Panning(Angle, ActionTime);
        }
    }
}
