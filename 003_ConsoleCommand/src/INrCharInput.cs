/*
 * Declares three parameterless callbacks for the pointer leaving, entering or hovering over an
 * object.
 */
using UnityEngine;
using GameDefine;
using GameMessage;

public interface INrCharInput
{
    void MouseEvent_Exit();

    void MouseEvent_Enter();

    void MouseEvent_Over();

}
